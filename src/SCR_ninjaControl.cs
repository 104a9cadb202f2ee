/*
 * Runs the player character: touches set a target point, and each frame Update picks one of three
 * paths (free movement, a timed slash, or a scripted defence-casting action) before integrating
 * speed into pos, clamping it to the arena and easing the visible transform toward it. Slashes
 * lock onto the targetable enemy nearest the touch point and damage up to hitLimit enemies in a
 * forward arc. Hits yield energy, which turns into orbs that placeDefence spends. Awake creates
 * the shadow and finds bones. startUp must run before menu mode ends, because it creates
 * attackDir, acc, the orb holder and the spotlight that the update path uses.
 */
using UnityEngine;

public class SCR_ninjaControl : MonoBehaviour
{
	/// <summary>
	/// Indexed by defence type: 0 is spawned with SCR_soldier, 1 with SCR_torrentGun and 2 with
	/// SCR_windBlast in updateAction; defenceCheck also reads the radius for index com.
	/// </summary>
	public GameObject[] defenceObj;
	public GameObject trailObj;
	public GameObject hitSparkObj;
	public bool alive = false;
	GameObject lControl;
	GameObject shade;
	GameObject spotLight;
	Transform katana;
	Transform hand;
	Transform central;
	Transform SND_slashHit;
	Transform SND_voice;
	 
	Transform mesh;
	Transform shimmer;
	Transform[] foot = new Transform[2];
	
	float speedMag;
	
	Quaternion rotTarget;
	float rotSpeed = 10.0f;
	
	
	Vector3 posTarget;
	/// <summary>
	/// pos is the simulated position; posFollow trails it and is what actually drives
	/// transform.position.
	/// </summary>
	Vector3 posFollow;
	Vector3 pos;
	Vector3 touchPoint;
	
	float hitRadius = 0.4f;
	float slowDistance;
	
	Vector3 speed = new Vector3 (0, 0, 0);
	Vector3 speedTarget = new Vector3 (0, 0, 0);
	/// <summary>
	/// World units per second: speed (at most about unit length) scaled by maxVel.
	/// </summary>
	public Vector3 speedFinal = new Vector3 (0, 0, 0);
	
	bool wallHugging;
	/// <summary>
	/// acc[0] is how far speed may move toward speedTarget per second; acc[1] is 1/slowDistance,
	/// used to scale the approach near the target.
	/// </summary>
	float[] acc;
	float maxVel = 5.0f;
	
	
	bool moving = false;
	bool clickHeld = false;
	
	float moveCD = 0;
	float stopCD = 0;
	
	float moveMult;
	float moveMultTarget;
	
	Vector2 edge;
	
	int action = 0;
	float actionCounter = 0;
	/// <summary>
	/// Counted down once per frame, not per second, so its length in time depends on frame rate.
	/// </summary>
	int actionCD = 0;
	
	int printCounter = 0;
	
	int defencesPlaced = 0;
	
	GameObject attackTarget;
	GameObject attackDir;
	/// <summary>
	/// 0 means not attacking; 1 or 2 picks the slash variant (animation attacking+3, katana sound
	/// attacking-1).
	/// </summary>
	int attacking = 0;
	/// <summary>
	/// Slash phases: 0 animation speeds up, 1 slows down, 2 short recovery before the attack ends.
	/// </summary>
	int attackState = 0;
	float attackCounter = 0;
	/// <summary>
	/// [0] is the stand-off gap kept from the target's hit radius; [1] is the reach within which an
	/// attack may start.
	/// </summary>
	float[] attackRange = new float[2];
	float slashSpeed;
	float speedMult = 1.0f;
	float slashHitCounter;
	bool slashHit = false;
	int slashDamage;
	GameObject[] hitList;
	int hitLimit;
	
	float touchRange = 1.65f;
	float shimmerCD = 0;
	
	int[] defenceLevel = new int[3];
	
	GameObject powerOrbHolder;
	/// <summary>
	/// Capped at energyLimit; every full 100 corresponds to one orb in orbTotal.
	/// </summary>
	int energy = 0;
	float energyMult;
	int energyLimit = 300;
	int orbTotal = 0;
	 
	bool isMenu = true;
	bool isTutorial;

