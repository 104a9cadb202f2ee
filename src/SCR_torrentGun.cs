/*
 * A defence turret builds itself in, aims at and fires a beam at nearby enemies, then sinks into
 * the ground once its lifetime runs out. startUp must run before Update, because it finds the
 * child transforms, the level controller and the shadow that Update relies on. Behaviour is set by
 * the integer action code. setAction changes that code and resets actionCounter, which every stage
 * reads as its own elapsed time. The stages run 10 (form scrolls in) to 11 (form fades, mesh
 * tints) to 0 (find a target and aim), then 1 (beam) to 2 (cooldown) and back to 0, and finally 20
 * (sink and destroy).
 */
using UnityEngine;

[System.Serializable]
 public class SCR_torrentGun : MonoBehaviour {

   public GameObject torrentBeamObj;

   private GameObject lControl;
   private Transform mesh;
   private Transform[] effect = new Transform[2];
   private Transform form;
   private Transform turret;
   private GameObject shade;
   private GameObject target;

   private bool alive;
   /// <summary>
   /// Starting at 10 begins the build-in sequence on the first Update, and lifeCounter does not
   /// advance until action drops below 10.
   /// </summary>
   private int action = 10;
   private float actionCounter;
   private float actionLimit;

   private Vector2 formTexOffset;
   private Vector2 formTexScale;
   private float formChangeSpeed;
   private float formAlpha = 1;
   private float colour = 1;
   private float colourTarget = 0.588f;

   private Quaternion rot;
   private Quaternion rotTarget;
   private GameObject torrentBeam;
   private Vector2 beamOffset;
   /// <summary>
   /// range[0] is the radius for picking up a target, extended by the enemy's hitRadius; range[1]
   /// is the wider radius at which a held target is dropped.
   /// </summary>
   private float[] range = new float[2];
   private float fireFrequency = 1.85f;
   private float fireTime = 1.5f;
   /// <summary>
   /// Fire time left over from an interrupted beam, taken off the next firing delay. For example, a
   /// beam cut at actionCounter 0.5 stores 1.0, so the next shot waits 0.85 + actionLimit instead
   /// of 1.85 + actionLimit.
   /// </summary>
   private float fireTimeRemain;
   private int attackPower;
   private float smokeCD;
   private Vector3 pos;
   private float lifeCounter;
   private float lifeSpan = 19;

  public void startUp(int lvl){
    // For example, lvl 3 gives 25 + 18 = 43.
    attackPower = 25 + (lvl*6);

    lControl = GameObject.FindWithTag("GameController");
    mesh = transform.Find("MESH_torrentGun");
    form = transform.Find("form");
    turret = transform.Find("BONE_turret");

    formTexScale = new Vector2(4,0.3f);
    formTexOffset = new Vector2(0,0.7f);

    // The texture is read here, before the setup component is destroyed further down.
    mesh.renderer.material.mainTexture = GetComponent<SCR_defenceSetup>().defenceTex;
    mesh.renderer.enabled = false;

    effect = new Transform[]{
          transform.Find("BONE_turret/spark"),
          transform.Find("BONE_turret/smoke"),
        };

    shade = (GameObject)Instantiate(GameObject.FindWithTag("Main").GetComponent<SCR_main>().shadowObj,
                                      transform.position, new Quaternion(0,0,0,0));
    shade.GetComponent<SCR_shadow>().startUp(7.1f);
    shade.GetComponent<SCR_shadow>().updatePos(new Vector2(transform.position.x, transform.position.z));
    shade.GetComponent<SCR_shadow>().fadeIn();

    rotTarget = transform.rotation;
    rot = rotTarget;

    range = new float[]{3.6f,4.75f};

    Destroy(GetComponent<SCR_defenceSetup>());

   float s = .7f;
    transform.localScale = new Vector3(s,s,s);

    pos = transform.position;

    displayForm();
  }

  public void Update () {
    updateAction();

    // Rotate Turrent //
    if (target){
      // The turret height cancels out, so the aim vector's vertical part equals the target's own
      // y.
      Vector3 origin = new Vector3(target.transform.position.x, target.transform.position.y + turret.transform.position.y, target.transform.position.z)
                     - new Vector3(transform.position.x, turret.transform.position.y, transform.position.z);
      rotTarget = Quaternion.LookRotation(origin);

      float dist = Vector2.Distance(new Vector2(target.transform.position.x, target.transform.position.z),
                                    new Vector2(transform.position.x, transform.position.z));
      // A target that leaves range[1] on the ground plane, or stops being targetable, gives back
      // its claim through targetTotal. If the beam was firing, the unspent fire time is kept for
      // the next shot.
      if (dist > range[1] || !target.GetComponent<SCR_enemy>().targetable){
        target.GetComponent<SCR_enemy>().targetTotal--;

        target = null;
        if (action == 1){
          fireTimeRemain = fireTime - actionCounter;
          finishBeam();
          setAction(2);
        }
      }
    }

    if (smokeCD > 0){
      smokeCD-= Time.deltaTime;
      if (smokeCD <= 0){
        smokeCD = 0;
        effect[1].GetComponent<ParticleEmitter>().emit=false;
      }
    }

    // The turret swings toward rotTarget at a rate of deltaTime*9. The two fixed rotations
    // afterwards line up the model so that its up axis is the barrel, which the aim check in
    // updateAction measures.
    rot = Quaternion.Slerp(rot, rotTarget, (Time.deltaTime*9));
    turret.transform.rotation = rot;
    turret.transform.Rotate(Vector3.up*90);
    turret.transform.Rotate(Vector3.forward*-90);

    // Lifetime counts only after build-in finishes and while the level timer runs; teardown sets
    // lifeCounter to -100 so this cannot fire twice.
    if (action < 10 && lControl.GetComponent<SCR_level>().timerOn) lifeCounter += Time.deltaTime;

    // While the torrentBeam reference is live, the beam follows the smoke point and expiry is put
    // off.
    if (torrentBeam) updateBeam();
    else if (lifeCounter >= lifeSpan) setAction(20);

  }

  private void updateAction(){
    actionCounter += Time.deltaTime;

    if (action == 10){
      // The speed rises by 20 per second toward 2.5, so from 0 it reaches the cap after 0.125 s.
      formChangeSpeed = Mathf.MoveTowards(formChangeSpeed, 2.5f, Time.deltaTime*20);
      formTexScale.y = Mathf.Lerp(formTexScale.y, 0.2f, (Time.deltaTime*formChangeSpeed));
      formTexOffset.y = Mathf.Lerp(formTexOffset.y, 0, (Time.deltaTime*formChangeSpeed));
      formTexOffset.x +=  Time.deltaTime*2.25f;
      // Keeps the scrolling x offset within 0 to 1.
      if (formTexOffset.x >= 1) formTexOffset.x -= 1;
      displayForm();

      if (actionCounter >= 0.7f) {
        mesh.renderer.enabled = true;
        displayMesh();
        setAction(11);
      }
    }
    if (action == 11){
      formAlpha = Mathf.MoveTowards(formAlpha, 0, Time.deltaTime*3.5f);
      colour = Mathf.MoveTowards(colour, colourTarget, Time.deltaTime*1);
      // colour moves from 1 to 0.588 at 1 per second, which takes about 0.41 s. Setting
      // actionCounter to 100 after setAction lets the first shot pass its delay check at once.
      if (colour == colourTarget) {
        form.renderer.enabled = false;
        setAction(0);
        actionCounter = 100;
      }

      displayForm();
      displayMesh();
    }


    if (action == 0){
      if (target){
        // Firing also needs the barrel within 10 degrees of a line from the target to the turret
        // on the ground plane. That line comes from a temporary object, destroyed straight after
        // its forward is read.
        if (actionCounter >= fireFrequency + actionLimit - fireTimeRemain) {
          GameObject direction = new GameObject("dir_turret");
          direction.transform.position = new Vector3(target.transform.position.x, 0, target.transform.position.z);
          direction.transform.LookAt(transform.position);

          float angle = Vector3.Angle(turret.transform.up, direction.transform.forward);
          Destroy(direction);

          if (angle < 10) setAction(1);
        }
      }
      else {
        findTarget();
        // A random 0 to 0.4 s delay is added to this target's firing threshold.
        if (target) actionLimit = Random.Range(0, 0.4f);

      }
    }

    if (action == 1){
      GetComponent<SCR_sound>().updateDist(effect[1].transform.position.x);
      // After a full 1.5 s burst, the target and its claim are released and no leftover time is
      // carried.
      if (actionCounter >= fireTime){
        if (target) target.GetComponent<SCR_enemy>().targetTotal--;
        fireTimeRemain = 0;
        target = null;
        finishBeam();
        setAction(2);
      }
    }
    if (action == 2){
      // One second of cooldown, then the turret looks for a target again.
      if (actionCounter >= 1) setAction(0);

    }

    if (action == 20){
      // pos holds the position before shaking and drops 0.55 units per second. Shake offsets are
      // added to x and z on top of pos, so they do not pile up from frame to frame.
      pos.y -= Time.deltaTime*0.55f;
      GetComponent<SCR_shaker>().shake(.4f);
      transform.position = pos;
      float newX = transform.position.x + GetComponent<SCR_shaker>().shakeOffset.x;
      Vector3 newPos = transform.position;
      newPos.x = newX;
      transform.position = newPos;

      float newZ = transform.position.z + GetComponent<SCR_shaker>().shakeOffset.z;
      Vector3 newPos2 = transform.position;
      newPos2.z = newZ;
      transform.position = newPos2;

      colour = Mathf.MoveTowards(colour, colourTarget, Time.deltaTime*0.5f);

      displayMesh();
      // The object is handed to SCR_main for removal once the unshaken y reaches -1.
      if (pos.y <= -1){
        GameObject.FindWithTag("Main").GetComponent<SCR_main>().destroyObj(gameObject);
        GetComponent<SCR_shaker>().kill();
      }
    }
  }

  private void setAction(int com){
    action = com;
    actionCounter = 0;
    if (action == 1){
      torrentBeam = (GameObject)Instantiate(torrentBeamObj, Vector3.zero, new Quaternion(0,0,0,0));
      torrentBeam.GetComponent<SCR_torrentBeam>().startUp(attackPower, 0.7f, 0);
      torrentBeam.GetComponent<SCR_torrentBeam>().startAttack(gameObject, target);

      effect[0].GetComponent<ParticleEmitter>().emit = true;

      // Starting a new beam stops any smoke left from the previous shot.
      if (smokeCD > 0){
        smokeCD = 0;
        effect[1].GetComponent<ParticleEmitter>().emit=false;
      }
      GetComponent<SCR_sound>().playDist(0, effect[1].transform.position.x);
      turret.GetComponent<SCR_sound>().playDist(0, effect[1].transform.position.x);
      updateBeam();
    }
    if (action == 20){
      Instantiate(lControl.GetComponent<SCR_enemySpawner>().explodeObj[3], transform.position, new Quaternion(0,0,0,0));
      // Lowering colourTarget makes action 20 darken the mesh toward 0.15 at 0.5 per second.
      colourTarget = 0.15f;
      shade.GetComponent<SCR_shadow>().fadeOut();
      lifeCounter = -100;

      smokeCD = 0;
      effect[1].GetComponent<ParticleEmitter>().emit=false;

      // Releases the claim so that other turrets stop counting this one against the enemy.
      if (target) target.GetComponent<SCR_enemy>().targetTotal--;
      target = null;

      GetComponent<SCR_defence>().alive = false;
    }
  }

  /// <summary>
  /// Picks the targetable enemy within range[0] plus its hitRadius that has the lowest score:
  /// squared ground distance plus 10 for each turret already on it. For example, an enemy at
  /// distance 2 with one claim scores 14, so an unclaimed enemy at distance 3, scoring 9, wins.
  /// </summary>
  private void findTarget(){
    GameObject[] targetGroup = GameObject.FindGameObjectsWithTag("Enemy");
    if (targetGroup.Length > 0){
      float finalDist = Mathf.Infinity;
      foreach(GameObject enemy in targetGroup){
        if (enemy.GetComponent<SCR_enemy>().targetable){
          float dist = Vector2.Distance(new Vector2(enemy.transform.position.x, enemy.transform.position.z),
                                        new Vector2(transform.position.x, transform.position.z));
          if (dist <= range[0]+enemy.GetComponent<SCR_enemy>().hitRadius){

            Vector3 diff = new Vector3(enemy.transform.position.x , 0, enemy.transform.position.z) - new Vector3(transform.position.x, 0, transform.position.z);
            float sqr = diff.sqrMagnitude;

            sqr += enemy.GetComponent<SCR_enemy>().targetTotal*10;
            if (sqr < finalDist){
              target = enemy;
              finalDist = sqr;
            }
          }
        }
      }
    }
    if (target) target.GetComponent<SCR_enemy>().targetTotal++;
  }

  private void updateBeam() {
    torrentBeam.GetComponent<SCR_torrentBeam>().updateBeam(effect[1].transform.position);
  }
  /// <summary>
  /// Stops the spark and starts smoke, which Update switches off after 1.75 s, and fades the sound.
  /// </summary>
  private void finishBeam(){
    torrentBeam.GetComponent<SCR_torrentBeam>().kill();

    effect[0].GetComponent<ParticleEmitter>().emit = false;

    effect[1].GetComponent<ParticleEmitter>().emit=true;
    GetComponent<SCR_sound>().fadeOut(8.5f);
    smokeCD = 1.75f;
  }

  private void displayForm(){
    form.renderer.material.SetTextureScale("_MainTex", formTexScale);
    form.renderer.material.SetTextureOffset("_MainTex", formTexOffset);
    // The tint alpha is half of formAlpha, so the form goes from 0.5 down to invisible.
    form.renderer.material.SetColor("_TintColor", new Color(.5f,.5f,.5f,formAlpha*.5f));
  }
  private void displayMesh(){
    mesh.renderer.material.SetColor("_Color", new Color(colour,colour,colour,1));
  }

}
