/*
 * Drives one enemy unit. startUp sets its stats, bones, animation clips and shadow from a type
 * index 0 to 6, then drops it onto the ground with a downward raycast. After that, Update and
 * FixedUpdate run an integer action state machine. The codes are: 0 idle and decide, 1 walk, 2
 * back off, 10 and 11 leap up and fall, 20 hold, 21 and 22 charge and fire, 50 melee, 60 and 61
 * burst fire, 30 knockback, and 35 and 36 defeat bounce and settle. The fields pos and speed are
 * the shared motion state: they are integrated at the fixed rate, or per frame under slow motion,
 * and copied to the transform every frame. Other objects call hit() to deal damage, and call the
 * public attack methods, which mostly act only while action is 50.
 */
using UnityEngine;

[System.Serializable]
public class SCR_enemy : MonoBehaviour
{
    /// <summary>
    /// Index 0 is instantiated as the laser, flamethrower, slash trail or lightning, depending on
    /// which method spawns it; index 1 is the effect placed at a melee hit point.
    /// </summary>
    public GameObject[] projectileObj;

    /// <summary>
    /// Holds the last flamethrower spawned by fire(), so that finishFlamer can kill it when a type
    /// 4 unit leaves action 22.
    /// </summary>
    private GameObject projectile;
    private GameObject lControl;

    /// <summary>
    /// Index 0 to 6. It picks the clip name letter and all per-type stats in startUp, and type 6
    /// alone starts its drop from above instead of leaping in.
    /// </summary>
    private int type;
    private Transform mesh;
    private Transform muzzleFlare;
    private Transform[] arm;
    private Transform target;
    private Transform central;
    private GameObject shade;

    /// <summary>
    /// 256 is 1 &lt;&lt; 8, so the raycasts in collisionCheck only hit colliders on layer 8.
    /// </summary>
    private int layermask;
    private bool grounded;
    /// <summary>
    /// Makes the first leap silent; every later leap plays sound 0.
    /// </summary>
    private bool leapInitial = true;

    /// <summary>
    /// Simulated position; every updateMove writes it over transform.position, so move the unit
    /// through pos, not the transform.
    /// </summary>
    private Vector3 pos;
    private Vector3 speed;
    private float walkSpeed;
    private float leapSpeed = 4f;
    private float leapPower = 10f;
    private float grav = 19f;
    private float velTerminal = -22f;
    /// <summary>
    /// Multiplies knockback and defeat launch speed in hit(); nothing shown here changes it from 1.
    /// </summary>
    private float impactNegate = 1f;
    /// <summary>
    /// Height offset above the ground hit point, used by the defeat bounce, the explosion position
    /// and the ray start in collisionCheck(2).
    /// </summary>
    private float groundY;
    private float impactScale = 1f;
    private int impactSound;

    private Quaternion rotTarget;
    /// <summary>
    /// Extra pitch in degrees, applied after rot each frame; it eases toward 90 during defeat so
    /// the body tips over.
    /// </summary>
    private float rotOffset;
    private float rotOffsetSpeed;
    /// <summary>
    /// Degrees per second for RotateTowards. hit() raises it to 340 during knockback, and entering
    /// idle resets it to 130.
    /// </summary>
    private float rotSpeed = 130f;
    private Quaternion rot;
    [System.NonSerialized]
    private static float barrierRadius = 0.85f;
    /// <summary>
    /// Half extents of the arena; x bounds pos.x and y bounds pos.z.
    /// </summary>
    private Vector2 edge;

    /// <summary>
    /// Horizontal distance to the target; it is set to 1000 when the target is dropped, so every
    /// range test fails.
    /// </summary>
    private float tDist;
    /// <summary>
    /// Set to 1 while time is paused, so the first updateMove after resuming skips one rotation
    /// step.
    /// </summary>
    private int timeCD;
    private int hp;
    private float attackRange;
    private int attackPower;
    /// <summary>
    /// Shots left in a type 2 burst, set to 3 on entering action 21.
    /// </summary>
    private int shotTotal;
    private bool ranged;

    private Vector3 trailOffset;
    private float trailScale = 0.72f;
    private int deathSound;
    /// <summary>
    /// Margin used by edgeCheck, so the unit's edge rather than its centre stops at walls and at
    /// the barrier.
    /// </summary>
    public float hitRadius;
    /// <summary>
    /// Becomes true only after a leap lands inside the arena, and becomes false at defeat. While it
    /// is false, hit() ignores damage and idle starts another leap.
    /// </summary>
    public bool targetable;
    public int targeted;
    public int targetTotal;
    private int xp;
    /// <summary>
    /// Computed at defeat by calculateXP and paid out by explode.
    /// </summary>
    private int xpFinal;
    private bool barrierOn;

    /// <summary>
    /// Starts at -1 so the first playAnim call always plays, whatever index it is given.
    /// </summary>
    private int anim = -1;
    private string[] animArray;
    /// <summary>
    /// Crossfade seconds per animation index; a 0 entry would rewind and play the clip without
    /// blending.
    /// </summary>
    private float[] cfSpeedArray;
    private float animSpeedDefeat = 1f;
    private float animSpeedWalk = 1f;

    /// <summary>
    /// Minimum and maximum idle wait in seconds; startUp picks the pair from difficulty.
    /// </summary>
    private float[] waitTime = new float[2];
    private int action;
    private float actionCounter;
    private float actionLimit;
    /// <summary>
    /// When set, pos is integrated in Update with deltaTime instead of in FixedUpdate.
    /// </summary>
    private bool slowMotion;