	public void Awake()
	{
		//initialises values
		GameObject mainObj = GameObject.FindWithTag("Main");
		// The shadow starts 100 units below the ground until the first updatePos call moves it.
		shade = (GameObject)Instantiate ( mainObj.GetComponent<SCR_main>().shadowObj, new Vector3(0, -100, 0), new Quaternion (0, 0, 0, 0) );
		shade.GetComponent<SCR_shadow>().startUp(7.15f);
		
		SND_slashHit = transform.Find("SND_slashHit");
		SND_voice = transform.Find("SND_voice");
		central = transform.Find("BONE_pelvis");
		foot = new Transform[] {
			transform.Find("BONE_footControl_L"),
			transform.Find("BONE_footControl_R")
		};
	}
		
	public void startUp(Vector2 e)
	{
		//initialises energy level and defence level
		isMenu = false;
		
		GameObject mainObj = GameObject.FindWithTag("Main");
		int lvl = mainObj.GetComponent<SCR_main>().level;
		int[] upgrades;
		
		// On level 0 an all-zero array of the same length is used, so the tutorial ignores bought
		// upgrades.
		if (lvl > 0)
			upgrades = mainObj.GetComponent<SCR_main>().upgrade;
		else
			upgrades = new int[mainObj.GetComponent<SCR_main>().upgrade.Length];
		
		defenceLevel = new int[] {upgrades[0], upgrades[1], upgrades[2]};
		// Example: upgrades[3]=2 gives hitLimit 3; upgrades[4]=1 gives 120 damage; upgrades[5]=2
		// gives maxVel 5.08 and acc[0] 2.43.
		hitLimit = 1 + upgrades[3];
		slashDamage = 100 + upgrades[4] * 20;
		 
		float speedUpgrade = upgrades[5];
		maxVel = 4.3f + speedUpgrade * 0.39f;
		
		float energyUpgrade = upgrades[8];
		energyMult = 1 + energyUpgrade * 0.07f;
		
		attackDir = new GameObject ("dir_attack");
		attackRange = new float[] {1.0f, 1.25f};
		
		pos = transform.position;
		posFollow = pos;
		posTarget = pos;
		 
		rotTarget = Quaternion.Euler( 0, 180, 0 );
		transform.rotation = rotTarget;
		
		hand = transform.Find("BONE_pelvis/BONE_spine_0/BONE_spine_1/BONE_armUpper_L/BONE_armLower_L/BONE_hand_L");
		shimmer = hand.transform.Find("shimmer");
		
		katana = transform.Find("BONE_pelvis/BONE_spine_0/BONE_spine_1/BONE_armUpper_R/BONE_armLower_R/BONE_hand_R/MESH_katana");
		mesh = transform.Find("MESH_body");
		
		slowDistance = 1.5f;
		acc = new float[2];
		 
		acc[0] = 2.3f + speedUpgrade * 0.065f;
		acc[1] = 1 / slowDistance;
		
		powerOrbHolder = (GameObject)Instantiate ( GetComponent<SCR_ninjaSetup>().powerOrbHolderObj, Vector3.zero, new Quaternion (0, 0, 0, 0) );
		
		spotLight = (GameObject)Instantiate ( GetComponent<SCR_ninjaSetup>().spotLightObj, Vector3.zero, new Quaternion (0, 0, 0, 0) );

		if (lvl == 0)
			isTutorial = true;

		// Levels 2, 4 and 5 swap the spotlight to the dim texture; other levels keep the prefab's
		// own.
		switch (lvl) {
		case 2:
		case 4:
		case 5:
			spotLight.renderer.material.mainTexture = GetComponent<SCR_ninjaSetup>().spotLightDimTex;
			break;
		}

			 
		edge = e;
		
		// Holds the character in a non-advancing action until an animation sends @event(0).
		setAction(20);
	}
	
	public void Update ()
	{ //updates reaction. Spawn in/ target counters. Movement
		
			if (!isMenu) {
			if (actionCD > 0)
				actionCD--;
			printCounter++;
			// stopCD and moveCD are clamped to exactly 0 because other code tests them with == 0.
			if (stopCD > 0) {
				stopCD -= Time.deltaTime;
				if (stopCD <= 0)
					stopCD = 0;
			}
			
			if (moveCD > 0) {
				moveCD -= Time.deltaTime;
				if (moveCD <= 0)
					moveCD = 0;
			}
			
			// The else binds to the inner if: with action 0, attacking picks movement or attack;
			// any other action runs updateAction. Speed and position update on every path.
			if (action == 0)
			if (attacking == 0)
				updateMovement ();
			else
				updateAttack ();
			else
				updateAction ();
			updateSpeed ();
			updatePos ();
		} else
			updateShadePos ();
		
		if (shimmerCD > 0) {
			shimmerCD -= Time.deltaTime;
			if (shimmerCD <= 0) {
				shimmerCD = 0;
				shimmer.GetComponent<ParticleEmitter>().emit = false;
			}
		}
	}
			 
		void updateMovement ()
	{ //update acceleration and deceleration of speed whilst moving
		bool steer = false;
		// speedTarget is a unit direction; within slowDistance it is scaled by d/slowDistance, so
		// d=0.75 gives half speed and it reaches zero at the target.
		if (moving) {
			Vector3 toTarget = posTarget - pos;
			if (toTarget != Vector3.zero) {
				float magnitude = toTarget.magnitude;
				toTarget /= magnitude;
				 
				speedTarget = toTarget;
				
				float d = Vector2.Distance(new Vector2(pos.x, pos.z), new Vector2(posTarget.x, posTarget.z));
				if (d <= slowDistance){
					speedTarget *= d * acc[1];
				} else {
 
				// Steering is only tested outside slowDistance; an angle over 120 degrees between
				// current and desired direction plays the turning animation 3.
				Vector3 speedNorm = Vector3.Normalize(speed);
				float angle = Vector3.Angle(toTarget, speedNorm);
				if (angle > 120)
					steer = true;
				}
			}
		}

		// This is the squared speed, so animation rates grow quadratically: a speed of 2 gives 4,
		// so animSpeed1 0.92 and animSpeed2 0.36.
		speedMag = speedFinal.sqrMagnitude;
				
		 //set animation speeds based on player speed
		if (speedMag > 0) {
		
		float animSpeed1 = speedMag * 0.23f;
		if (animSpeed1 < 0.5f)
			animSpeed1 = 0.5f;
		if (animSpeed1 > 1.5f)
			animSpeed1 = 1.5f;
		
		GetComponent<SCR_ninjaAnim>().setAnimSpeed(1, animSpeed1);
		
		float animSpeed2 = speedMag * 0.09f;
		if (animSpeed2 > 2.3f)
			animSpeed2 = 2.3f;
		
		GetComponent<SCR_ninjaAnim>().setAnimSpeed(2, animSpeed2);
		}
		
		//footstep control
		updateFoot();
		
		//other player animation play depending on what player is doing
		if (clickHeld) {
			// While the touch is held and the frame cooldown has run out, an auto-attack is
			// attempted every frame.
			if (actionCD == 0)
				attackCheck(0);

			if (attacking == 0)
			if (steer)
				GetComponent<SCR_ninjaAnim>().playAnim(3);
			else
			if (wallHugging == false || (wallHugging == true && speedMag > 9.0f)) { 
				if (moveCD == 0)
					GetComponent<SCR_ninjaAnim>().playAnim(2);
				else
					GetComponent<SCR_ninjaAnim>().playAnim(1);
			} else
				GetComponent<SCR_ninjaAnim>().playAnim(1);
		}
				
		if (moving == false && attacking == 0)
			if (stopCD > 0)
				GetComponent<SCR_ninjaAnim>().playAnim(1);
			else
				GetComponent<SCR_ninjaAnim>().playAnim(0);
			 
		// moveMult grows with the lag between posFollow and pos, so updatePos catches up faster
		// the further it falls behind.
		float m_distance = Vector2.Distance(new Vector2(posFollow.x, posFollow.z), new Vector2(pos.x, pos.z));
		moveMult = m_distance * 1.5f; 
		}
			
	public void updateFoot()
	{
		for (int i = 0; i < 2; i++)
			foot[i].GetComponent<SCR_footCollider>().updateFoot(speedFinal);
	}
	
	void updateSpeed ()
	{ //update positions and controls walls
		// Speed changes by at most acc[0]*dt per frame: with 2.3 it takes about 0.43 s to reach
		// full speed from rest. speedMult shrinks the target during attacks.
		speed = Vector3.MoveTowards (speed, speedTarget * speedMult, acc[0] * Time.deltaTime);
		speedFinal = speed * maxVel;
		
		 pos += speedFinal * Time.deltaTime;
			 
		// Clamping right after integration keeps pos inside the arena on every frame.
		edgeCheck ();
	}
	