    /// <summary>
    /// Passed to SCR_level.updateMissile each time an attack starts from action 20.
    /// </summary>
    public int energy;

    /// <summary>
    /// t is the type index, tex is the body texture, dir is the initial facing and e is the arena
    /// half extents. Update relies on shade, central and animArray, which are set here, so this has
    /// to run before the first frame.
    /// </summary>
    public void startUp(int t, Texture tex, Quaternion dir, Vector2 e)
    {
        type = t;
        layermask = 256;
        lControl = GameObject.FindWithTag("GameController");
        barrierOn = lControl.GetComponent<SCR_level>().barrierOn;
        edge = e;

        // Lifts the unit to height 100. this.pos is copied from the transform later, so
        // collisionCheck(0) casts down from 110 and always starts above the floor.
        var pos = transform.position;
        pos.y = 100;
        transform.position = pos;
        var main = GameObject.FindWithTag("Main");
        var difficulty = 0;
        // On level 0 the difficulty stays 0 whatever the setting is.
        if(main.GetComponent<SCR_main>().level > 0) difficulty = main.GetComponent<SCR_main>().difficulty;
        string name = null;
        float shadeScale = 0;
        // Builds the clip name prefix, for example type 3 gives "robotD_", which is used for every
        // entry of animArray.
        name = "robot" + new string[] {"A", "B", "C", "D", "E", "F", "G"}[type] + "_";

        // Types 0 and 4 share one rig; their speed, ground offset and shadow size scale with
        // localScale.x.
        if(type == 0 || type == 4)
        { 
            mesh               = transform.Find("BONE_pelvis");
            central            = transform.Find("BONE_pelvis");
            muzzleFlare        = transform.Find("BONE_pelvis/BONE_neck/BONE_head/muzzleFlare");
            walkSpeed          = 0.9f  * transform.localScale.x;
            animSpeedDefeat    = 1.35f;
            ranged             = true;
            groundY            = 0.15f * transform.localScale.x;
            rotOffsetSpeed     = 1.35f;
            shadeScale         = 6.75f * transform.localScale.x;
            deathSound         = 1;
            if(type == 0)
            {
                // Attack range is rolled once per unit, so units of the same type stop at
                // differing distances.
                attackRange   = Random.Range(1.7f, 3.0f);
                attackPower   = 70;
                xp            = 10;
                hp            = 100;
                if(difficulty == 1) hp = 180;
            }
            else
            {
                attackRange   = Random.Range(2.6f, 3.3f);
                attackPower   = 30;
                xp            = 20;
                hp            = 200;
                if(difficulty == 1) hp = 220;
            }
        }
        if(type == 1)
        {
            mesh               = transform.Find("MESH_body");
            central            = transform.Find("BONE_pelvis");
            arm                = new Transform[2];
            arm[0]             = transform.Find("BONE_pelvis/BONE_spine_0/BONE_armUpper_L/BONE_armLower_L");
            arm[1]             = transform.Find("BONE_pelvis/BONE_spine_0/BONE_armUpper_R/BONE_armLower_R");
            walkSpeed          = 1.65f * animSpeedWalk;
            attackRange        = 0.715f;
            attackPower        = 50;
            animSpeedDefeat    = 1;
            trailOffset        = new Vector3(-0.47f, 0, 0);
            ranged             = false;
            groundY            = 0.1f;
            rotOffsetSpeed     = 2.8f;
            shadeScale         = 6.9f;
            xp                 = 15;
            hp                 = 120;
            if(difficulty == 1) hp = 150;
        }
        if(type == 2)
        {
            mesh               = transform.Find("MESH_body");
            central            = transform.Find("BONE_pelvis");
            muzzleFlare        = transform.Find("BONE_pelvis/BONE_spine_0/BONE_armUpper_R/BONE_armLower_R/BONE_hand_R/muzzleFlare");
            walkSpeed          = 1.65f * animSpeedWalk;
            attackRange        = Random.Range(2.85f, 3.9f);
            attackPower        = 25;
            animSpeedDefeat    = 1;
            ranged             = true;
            groundY            = 0.1f;
            rotOffsetSpeed     = 2.8f;
            shadeScale         = 6.9f;
            xp                 = 15;
            hp                 = 140;
            if(difficulty == 1) hp = 175;
        }
        if(type == 3)
        {
            mesh               = transform.Find("BONE_body");
            central            = transform.Find("BONE_body");
            arm                = new Transform[2];
            arm[0]             = transform.Find("BONE_body/BONE_claw_L0/BONE_claw_L1/BONE_claw_L2");
            arm[1]             = transform.Find("BONE_body/BONE_claw_R0/BONE_claw_R1/BONE_claw_R2");
            walkSpeed          = transform.localScale.x * 0.7f;
            attackRange        = 0.9f;
            attackPower        = 180;
            animSpeedDefeat    = 1.35f;
            trailOffset        = new Vector3(-0.12f, 0, 0);
            ranged             = false;
            groundY            = 0.25f;
            rotOffsetSpeed     = 1.5f;
            shadeScale         = 8.5f;
            impactSound        = 1;
            impactScale        = 1.35f;
            deathSound         = 2;
            xp                 = 30;
            hp                 = 290;
            if(difficulty == 1) hp = 360;
        }
        if(type == 5)
        {
            mesh               = transform.Find("MESH_body");
            central            = transform.Find("BONE_body");
            walkSpeed          = 1.55f;
            attackRange        = Random.Range(0.9f, 1.35f);
            attackPower        = 100;
            animSpeedDefeat    = 1.35f;
            ranged             = false;
            groundY            = transform.localScale.x * 0.15f;
            rotOffsetSpeed     = 1.35f;
            shadeScale         = transform.localScale.x * 4.5f;
            deathSound         = 3;
            xp                 = 25;
            hp                 = 200;
            if(difficulty == 1) hp = 240;
        }
        if(type == 6)
        {
            mesh               = transform.Find("MESH_body");
            central            = transform.Find("BONE_pelvis");
            // Type 6 puts the spawner's katanaTex on both blade meshes, which also serve as the
            // slash trail anchors.
            var katanaTex      = lControl.GetComponent<SCR_enemySpawner>().katanaTex;
            arm                = new Transform[2];
            arm[0]             = transform.Find("BONE_pelvis/BONE_spine_0/BONE_armUpper_L/BONE_armLower_L/BONE_hand_L/MESH_katanaLoose01");
            arm[0].renderer.material.mainTexture = katanaTex;
            arm[1]             = transform.Find("BONE_pelvis/BONE_spine_0/BONE_armUpper_R/BONE_armLower_R/BONE_hand_R/MESH_katanaLoose");
            arm[1].renderer.material.mainTexture = katanaTex;
            walkSpeed          = transform.localScale.x*1.65f * animSpeedWalk;
            attackRange        = transform.localScale.x*0.8f;
            attackPower        = 450;
            animSpeedDefeat    = 1;
            trailOffset        = new Vector3(0, -0.48f, 0);
            trailScale         = 1.1f;
            ranged             = false;
            groundY            = transform.localScale.x*0.1f;
            rotOffsetSpeed     = 2.8f;
            shadeScale         = transform.localScale.x*6.9f;
            impactSound        = 1;
            impactScale        = 1.45f;
            xp                 = 150;
            hp                 = 3500;
            if(difficulty == 1) hp = 4400;
        }

        // Harder difficulty shortens idle waits and scales the rewards. For type 3 on difficulty
        // 1, xp goes from 30 to 45 and attackPower from 180 to 225, and hp was already raised to
        // 360 above.
        if(difficulty == 0) waitTime = new float[] {0.50f, 1.30f};
        else
        {
            waitTime = new float[] {0.35f, 0.90f};
            xp       = (int)Mathf.Round(xp*1.5f);
            attackPower = (int)Mathf.Round(attackPower*1.25f);
        }

        // Animation data
        // Index order is fixed: 0 idle, 1 walk, 2 damageLight, 3 damageHeavy, 4 leap, 5 fall, 6
        // charge or attack, 7 fire. Melee types leave 7 empty and never play it.
        animArray   = new string[] {name+"idle", name+"walk", name+"damageLight", name+"damageHeavy", name+"leap", name+"fall", string.Empty, string.Empty};
        // Ranged types use a charge clip at 6 and fire at 7; melee types use attack at 6.
        if(ranged)
        {
            animArray[6] = name+"charge";
            animArray[7] = name+"fire";
        }
        else animArray[6] = name+"attack";

        // Default crossfade times per animation index; the blocks below override them per type.
        cfSpeedArray = new float[] {0.15f, 0.2f, 0.1f, 0.1f, 0.04f, 0.3f, 0.2f, 0.02f};
        if(type == 0 || type == 4)
        {
            // Speeds up the damageLight clip for types 0 and 4 to 1.35 times normal.
            animation[animArray[2]].speed = 1.35f;
            animation[animArray[6]].speed = 1.5f;
            if(type == 4) cfSpeedArray[7] = 0.2f;
        }
        if(type == 1 || type == 6)
        {
            cfSpeedArray[6] = 0.1f;
            animation[animArray[6]].speed = 1.35f;
        }
        if(type == 2)
        {
            cfSpeedArray[6] = 0.3f;
            cfSpeedArray[7] = 0.1f;
        }
        if(type == 3)
        {
            cfSpeedArray[6] = 0.1f;
            animation[animArray[2]].speed = 1.35f;
        }
        if(type == 5) cfSpeedArray[6] = 0.1f;

        // Re-applies the walk and defeat clip speeds after the per-type overrides.
        animation[animArray[1]].speed = animSpeedWalk;
        animation[animArray[3]].speed = animSpeedDefeat;

        mesh.renderer.material.mainTexture = tex;
        this.pos     = transform.position;
        this.rot     = dir;
        rotTarget    = dir;
        transform.rotation = dir;
        // The shadow is spawned well below the scene and sized with shadeScale; updateMove then
        // keeps it under the central bone.
        shade        = (GameObject)Instantiate(main.GetComponent<SCR_main>().shadowObj, new Vector3(0, -100, 0), new Quaternion(0, 0, 0, 0));
        shade.GetComponent<SCR_shadow>().startUp(shadeScale);
        // Resolves the spawn height. If the infinite ray hits nothing, no action is set, so the
        // unit stays at height 100 in action 0 with actionLimit 0.
        collisionCheck(0);
        // Copies the resolved height from pos back onto the transform.
        transform.position = this.pos;
    }
    /// <summary>
    /// Runs targeting and action logic only while time is running; while paused it just arms
    /// timeCD.
    /// </summary>
    public void Update()
    {
        if(Time.timeScale > 0)
        {
            if(target) 
            { 
                getTargetDistance();
                // Drops a target that is no longer targetable, so the next idle decision picks a
                // new one.
                if(!target.GetComponent<SCR_enemyTarget>().targetable)
                {
                   target     = null;
                   tDist      = 1000;
                } 
            }
            updateAction();
            updateMove();
        }else timeCD  = 1;
    }
    /// <summary>
    /// Integrates position at the fixed rate unless slow motion has moved that into Update. The
    /// gravity-driven and decelerating actions always step here.
    /// </summary>
    public void FixedUpdate()
    {
        if(!slowMotion)updateMoveFixed();
        updateActionFixed();
    }
    /// <summary>
    /// Measures distance on the XZ plane only, ignoring height differences.
    /// </summary>
    private void getTargetDistance() { tDist = Vector2.Distance(new Vector2(target.transform.position.x, target.transform.position.z), new Vector2(transform.position.x, transform.position.z)); }
    /// <summary>
    /// Turns toward the target and walks forward. It switches to hold (20) once within the target's
    /// radius plus attackRange, and goes to idle if the target is lost.
    /// </summary>
    private void updateWalk()
    {
        if(target)
        {
            getRotTarget();
            speed = transform.forward*walkSpeed;
            if(tDist < target.GetComponent<SCR_defence>().radius+attackRange) setAction(20);
        }else setAction(0);
    } 
    /// <summary>
    /// Faces the target while moving backward. It ends once beyond radius plus attackRange minus
    /// 0.1. For example, with radius 1 and range 3, idle backs off below 3.9 and a holding ranged
    /// unit backs off below 3.8, and both stop backing off above 3.9.
    /// </summary>
    private void updateBackOff()
    {
        if(target)
        {
            getRotTarget();
            speed = transform.forward*-walkSpeed;
            if(tDist > target.GetComponent<SCR_defence>().radius+attackRange-0.1f) setAction(20);
        }else setAction(0);
    }
    /// <summary>
    /// In action 10 the unit rises until vertical speed turns negative, then it falls (11). While
    /// falling, it casts for ground every fixed step, and pos keeps moving through updateMoveFixed.
    /// </summary>
    private void updateLeap()
    {
        updateGravity();
        if(action == 10)
        {
            if(speed.y < 0) setAction(11);
        }
        else collisionCheck(1);
    }
    /// <summary>
    /// Applies gravity down to the terminal speed. From leapPower 10, upward motion ends after
    /// about 0.53 s (10 / 19), and the -22 limit is reached after about another 1.16 s of falling.
    /// </summary>
    private void updateGravity()
    {
        if(speed.y > velTerminal)
        {
            speed.y = speed.y-grav*Time.deltaTime;
            if(speed.y <= velTerminal)speed.y = velTerminal;
        }
    }
    /// <summary>
    /// Faces the target on the XZ plane; with no target it faces the world origin.
    /// </summary>
    private void getRotTarget()
    {
        Vector3 targetPos = Vector3.zero;
        if(target) targetPos = target.transform.position;
        Vector3 move = new Vector3(targetPos.x, 0, targetPos.z) - new Vector3(pos.x, 0, pos.z);
        rotTarget  = Quaternion.LookRotation(move);
    }
    /// <summary>
    /// Rotates toward rotTarget at rotSpeed, applies the defeat pitch, integrates pos under slow
    /// motion, and then writes pos to the transform and moves the shadow.
    /// </summary>
    private void updateMove()
    {
        if(timeCD > 0)timeCD--;
        else rot  = Quaternion.RotateTowards(rot, rotTarget, Time.deltaTime*rotSpeed);
        transform.rotation = rot;
        // The pitch is applied after rot is set each frame, so it does not accumulate across
        // frames.
        if(rotOffset != 0) transform.Rotate(Vector3.right*-rotOffset);
        if(slowMotion)
        {
            pos       = pos + speed*Time.deltaTime;
            // While backing off, the unit is clamped to the arena without bouncing.
            if(action == 2) edgeCheck(1);
        }
        transform.position = pos;
        shade.GetComponent<SCR_shadow>().updatePos(new Vector2(central.transform.position.x, central.transform.position.z));
    }
    private void updateMoveFixed()
    {
        pos       = pos + speed*Time.fixedDeltaTime;
        if(action == 2) edgeCheck(1);
    }
    /// <summary>
    /// Clamps pos inside the arena, inset by hitRadius, and outside the barrier circle. With com 0
    /// it also reflects the blocked velocity at 0.75, for example speed.x -4 at the left wall
    /// becomes 3. With com 1 it only clamps.
    /// </summary>
    private void edgeCheck(int com)
    {
        if(pos.x < -edge.x+hitRadius)
        { 
            pos.x = -edge.x+hitRadius;
            if(com == 0)if(speed.x < 0) speed.x = speed.x*-0.75f;
        }
        if(pos.x > edge.x-hitRadius)
        { 
            pos.x = edge.x-hitRadius;
            if(com == 0)if(speed.x > 0) speed.x = speed.x*-0.75f;
        }
        if(pos.z < -edge.y+hitRadius)
        { 
            pos.z = -edge.y+hitRadius;
            if(com == 0)if(speed.z < 0) speed.z = speed.z*-0.75f;
        }
        if(pos.z > edge.y-hitRadius)
        { 
            pos.z = edge.y-hitRadius;
            if(com == 0)if(speed.z > 0) speed.z = speed.z*-0.75f;
        }
        if(barrierOn)
        {
            // Distance from the origin on the XZ plane, for the barrier test.
            float distO = Vector2.Distance(new Vector2(pos.x, pos.z), new Vector2(0,0));
            if(distO < barrierRadius+hitRadius)
            {
                Vector3 moveB = new Vector3(-pos.x, 0, -pos.z);
                float dist    = moveB.magnitude;
                moveB     /= dist;
                // Pushes pos out along the ground from the origin to 0.05 beyond barrierRadius +
                // hitRadius, at the same height.
                pos       = moveB*(barrierRadius+hitRadius+0.05f)*-1+Vector3.up*pos.y;
                // Knockback and defeat movement bounce off the barrier at 0.75 in both horizontal
                // axes.
                if(com == 0)
                {
                    speed.x   = speed.x*-0.75f;
                    speed.z   = speed.z*-0.75f;
                }
            }
        }
    }
    /// <summary>
    /// Runs once per frame; actionCounter counts seconds since the last setAction. States are
    /// checked in sequence, so an action changed here can also run its own branch in the same
    /// frame.
    /// </summary>
    private void updateAction()
    {
        actionCounter += Time.deltaTime;
        if(action == 0)
        {
            // An idle unit already closer than radius plus range minus 0.1 backs off.
            if(target)
                if(tDist < target.GetComponent<SCR_defence>().radius+attackRange-0.1f)setAction(2);
            // When the idle wait expires, it retargets. A targetable unit walks if it has a
            // target, otherwise it idles again. A unit that is not yet targetable leaps again,
            // because the else on the next line belongs to if(targetable).
            if(actionCounter >= actionLimit)
            {
                findTarget();
                if(targetable)if(target)setAction(1);else setAction(0);
                else setAction(10);
            }
        }
        if(action == 1) updateWalk();
        if(action == 2) updateBackOff();
        // Hold before attacking. When the 0.65 to 0.95 s timer runs out, it reports to the level
        // and then charges (ranged) or swings (melee).
        if(action == 20)
        {
            if(target)
            {
                if(ranged)
                    if(tDist < target.GetComponent<SCR_defence>().radius+attackRange-0.2f)setAction(2);
                if(actionCounter >= actionLimit)
                {
                    lControl.GetComponent<SCR_level>().updateMissile(energy, new Vector2(pos.x, pos.z));
                    if(ranged)setAction(21);
                    else setAction(50);
                }
            }else setAction(0);
        }
        // After the 1 s charge, types 0 and 4 fire once and enter 22. Type 2 enters the burst
        // state 60. setAction resets the counter, so the first burst shot comes 0.11 s later.
        if(action == 21 && actionCounter >= actionLimit)
        {
            if(type == 0 || type == 4)
            {
                setAction(22);
                fire();
            }
            if(type == 2)
            {
                actionCounter = 100;
                setAction(60);
                playAnim(7);
            }
        }
        // Returns to hold after 0.4 s for type 0, or 0.85 s for type 4.
        if(action == 22 && actionCounter >= actionLimit) setAction(20);
        if(action == 35) updateDefeatDir();
        // Fires a shot every 0.11 s until shotTotal reaches 0. Then it plays the charge clip and
        // steps to 61 through actionNext, which waits 0.45 s before returning to hold.
        if(action == 60)
        {
            if(actionCounter >= 0.11f)
            {
                fire();
                shotTotal--;
                actionCounter = 0;
                if(shotTotal == 0)
                { 
                    playAnim(6);
                    actionNext();
                }
            }
        }
        if(action == 61 && actionCounter >= 0.45f) setAction(20);
    }
    /// <summary>
    /// Steps the physics-like states at the fixed rate.
    /// </summary>
    private void updateActionFixed()
    {
        if(action == 10 || action == 11) updateLeap();
        if(action == 30)
        {
            // Knockback slows by 8 units per second and bounces off walls. For example, a
            // lethal-minimum force of 6 stops after 0.75 s, then the unit idles.
            speed = Vector3.MoveTowards(speed, Vector3.zero, Time.deltaTime*8);
            edgeCheck(0);
            if (speed == Vector3.zero) setAction(0); 
        }
        if(action == 35 || action == 36) updateDefeat();
    }
    /// <summary>
    /// Action 35 is airborne and bounces on the ground. Action 36 slides to a stop, slows the
    /// damageHeavy clip toward 0, and explodes 0.4 s after settling.
    /// </summary>
    private void updateDefeat()
    {
        if(action == 35)
        {
            updateGravity();
            if(speed.y <= 0) collisionCheck(2);
        }
        if(action == 36)
        {
            speed        = Vector3.MoveTowards(speed, Vector3.zero, Time.deltaTime*10);
            animSpeedDefeat = Mathf.Lerp(animSpeedDefeat, 0, Time.deltaTime*3);
            animation[animArray[3]].speed = animSpeedDefeat;
            if(actionCounter >= 0.4f)explode();
        }
        edgeCheck(0);
    }
    /// <summary>
    /// Eases the pitch toward 90 degrees, at a rate set by rotOffsetSpeed.
    /// </summary>
    private void updateDefeatDir() { rotOffset = Mathf.Lerp(rotOffset, 90, Time.deltaTime*rotOffsetSpeed); }
    /// <summary>
    /// The checks before the assignment see the old action, so they act as exit handlers. They turn
    /// off the muzzle particles when type 0 leaves 21, or when type 4 goes anywhere but 21 or 22,
    /// and they stop the flamer when type 4 leaves 22.
    /// </summary>
    private void setAction(int com) 
    {
        if(type == 0 && action == 21) muzzleFlare.GetComponent<ParticleEmitter>().emit = false;
        if(type == 4 && com != 21 && com != 22) muzzleFlare.GetComponent<ParticleEmitter>().emit = false;
        if(action == 22 && type == 4) finishFlamer();
        action       = com;
        actionCounter = 0;
        if(com == 0)
        {
            playAnim(0);
            speed        = Vector3.zero;
            // Each idle period gets a fresh random wait from waitTime.
            actionLimit  = Random.Range(waitTime[0], waitTime[1]);
            shade.GetComponent<SCR_shadow>().setSearch(false);
            rotSpeed     = 130;
        }
        if(com == 1)
        {
            animation[animArray[1]].speed = animSpeedWalk;
            playAnim(1);
        }
        if(com == 2)
        {
            // Backing off plays the walk clip in reverse.
            animation[animArray[1]].speed = -animSpeedWalk;
            playAnim(1);
        }
        if(com == 10)
        {
            playAnim(4);
            // A leap keeps the current facing and moves forward at 4 and up at 10.
            rotTarget    = transform.rotation;
            speed        = transform.forward*leapSpeed+Vector3.up*leapPower;
            shade.GetComponent<SCR_shadow>().setSearch(true);
            if(leapInitial)leapInitial = false;else GetComponent<SCR_sound>().playDist(0, pos.x);
        }
        // The fall clip shares nothing with the leap clip; idle blends out of it in 0.1 s, through
        // the special case in playAnim.
        if(com == 11) playAnim(5);
        if(com == 20)
        {
            playAnim(0);
            actionLimit  = Random.Range(0.65f, 0.95f);
            speed        = Vector3.zero;
        }
        if(com == 21)
        {
            playAnim(6);
            actionLimit = 1;
            if(type == 0)
            {
                GetComponent<SCR_sound>().playDist(1, muzzleFlare.transform.position.x);
                muzzleFlare.GetComponent<ParticleEmitter>().emit = true;
            }
            if(type == 4)
            {
                muzzleFlare.GetComponent<ParticleEmitter>().emit = true;
            }
            if(type == 2)
            {
                shotTotal = 3;
            }
        }
        if(com == 22)
        {
            playAnim(7);
            // Sets how long the fire pose is held before returning to hold.
            if(type == 0) actionLimit = 0.4f;
            if(type == 4) actionLimit = 0.85f;
        }
        if(com == 50) playAnim(6);
        if(com == 30) playAnim(2);
        if(com == 35)
        {
            updateDefeatDir();
            playAnim(3);
        }
    }
    /// <summary>
    /// Moves to the next action code without any of setAction's side effects; the 60 to 61 step
    /// relies on this to keep the charge clip set just before it.
    /// </summary>
    private void actionNext()
    {
        action++;
        actionCounter = 0;
    }
    /// <summary>
    /// Mode 0 drops a spawning unit, mode 1 lands a leap, and mode 2 bounces a defeated body. Modes
    /// 1 and 2 cast 10 units down from 10 above, so they hit only once the ground is at or above
    /// pos.y, or pos.y minus groundY for mode 2.
    /// </summary>
    private void collisionCheck(int com)
    {
        RaycastHit hit;
        Vector3 dir   = Vector3.zero;
        float range   = 0;
        var posC  = pos;

        if(com == 0)
        {
            dir   = -Vector3.up;
            range = Mathf.Infinity;
            posC += Vector3.up*10;
        }
        if(com == 1)
        {
            dir   = -Vector3.up;
            range = 10;
            posC += Vector3.up*10;
        }
        if(com == 2)
        {
            dir   = -Vector3.up;
            range = 10;
            posC += Vector3.up*(10-groundY);
        }

        if (Physics.Raycast(posC, dir, out hit, range, layermask))
        {
            if(com == 0) 
            {
                // Types 0 to 5 snap to the ground and leap into play. Type 6 starts 11.5 above the
                // ground, already falling, with its shadow fading in.
                if(type < 6)
                {
                    pos.y = hit.point.y;
                    setAction(10);
                }
                else
                {
                    pos.y = hit.point.y+11.5f;
                    setAction(11);
                    shade.GetComponent<SCR_shadow>().fadeIn();
                }
            }
            if(com == 1)
            {
                pos.y = hit.point.y;
                setAction(0);
                createImpact(0);
                // The unit becomes targetable only if it landed strictly inside the arena bounds;
                // otherwise the next idle leaps again.
                if(!(pos.x <= -edge.x || pos.x >= edge.x || pos.z <= -edge.y || pos.z >= edge.y))
                    targetable = true;
            }
            if(com == 2) 
            {
                // Bounce: horizontal speed keeps 0.85 and vertical speed reverses at 0.6. For
                // example, landing at -10 gives 6 with an impact, then 3.6 with an impact, then
                // 2.16, then 1.296, then 0.78, which settles into 36.
                pos.y = hit.point.y+groundY;
                speed.z = speed.z*0.85f;
                speed.x = speed.x*0.85f;
                speed.y = speed.y*-0.6f;
                if(speed.y > 3)createImpact(1);
                if(speed.y < 1) 
                {
                    speed.y = 0;
                    setAction(36);
                }
            }
            // Writes the new height to the transform at once, without waiting for updateMove.
            var tf = transform.position;
            tf.y = pos.y;
            transform.position = tf;
        }
    }
    /// <summary>
    /// Does nothing when the index is already playing, so per-frame calls don't restart clips.
    /// </summary>
    private void playAnim(int newAnim)
    {
        if(anim != newAnim)
        {
            var cfSpeed = cfSpeedArray[newAnim];
            if(anim == 5 && newAnim == 0)cfSpeed = 0.1f;
            anim = newAnim;
            if(cfSpeed == 0)
            {
                animation.Rewind(animArray[anim]);
                animation.Play(animArray[anim]);
            }
            else animation.CrossFade(animArray[anim], cfSpeed);
        }
    }
    /// <summary>
    /// Attaches a trail to arm[1], the right-side bone for types 1, 3 and 6; createSlashTrail_1
    /// uses the left one.
    /// </summary>
    public void createSlashTrail_0() { createSlashTrail(arm[1].transform, trailOffset, 0.4f, trailScale); }
    public void createSlashTrail_1() { createSlashTrail(arm[0].transform, trailOffset, 0.4f, trailScale); }
    /// <summary>
    /// Ends a melee swing by returning to hold; it is ignored in any other action.
    /// </summary>
    public void attackFinish()
    {
        if(action == 50) setAction(20);
    }
    /// <summary>
    /// Picks the nearest Defence that has a targetable SCR_enemyTarget, by squared XZ distance. If
    /// none qualify, the previous target is kept.
    /// </summary>
    private void findTarget()
    {
        GameObject[] defences = GameObject.FindGameObjectsWithTag("Defence");
        float dist;
        if(defences.Length > 0)
        {
            dist     = Mathf.Infinity;
            for (int i = 0, l = defences.Length; i < l; i++)
            {
                if(defences[i].GetComponent<SCR_enemyTarget>() && defences[i].GetComponent<SCR_enemyTarget>().targetable)
                {
                    var distVec = new Vector3(defences[i].transform.position.x, 0, defences[i].transform.position.z)-new Vector3(pos.x, 0, pos.z);
                    var diff = distVec.sqrMagnitude;
                    if(diff < dist)
                    {
                        target     = defences[i].transform;
                        dist       = diff;
                    }
                }
            }
        }
        if(target) getTargetDistance();
        getRotTarget();
    }
    /// <summary>
    /// Type 0 aims at the target's yMiddle height, type 2 aims level at the muzzle height, and both
    /// face the unit's heading if there is no target. Type 4 spawns a flamethrower 1 up, pitched 18
    /// degrees and pulled back 0.4 along its forward.
    /// </summary>
    private void fire()
    {
        GameObject laser = null;
        var rotN = transform.rotation;
        if(target && type < 4)
        {
            Vector3 cPos = Vector3.zero;
            if(type == 0) cPos = new Vector3(target.transform.position.x, target.GetComponent<SCR_defence>().yMiddle, target.transform.position.z)-muzzleFlare.transform.position;
            if(type == 2) cPos = new Vector3(target.transform.position.x, muzzleFlare.transform.position.y, target.transform.position.z)-muzzleFlare.transform.position;
            rotN = Quaternion.LookRotation(cPos); 
        }
        if(type == 0)
        {
            laser = (GameObject)Instantiate(projectileObj[0], muzzleFlare.transform.position, rotN);
            laser.GetComponent<SCR_laser>().startUp(1, this.gameObject, edge, attackPower);
            lControl.GetComponent<SCR_enemySpawner>().playSound(5, muzzleFlare.transform.position.x);
        }
        if(type == 2)
        {
            laser = (GameObject)Instantiate(projectileObj[0], muzzleFlare.transform.position, rotN);
            laser.GetComponent<SCR_laser>().startUp(2, this.gameObject, edge, attackPower);
            lControl.GetComponent<SCR_enemySpawner>().playSound(8, muzzleFlare.transform.position.x);
        }
        if(type == 4)
        {
            projectile = (GameObject)Instantiate(projectileObj[0], transform.position+Vector3.up*1, Quaternion.Euler(18, transform.localEulerAngles.y, 0));
            projectile.transform.position = projectile.transform.position-projectile.transform.forward*0.4f;
            projectile.GetComponent<SCR_flamethrower>().startUp(attackPower);
            lControl.GetComponent<SCR_enemySpawner>().playSound(9, muzzleFlare.transform.position.x);
        }
    }
    private void createSlashTrail(Transform t, Vector3 tOffset, float lifeSpan, float sc)
    {
        var trail = (GameObject)Instantiate(projectileObj[0], Vector3.zero, new Quaternion(0,0,0,0));
        trail.GetComponent<SCR_attackTrail>().startUp(t, tOffset, lifeSpan, "red", sc);
        lControl.GetComponent<SCR_enemySpawner>().playSound(6, transform.position.x);
    }
    /// <summary>
    /// Deals damage only during a melee swing (50) with a live target. It places the hit effect
    /// attackRange + 0.65 ahead and 0.65 up.
    /// </summary>
    public void attackHit()
    {
        if(target)
        {
            if(action == 50)
            {
                target.GetComponent<SCR_enemyTarget>().hit(attackPower, new Vector3(transform.position.x, 0, transform.position.z));
                lControl.GetComponent<SCR_enemySpawner>().playSound(7, transform.position.x);
                var hitPos = transform.position+transform.forward*(attackRange+0.65f)+Vector3.up*0.65f;
                Instantiate(projectileObj[1], hitPos, transform.rotation);
            }
        }
    }
    /// <summary>
    /// Spawns lightning at the unit's position, at the central bone's height, only during action
    /// 50, and flashes the mesh.
    /// </summary>
    public void createLightning()
    {
        if(action == 50)
        {
            var lightning = (GameObject)Instantiate(projectileObj[0], new Vector3(transform.position.x, central.transform.position.y, transform.position.z), Quaternion.Euler(270, 180, transform.localEulerAngles.y));
            lightning.GetComponent<SCR_redLightning>().startUp(attackPower);
            lControl.GetComponent<SCR_enemySpawner>().playSound(10, transform.position.x);
            mesh.GetComponent<SCR_flasher>().flash(0, 3);
        }
    }
    private void finishFlamer()
    {
        if(projectile) projectile.GetComponent<SCR_flamethrower>().kill();
    }
    /// <summary>
    /// Ignored while untargetable. A type 6 unit takes no knockback from attackType 5, and a lethal
    /// hit gets a force of at least 6 so the body is always thrown.
    /// </summary>
    public void hit(int damage, float force, Vector3 hitOrigin, int attackType, GameObject attacker, int hitOrder) 
    {
        if(targetable)
        {
            hp -= damage;
            if(type == 6 && attackType == 5)force = 0;
            if(hp <= 0 && force < 6) force = 6;
            // Points from the unit toward the hit at ground level; a surviving unit that is
            // knocked back turns to face it.
            var hitRelVec = hitOrigin-new Vector3(pos.x, 0, pos.z);
            if(attackType == 0) mesh.GetComponent<SCR_flasher>().flash(1, 2);
            else mesh.GetComponent<SCR_flasher>().flash(1, 1);
            if(force > 0)
            {
                // The push direction uses the full 3D offset before y is zeroed, so when heights
                // differ the horizontal speed is below force.
                var dirN = hitOrigin-pos;
                var distN = dirN.magnitude;
                dirN /= distN;
                speed = dirN*-force*impactNegate;
                speed.y = 0;
                rotSpeed = 340;
            }
            if(hp > 0)
            {
                if(force > 0)
                {
                    setAction(30);
                    rotTarget = Quaternion.LookRotation(hitRelVec);
                }
                // A soldier attacker becomes the new target, unless the unit is already targeting
                // a soldier.
                if(attacker.GetComponent<SCR_soldier>())
                {
                    var cond = true;
                    if(target && target.GetComponent<SCR_soldier>())cond = false;
                    if(cond)
                    {
                        if(attacker.GetComponent<SCR_enemyTarget>().targetable)
                        {
                            target = attacker.transform;
                            getTargetDistance();
                            getRotTarget();
                            setAction(1);
                        }
                    }
                }
            }
            else
            {
                // Defeat: reports to the spawner, stops taking hits, and launches the body upward
                // at force times 0.9 to 1.1 into the bounce state 35.
                mesh.GetComponent<SCR_flasher>().flash(1, 3);
                lControl.GetComponent<SCR_enemySpawner>().enemyDefeated(attackType, attacker, this.gameObject, deathSound);
                targetable = false;
                speed *= 0.75f;
                var rX = Random.Range(0.9f, 1.1f);
                speed.y = force*impactNegate*rX;
                setAction(35);
                calculateXP(attackType, hitOrder);
            }
        }
    }
    /// <summary>
    /// Adds a bonus to the base xp. For attackType 0, each hitOrder adds 20%; attackType 5 adds 50%
    /// and attackType 6 adds 25%. For example, base 10 with attackType 0 and hitOrder 2 gives 10 +
    /// 4 = 14.
    /// </summary>
    private void calculateXP(int attackType, int hitOrder)
    {
        float xp1 = xp;
        float xp2 = 0;
        if(attackType == 0 && hitOrder > 0) xp2 = xp1*0.2f*hitOrder;
        if(attackType == 5) xp2 = xp1*0.5f;
        if(attackType == 6) xp2 = xp1*0.25f;
        xpFinal = (int)Mathf.Round(xp+xp2);
    }
    /// <summary>
    /// Removes the shadow, awards xpFinal at the central bone, and spawns the explosion at ground
    /// level below that bone before destroying the unit through SCR_main.
    /// </summary>
    private void explode()
    {
        Destroy(shade);
        lControl.GetComponent<SCR_level>().createPoints(xpFinal, central.transform.position);
        lControl.GetComponent<SCR_enemySpawner>().enemyExplode(type, new Vector3(central.transform.position.x, central.transform.position.y-groundY, central.transform.position.z));
        GameObject.FindWithTag("Main").GetComponent<SCR_main>().destroyObj(this.gameObject);
    }
    private void createImpact(int com)
    {
        var cPos = new Vector3(central.transform.position.x, pos.y, central.transform.position.z);
        // impactSound shifts the effect index by 1 for types 3 and 6, so landing (0) and bounce
        // (1) map to indices 0 to 2.
        lControl.GetComponent<SCR_enemySpawner>().createImpact(com+impactSound, impactScale, cPos);
    }
    /// <summary>
    /// Code 0 turns off the barrier push for this unit only.
    /// </summary>
    public void @event(int com)
    {
        if(com == 0)barrierOn = false;
    }
    public void setSlowMotion(bool com) { slowMotion = com; }
}