	void updatePos()
	{ //updates physical positions
		transform.rotation = Quaternion.Slerp (transform.rotation, rotTarget, Time.deltaTime * rotSpeed);
		
		float m_distance = Vector2.Distance(new Vector2(pos.x, pos.z), new Vector2(posFollow.x, posFollow.z));
		
		
		// During an attack a fixed rate is used so the body reaches the stand-off point promptly,
		// whatever the current lag.
		if (attacking == 0)
			posFollow = Vector3.Lerp (posFollow, pos, Time.deltaTime * moveMult * 17);
		else
			posFollow = Vector3.Lerp (posFollow, pos, Time.deltaTime * 17);

		transform.position = posFollow;
		
		updateShadePos ();
	
	powerOrbHolder.GetComponent<SCR_powerOrbHolder>().updatePos(transform.position + Vector3.up * 0.7f);
	}
	
	void updateShadePos()
	{
		shade.GetComponent<SCR_shadow>().updatePos(new Vector2(central.transform.position.x, central.transform.position.z));
		
		if (spotLight)
		spotLight.transform.position = new Vector3 (central.transform.position.x, 0.005f, central.transform.position.z);
	}
	
	/// <summary>
	/// Setting all three positions makes the character jump with no glide; updatePos needs the orb
	/// holder, so call this only after startUp.
	/// </summary>
	public void setPos(Vector3 newPos)
	{
		posTarget = newPos;
		pos = newPos;
		posFollow = newPos;
		updatePos();
	}
	
	/// <summary>
	/// edge holds half-extents: with edge.x 5 and hitRadius 0.4, x is clamped to [-4.6, 4.6]. Only
	/// the velocity component pointing into a wall is zeroed, so sliding along it continues.
	/// </summary>
	void edgeCheck()
	{ //check edges when solved
		wallHugging = false;

		if (pos.x < -edge.x + hitRadius)
		{
			pos.x = -edge.x + hitRadius;
			if (speed.x < 0)
				speed.x = 0;
			wallHugging = true;
		}
		if (pos.x > edge.x - hitRadius)
		{
			pos.x = edge.x - hitRadius;
			if (speed.x > 0)
				speed.x = 0;
			wallHugging = true;
		}
		if (pos.z < -edge.y + hitRadius)
		{
			pos.z = -edge.y + hitRadius;
			if (speed.z < 0)
				speed.z = 0;
			wallHugging = true;
		}
		if (pos.z > edge.y - hitRadius)
		{
			pos.z = edge.y - hitRadius;
			if (speed.z > 0)
				speed.z = 0;
			wallHugging = true;
		}
	}
	 
	public void touchInput(bool touched, Vector3 tp)
	{ //checks input
		bool movInput = false;
		// Touches while not alive only release the hold. Touches within 0.6 of pos count as no
		// move input.
		if (touched && alive)
		{
			touchPoint = tp;
			float dist = Vector2.Distance(new Vector2(pos.x, pos.z), new Vector2(touchPoint.x, touchPoint.z));
			 
			clickHeld = true;
			
			if (dist > 0.6f)
			{
				// During an attack or action the target and facing are kept, so touches cannot
				// pull the character off its slash or cast.
				if (attacking == 0 && action == 0)
				{
					posTarget = touchPoint;
					Vector3 lookPos = touchPoint - transform.position;
					rotTarget = Quaternion.LookRotation(lookPos);
				}
				if (moving == false)
				{
					moving = true;
					moveMultTarget = 1;
					moveCD = 0.2f;
				}
				movInput = true;
			}
		}
		else
			clickHeld = false;
		
		// With no move input, speedTarget is cleared so updateSpeed decelerates. stopCD is set
		// only when a touch is still present, e.g. a touch right on the character.
		if (movInput == false)
		{
			speedTarget = Vector3.zero;
			if (moving == true)
			{
				moving = false;
				if (touched)
					stopCD = 0.2f;
				moveMultTarget = 0.02f;
			}			 
		} 
			 
	}
	
	void attackCheck(int com)
	{ //checks possibility of attack
		// Candidates must be targetable, within attackRange[1] plus their hit radius of the
		// character, and within touchRange of the touch point. The one closest to the touch point
		// wins, compared by squared length. With no candidate, attackTarget keeps its old value;
		// it is cleared after each slash lands.
		GameObject[] hazards = GameObject.FindGameObjectsWithTag("Enemy");
		
		Vector3 movTarget = Vector3.Normalize(speedTarget);
		
		if (hazards.Length > 0)
		{
			float closestSqrLen = Mathf.Infinity;
			foreach (GameObject hazard in hazards)
			if (hazard.GetComponent<SCR_enemy>().targetable)
			{
				float m_distance = Vector2.Distance(new Vector2(hazard.transform.position.x, hazard.transform.position.z), new Vector2(transform.position.x, transform.position.z));
				
				float t_distance = Vector2.Distance(new Vector2(hazard.transform.position.x, hazard.transform.position.z), new Vector2(touchPoint.x, touchPoint.z));
		
				if (m_distance <= (attackRange[1] + hazard.GetComponent<SCR_enemy>().hitRadius) && t_distance < touchRange)
				{
					Vector3 target = new Vector3(hazard.transform.position.x, 0, hazard.transform.position.z) - new Vector3(touchPoint.x, 0, touchPoint.z);
	
					float sqrLen = target.sqrMagnitude;
	
					if (sqrLen < closestSqrLen)
					{
 						attackTarget = hazard;
						closestSqrLen = sqrLen;
					}
				}
			}
		}
		if (attackTarget)
		{
			updateAttackDir();
			// targeted 1 reserves slot 0 of the hit list for this enemy; com+1 selects slash
			// variant 1 or 2.
			attackTarget.GetComponent<SCR_enemy>().targeted = 1;
			setAttack(com + 1);
			
			for (int i = 0; i < 2; i++)
			foot[i].GetComponent<SCR_footCollider>().makeDust(speedFinal);
		}
	}
	
	/// <summary>
	/// Looks from the character to the target, then moves back from the target along that line by
	/// hitRadius+attackRange[0]. A radius of 0.5 gives a spot 1.5 units short of the target's
	/// centre, facing it.
	/// </summary>
	void updateAttackDir()
	{
			attackDir.transform.position = new Vector3(transform.position.x, 0, transform.position.z);
			attackDir.transform.LookAt(new Vector3(attackTarget.transform.position.x, 0, attackTarget.transform.position.z));
			attackDir.transform.position = new Vector3(attackTarget.transform.position.x, 0, attackTarget.transform.position.z);
			attackDir.transform.position = attackDir.transform.position - attackDir.transform.forward * (attackTarget.GetComponent<SCR_enemy>().hitRadius + attackRange[0]);
			
			rotTarget = attackDir.transform.rotation;
			posTarget = attackDir.transform.position;
			speedTarget = attackDir.transform.forward;
	}
	
	/// <summary>
	/// Pass 0 tags further untargeted enemies in reach and within 65 degrees of facing with
	/// targeted 2, 3 and so on until hitTotal reaches hitLimit, then sizes hitList. Pass 1 files
	/// every tagged enemy at slot targeted-1 and resets its tag.
	/// </summary>
	void getHitList()
	{
		GameObject[] hazards = GameObject.FindGameObjectsWithTag("Enemy");
		
		int hitTotal = 1;
		
		GameObject targetAngle = new GameObject ("targetAngle");
		
		for (int e = 0; e < 2; e++)
		{
		foreach (GameObject hazard in hazards)
		{
			if (e == 0 && hazard.GetComponent<SCR_enemy>().targeted == 0 && hazard.GetComponent<SCR_enemy>().targetable && hitTotal < hitLimit)
			{
				float m_distance = Vector2.Distance(new Vector2(transform.position.x, transform.position.z), new Vector2(hazard.transform.position.x, hazard.transform.position.z));
				if (m_distance <= (attackRange[0] + hazard.GetComponent<SCR_enemy>().hitRadius + 0.05f))
				{
					targetAngle.transform.position = new Vector3(hazard.transform.position.x, 0, hazard.transform.position.z);
					
					
 
					// Looking at a point just behind the character and turning 180 degrees leaves
					// the helper pointing from the character toward the enemy, for comparison with
					// the character's facing.
					targetAngle.transform.LookAt(transform.position - transform.forward * 0.15f);
					
					targetAngle.transform.Rotate(Vector3.up * 180);
					
					float angle = Vector3.Angle(transform.forward, targetAngle.transform.forward);
					if (angle < 65)
					{
						hitTotal++;
						hazard.GetComponent<SCR_enemy>().targeted = hitTotal;
					}
				}
			}
			
			if (e == 1 && hazard.GetComponent<SCR_enemy>().targeted > 0)
			{
				hitList[hazard.GetComponent<SCR_enemy>().targeted - 1] = hazard;
				hazard.GetComponent<SCR_enemy>().targeted = 0;
			}
		}
		if (e == 0)
			hitList = new GameObject[hitTotal];
		}
	
	Destroy(targetAngle);
	}
	
	/// <summary>
	/// The fast turn rate and the reduced speedMult let the character snap toward the target while
	/// slowing down; slashSpeed starts near still.
	/// </summary>
	void setAttack(int com)
	{
		attacking = com;
		attackState = 0;
		attackCounter = 0;
		rotSpeed = 23;
		speedMult = 0.7f;
		slashHit = false;
		slashHitCounter = 0;
		
		katana.GetComponent<SCR_sound>().playSound(attacking - 1);
		SND_voice.GetComponent<SCR_sound>().playRandom();
		
		slashSpeed = 0.1f;
		GetComponent<SCR_ninjaAnim>().setAnimSpeed(attacking + 3, slashSpeed);
		GetComponent<SCR_ninjaAnim>().playAnim(attacking + 3);
		
		createSlashTrail(0.375f);
	}
	
	void updateAttack()
	{
		attackCounter += Time.deltaTime;
		slashHitCounter += Time.deltaTime;
		
		// The ramp to 6 at 70 per second takes about 0.084 s, inside the 0.115 s phase. Slowing
		// back to 0.1 at 30 per second then takes about 0.2 s.
		if (attackState == 0)
		{
			slashSpeed = Mathf.MoveTowards(slashSpeed, 6.0f, Time.deltaTime * 70);
			if (attackCounter >= 0.115f)
				attackState = 1;
		}
		
		if (attackState == 1)
		{
			slashSpeed = Mathf.MoveTowards(slashSpeed, 0.1f, Time.deltaTime * 30);
			if (slashSpeed <= 0.11f)
			{
				attackState = 2;
				attackCounter = 0;
			}			
		}
		if (attackState == 2)
		{
			// Ends the attack after 0.1 s of recovery, with a 4-frame cooldown before the next
			// auto-attack.
			if (attackCounter >= 0.1f)
			{
				rotSpeed = 10;
				attacking = 0;
				actionCD = 4;
				speedMult = 1;
			}
			// Chaining needs attacking still set, so it runs between 0.02 s and 0.1 s of recovery
			// while moving. Variant 1 chains to 2 and 2 back to 1, and setAttack resets the phase.
			if (attackCounter >= 0.02f && moving)
			{
			if (attacking == 1)
				attackCheck(1);
			else
			if (attacking == 2)
				attackCheck(0);
			}
		}
		
		speedMult = Mathf.MoveTowards(speedMult, 0.1f, Time.deltaTime * 0.75f);
		
		// Until the hit lands, the stand-off point is recomputed every frame so a moving target is
		// tracked. At 0.13 s the slash hits exactly once.
		if (slashHit == false)
		{ 
		updateAttackDir();
			if (slashHitCounter >= 0.13f)
			{
				slashHit = true;
				
				getHitList();
				bool any = false;
				for (int i = 0; i < hitList.Length; i++)
				if (hitList[i].GetComponent<SCR_enemy>().targetable)
				{
					GameObject spark = (GameObject)Instantiate ( hitSparkObj, new Vector3 (transform.position.x, 0, transform.position.z), new Quaternion (0, 0, 0, 0) );
					spark.transform.LookAt(new Vector3(hitList[i].transform.position.x, 0, hitList[i].transform.position.z));
					
					spark.transform.position += spark.transform.forward * 1.15f + Vector3.up * 0.7f;
					
					hitList[i].GetComponent<SCR_enemy>().hit(slashDamage, 6.0f, new Vector3(transform.position.x, 0, transform.position.z), attacking - 1 , gameObject, i);
					// Each enemy hit adds its energy, scaled in addEnergy.
					addEnergy(hitList[i].GetComponent<SCR_enemy>().energy);
					any = true;
				}
				
				if (any)
				{
				katana.GetComponent<SCR_katana>().glow(2);
			
				SND_slashHit.GetComponent<SCR_sound>().playRandom();
				}
				
				attackTarget = null;
			}
		}
		GetComponent<SCR_ninjaAnim>().setAnimSpeed(attacking + 3, slashSpeed);
	}
	
	/// <summary>
	/// actionCounter is reset only here, so the thresholds in updateAction are cumulative times
	/// since the sequence began.
	/// </summary>
	void setAction(int com)
	{
		action = com;
		actionCounter = 0;
	}
	
	void updateAction()
	{
		actionCounter += Time.deltaTime;
		
		// Torrent gun: shimmer at 0.05 s, gun spawned under the hand at 0.3 s, control back at 0.6
		// s.
		if (action == 1 && actionCounter >= 0.05f)
		{
			startShimmer(0.275f);
			action++;
		}
		
		if (action == 2 && actionCounter >= 0.3f)
		{
			Vector3 defencePos = new Vector3(hand.transform.position.x, 0, hand.transform.position.z);
			GameObject newDefence = (GameObject)Instantiate ( defenceObj[1], defencePos, transform.rotation );
			newDefence.GetComponent<SCR_torrentGun>().startUp(defenceLevel[1]);
			hand.GetComponent<SCR_sound>().playSound(0);
			action++;
		}
		if (action == 3 && actionCounter >= 0.6f)
		{
			actionCD = 3;
			setAction(0);
		}
			
		// Soldier: spawned 0.45 ahead at 0.33 s with 280+120 per level HP (level 2 gives 520),
		// free at 0.6 s.
		if (action == 5 && actionCounter >= 0.13f)
		{
			startShimmer(0.35f);
			action++;
		}
		if (action == 6 && actionCounter >= 0.33f)
		{
			Vector3 defencePos = transform.position + transform.forward * 0.45f;
			GameObject newDefence = (GameObject)Instantiate ( defenceObj[0], defencePos, transform.rotation );
			newDefence.GetComponent<SCR_soldier>().startUp(edge);
			newDefence.GetComponent<SCR_enemyTarget>().setMaxHP(280 + defenceLevel[0] * 120);
			hand.GetComponent<SCR_sound>().playSound(0);
			action++;
		}
		if (action == 7 && actionCounter >= 0.6f)
		{
			actionCD = 3;
			setAction(0);
		}
		
		// Wind blast: shimmer, slash trail at 0.4 s, animation event at 0.45 s, blast 0.7 ahead
		// with camera shake at 0.7 s, free at 1.85 s.
		if (action == 10 && actionCounter >= 0.15f)
		{
			startShimmer(0.7f);
			action++;
		}
		if (action == 11 && actionCounter >= 0.4f)
		{
			createSlashTrail(0.5f);
			action++;
		}
		if (action == 12 && actionCounter >= 0.45f)
		{
			//set main slash speed from animation event
			katana.GetComponent<SCR_sound>().playSound(0);
			
			GetComponent<SCR_ninjaAnim>().@event(0);
			action++;
		}
		if (action == 13 && actionCounter >= 0.7f)
		{
			Vector3 defencePos = transform.position + transform.forward * 0.7f;
			GameObject newDefence = (GameObject)Instantiate ( defenceObj[2], defencePos, transform.rotation );
			newDefence.GetComponent<SCR_windBlast>().startUp(defenceLevel[2], gameObject);
			GameObject.FindWithTag("MainCamera").GetComponent<SCR_shaker>().shake(1.2f);
			action++;
		}
		if (action == 14 && actionCounter >= 1.85f)
		{
			actionCD = 3;
			setAction(0);
		}
	}
	
	public void placeDefence(int com)
	{ //uses player energy to place defence and set player to pre-placement cast animation
		// Needs no cooldown, action or attack, at least one orb, and a living character. Only
		// types 0 and 1 are checked for overlap; the wind blast is not.
		if (actionCD == 0 && action == 0 && attacking == 0 && orbTotal > 0 && alive)
		{
			bool defenceCheckFin = true;
			if (com == 0 || com == 1)
				defenceCheckFin = defenceCheck(com);
			
			if (defenceCheckFin)
			{
			speedTarget = Vector3.zero;
			defencesPlaced++;
			if (com == 1)
			{
				setAction(1);
				GetComponent<SCR_ninjaAnim>().playAnim(6);
			}
			if (com == 2)
			{
				setAction(10);
				katana.GetComponent<SCR_katana>().glow(11);
				hand.GetComponent<SCR_sound>().playSound(1);
				GetComponent<SCR_ninjaAnim>().playAnim(8);
			}
			if (com == 0)
			{
				setAction(5);
				GetComponent<SCR_ninjaAnim>().playAnim(7);
			}
			
			if (isTutorial)
				GameObject.FindWithTag("GameController").GetComponent<SCR_tutorial>().defencePlaced(com);

			// Each placement costs one orb and 100 energy, keeping orbTotal in step with
			// energy/100.
			powerOrbHolder.GetComponent<SCR_powerOrbHolder>().addOrb(-1);
			orbTotal--;
			energy -= 100;
			}
		}
	}
	
	public int getDefencesPlaced()
	{
		return defencesPlaced;
	}
	
	bool defenceCheck(int com)
	{
		bool fin = true;
		GameObject[] defences = GameObject.FindGameObjectsWithTag("Defence");
		if (defences.Length > 0)
		{
			foreach (GameObject defence in defences)
			if (defence.GetComponent<SCR_defence>().alive)
			{
				// Placement is tested at the soldier's spawn point 0.45 ahead; it fails if any
				// living defence is closer than the sum of the two radii.
				Vector3 defencePos = transform.position + transform.forward * 0.45f;
				float m_distance = Vector3.Distance(defencePos, new Vector3(defence.transform.position.x, 0, defence.transform.position.z));
				if (m_distance < (defence.GetComponent<SCR_defence>().radius + defenceObj[com].GetComponent<SCR_defence>().radius))
					fin = false;
			}
		}
		return fin;
	}
	
	public void addEnergy(int amount)
	{
		int orbAdd = 0;
		// Gain is scaled by energyMult and truncated. Example: energy 80, orbTotal 0, gain 150 at
		// 1.14 gives 251, so two orbs are added and orbTotal becomes 2.
		float energyGain = amount;
		energyGain *= energyMult;
		energy = (int)(energy + energyGain);
		
		 
		if (energy > energyLimit)
			energy = energyLimit;
		
		if (orbTotal < 1 && energy >= 100)
			orbAdd++;
		if (orbTotal < 2 && energy >= 200)
			orbAdd++;
		if (orbTotal < 3 && energy >= 300)
			orbAdd++;
		
		if (orbAdd > 0)
		{
			for (int i = 0; i < orbAdd; i++)
			powerOrbHolder.GetComponent<SCR_powerOrbHolder>().addOrb(1);
			
			orbTotal += orbAdd;
			mesh.GetComponent<SCR_flasher>().flash(0, 2);
		}
	}
	
	public void @event (int com)
	{ //receives event calls
		// 0 ends the current action; 1 brings the character to life and, outside the tutorial,
		// grants one orb's worth of energy; 2 turns toward the centre, or away from it within 3.9
		// units, and holds in action 20; 3 starts the shadow's search.
		if (com == 0)
		{
			setAction(0);
			GetComponent<SCR_ninjaAnim>().@event(2);
		}
		
		if (com == 1)
		{
			alive = true;
			 
			if (GameObject.FindWithTag("Main").GetComponent<SCR_main>().level > 0)
				addEnergy(100);
		}
		
		if (com == 2)
		{
			// The Vector2 arguments convert to Vector3 with z 0, so this is the distance from the
			// centre in the x-z plane.
			float distFromCentre = Vector3.Distance(new Vector2 (0, 0), new Vector2(pos.x, pos.z));
			
		transform.LookAt(Vector3.zero);
		if (distFromCentre < 3.9f)
		transform.Rotate(Vector3.up * 180);
		
		rotTarget = transform.rotation;
			 
		setAction(20);
		
		GetComponent<SCR_ninjaAnim>().@event(3);
		}
		 
		if (com == 3)
			shade.GetComponent<SCR_shadow>().setSearch(true);
	}
	
	public void setAlive(bool com)
	{
		alive = com;
	}
	
	public void createSlashTrail(float lifeSpan)
	{
		GameObject slash = (GameObject)Instantiate ( trailObj, Vector3.zero, new Quaternion (0, 0, 0, 0) );
	slash.GetComponent<SCR_attackTrail>().startUp(katana.transform, new Vector3(0, -0.47f, 0), lifeSpan, "blue", 0.72f);
	}
	 
	/// <summary>
	/// Turns the hand particles on; Update turns them off once com seconds have passed.
	/// </summary>
	void startShimmer(float com) {
		shimmer.GetComponent<ParticleEmitter>().emit = true;
		shimmerCD = com;
	}
}
