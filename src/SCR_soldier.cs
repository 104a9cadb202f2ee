/*
 * Drives one defending soldier through a numbered state held in action: a spawn sequence (20–23)
 * where it fades in, drops and lands, a combat loop (0–3) of idling, scanning, aiming and firing a
 * three-shot laser burst, a pain state (10), a death sequence (15–18) that sinks and removes it,
 * and scripted cutscene states from 60 up. Update runs updateAction, then updateCutScene for
 * states of 60 and above, then turns the body toward rotTarget. setAction enters a state with its
 * animation and timer, while actionNext only steps to the next number and zeroes actionCounter, so
 * each sequence's numbers must stay consecutive.
 */
using UnityEngine;

[System.Serializable]
public class SCR_soldier : MonoBehaviour
{
	public GameObject laserObj;
	
	private GameObject lControl;
	
	private Transform mesh;
	private Transform muzzleFlare;
	private Transform central;
	
	private GameObject shade;
	private GameObject target;
	
	private Vector2 edge;
	private Vector3 pos;
	
	/// <summary>
	/// Starting at 20 makes the first frames run the spawn sequence, which relies on the fallSpeed,
	/// range and edge values that startUp assigns.
	/// </summary>
	private int action = 20;
	/// <summary>
	/// Seconds spent in the current state; actionLimit is the randomised length of the idle and aim
	/// states.
	/// </summary>
	private float actionCounter;
	private float actionLimit;
	
	private Quaternion rotTarget;
	
	private bool injured;
	
	/// <summary>
	/// range[0] plus an enemy's hitRadius is the distance at which a target is picked up, and
	/// range[1] is the centre distance at which a held target is dropped.
	/// </summary>
	private float[] range = new float[2];
	
	private int shotTotal = 4;
	private float shotCD;
	private int shotSndSlot;
	
	/// <summary>
	/// animArray and cfSpeedArray are parallel; a pace of 0 means play from the start with no
	/// crossfade.
	/// </summary>
	private int anim = -1;
	private string[] animArray;
	private float[] cfSpeedArray;
	
	/// <summary>
	/// Spawn fade-in level, written into the tint alpha at half strength.
	/// </summary>
	private float alpha;
	
	/// <summary>
	/// fallSpeed[0] is the current vertical speed and fallSpeed[1] the downward acceleration per
	/// second.
	/// </summary>
	private float[] fallSpeed = new float[2];
	
	/// <summary>
	/// Grey level written to _Color: moves toward 0.5 while dropping in and toward 0 while sinking
	/// after death.
	/// </summary>
	private float colour = 1;
	
	public void Awake (){
		lControl = GameObject.FindWithTag("GameController");
		
		mesh = transform.Find("MESH_body");
		muzzleFlare = transform.Find("BONE_pelvis/BONE_spine_0/BONE_armUpper_R/BONE_armLower_R/BONE_hand_R/muzzleFlare");
		central = transform.Find("BONE_pelvis");
		
		string anName = "soldier_";
		animArray = new string[] {anName + "idle_0",anName + "aim_0",anName + "fire_0",anName + "hurt_0",anName + "idle_1",anName + "aim_1",anName + "fire_1",anName + "hurt_1",anName + "death",anName + "deathLoop",anName + "fall",anName + "land",anName + "csIdle",anName + "csChat",anName + "csChatLoop",anName + "csLook",anName + "csReady",anName + "csWalk"};
		cfSpeedArray = new float[] {0.175f,0.25f,0.12f,0.05f,0.175f,0.25f,0.12f,0.05f,0.075f,0.15f,0,0,0.2f,0.2f,0.25f,0.32f,0.2f,0.25f};
		// Land, both hurt clips and the cutscene walk play faster than authored.
		animation[animArray[11]].speed = 1.4f;
		animation[animArray[3]].speed = 1.4f;
		animation[animArray[7]].speed = 1.4f;
		animation[animArray[17]].speed = 1.85f;
		
		// Starting rotTarget at the current facing keeps the Slerp in Update still until something
		// sets a new direction.
		rotTarget = transform.rotation;
	}
	
	public void startUp(Vector2 e){
		edge = e;
		
		fallSpeed = new float[] {0,30};
		range = new float[] {6,7.5f};
		
		// 1.7 is the height the spawn drop starts from.
		transform.position = new Vector3(transform.position.x,1.7f,transform.position.z);
		// With alpha still 0 the tint is fully transparent, so the soldier is hidden until the
		// fade-in.
		updateDisplay(0);
		
		Instantiate(GetComponent<SCR_defenceSetup>().spawnEffectObj,new Vector3(transform.position.x,3.15f,transform.position.z),new Quaternion(0,0,0,0));
		GetComponent<SCR_sound>().playDist(0,transform.position.x);
		
		playAnim(10);
	}
	
	public void Update (){
		updateAction();
		
		if(action >= 60)updateCutScene();
		
		if(target){
			Vector3 targetDir = new Vector3(target.transform.position.x,0,target.transform.position.z) - new Vector3(transform.position.x,0,transform.position.z);
			rotTarget = Quaternion.LookRotation(targetDir);
			
			float dist = Vector2.Distance(new Vector2(target.transform.position.x, target.transform.position.z),new Vector2(transform.position.x, transform.position.z));
			
			// Pick-up and drop distances differ: with hitRadius 0.5 an enemy is acquired within
			// 6.5 but kept until it is beyond 7.5.
			if(dist > range[1] || target.GetComponent<SCR_enemy>().targetable == false){
				target = null;
				if(action == 1)setAction(0);
			}
		}
		// Turns a fraction of Time.deltaTime × 5 toward rotTarget each frame, so facing eases
		// rather than snaps.
		transform.rotation = Quaternion.Slerp(transform.rotation,rotTarget,Time.deltaTime * 5);
		if(shade) shade.GetComponent<SCR_shadow>().updatePos(new Vector2(central.transform.position.x,central.transform.position.z));
	}
	
	private void setAction(int com){
		action = com;
		actionCounter = 0;
		if(action == 0){
			playAnim(0);
			// Idle lasts 1.65–2.0 s before the next scan for targets.
			actionLimit = Random.Range(1.65f,2.0f);
		}else if(action == 1){
			playAnim(1);
			actionLimit = Random.Range(0.9f,1.1f);
		}else if(action == 10){
			//pain
			target = null;
			playAnim(3);
		}else if(action == 15){
			//death
			target = null;
			GetComponent<SCR_defence>().alive = false;
			rotTarget = transform.rotation;
			playAnim(8);
		}
	}
	
	private void actionNext(){
		action++;
		actionCounter = 0;
	}
	
	private void updateAction(){
		actionCounter += Time.deltaTime;
		
		if(action == 0 && actionCounter >= actionLimit){
			findTarget();
			if(target == null){
				// No target found, so idle restarts with a fresh random length.
				setAction(0);
			}else{
				setAction(1);
			}
		}
		if(action == 1 && actionCounter >= actionLimit){
			//begin firing
			shotTotal = 3;
			shotCD = 0;
			playAnim(2);
			float tp = Random.Range(0.0f,100.0f);
			if(tp < 50){
				shotSndSlot = 0;
			}else{
				shotSndSlot = 1;
			}
			actionNext();
		}
		if(action == 2){
			//firing
			shotCD -= Time.deltaTime;
			if(shotCD <= 0){
				shotCD = 0.1f;
				shotTotal--;
				
				GameObject laser = (GameObject)Instantiate(laserObj,muzzleFlare.transform.position,muzzleFlare.transform.rotation);
				laser.GetComponent<SCR_laser>().startUp(0,gameObject,edge,3);
				
				muzzleFlare.GetComponent<SCR_soundStack>().playDist(shotSndSlot,muzzleFlare.transform.position.x);
				
				if(shotTotal == 0){
					//finish firing
					playAnim(1);
					actionNext();
				}
			}
		}
		if(action == 3){
			//looking at target
			if(!injured && actionCounter >= 0.25f || injured && actionCounter >= 0.6f){
				target = null;
				setAction(0);
			}
		}
		if(action == 10 && actionCounter >= 0.4f){
			//recover
			mesh.renderer.material.mainTexture = lControl.GetComponent<SCR_level>().soldierTex[0];
			setAction(0);
			// Resumes most of the way through idle, so the next scan comes soon: with a limit of
			// 1.8 the counter becomes 1.575 and scanning follows 0.225 s later.
			actionCounter = actionLimit * 0.875f;
		}
		if(action == 15 && actionCounter >= 0.35f){
			//death start
			lControl.GetComponent<SCR_enemySpawner>().createImpact(1,1,new Vector3(central.transform.position.x,transform.position.y,central.transform.position.z));
			// Steps without zeroing actionCounter, so state 16's 0.6 s threshold still counts from
			// entering state 15.
			action++;
		}
		if(action == 16 && actionCounter >= 0.6f){
			//going down
			playAnim(9);
			actionNext();
		}
		if(action == 17 && actionCounter >= 1.25f){
			//get edge
			pos = transform.position;
			shade.GetComponent<SCR_shadow>().fadeOut();
			actionNext();
		}
		if(action == 18){
			//fall
			pos.y -= Time.deltaTime * 0.35f;
			GetComponent<SCR_shaker>().shake(0.3f);
			transform.position = pos;
			float posX = transform.position.x + GetComponent<SCR_shaker>().shakeOffset.x;
			transform.position = new Vector3(posX,transform.position.y,transform.position.z);
			float posZ = transform.position.z + GetComponent<SCR_shaker>().shakeOffset.z;
			transform.position = new Vector3(transform.position.x,transform.position.y,posZ);
			
			// From the 0.5 grey set on landing, the body reaches black after one second.
			colour = Mathf.MoveTowards(colour,0,Time.deltaTime * 0.5f);
			updateDisplay(1);
			
			if(pos.y <= -0.6f){
				GameObject.FindWithTag("Main").GetComponent<SCR_main>().destroyObj(gameObject);
				GetComponent<SCR_shaker>().kill();
			}
			
		}
		// During the spawn states the sound's volume and pan follow the soldier's x position.
		if(action >=20 && action < 60){
			GetComponent<SCR_sound>().updateDist(transform.position.x);
			if(action == 20 && actionCounter >= 1){
				shade = (GameObject)Instantiate(GameObject.FindWithTag("Main").GetComponent<SCR_main>().shadowObj,new Vector3(0,0,0),new Quaternion(0,0,0,0));
				shade.GetComponent<SCR_shadow>().startUp(5.65f);
				shade.GetComponent<SCR_shadow>().fadeIn();
				shade.GetComponent<SCR_shadow>().updatePos(new Vector2(central.transform.position.x,central.transform.position.z));
				// A slow drift of 0.2 per second downward while the fade-in runs.
				fallSpeed[0] = -0.2f;
				actionNext();
			}
			// alpha rises by 1 per second, so the fade-in takes one second; on completion the
			// opaque defence material replaces the fading one and SCR_defenceSetup is removed.
			if(action == 21 && alpha < 1){
				alpha += Time.deltaTime * 1.0f;
				if(alpha >= 1){
					alpha = 1;
					mesh.renderer.material = GetComponent<SCR_defenceSetup>().defenceMat;
					mesh.renderer.material.mainTexture = GetComponent<SCR_defenceSetup>().defenceTex;
					mesh.GetComponent<SCR_flasher>().flash(1,3);
					Destroy(GetComponent<SCR_defenceSetup>());
					updateDisplay(1);
					actionNext();
				}else{
					updateDisplay(0);
				}
			}
			
			// States 21 and 22 both move by fallSpeed[0]; in 22 it grows by 30 per second each
			// second, so after the drift from 1.7 to about 1.5 the drop to the ground takes
			// roughly 0.3 s.
			if(action == 21 || action == 22){
				transform.position = new Vector3(transform.position.x,transform.position.y + fallSpeed[0] * Time.deltaTime,transform.position.z);
			}if(action == 22){
				colour = Mathf.MoveTowards(colour,0.5f,Time.deltaTime * 2);
				
				fallSpeed[0] -= fallSpeed[1] * Time.deltaTime;
				if(transform.position.y <= 0){
					//land after falling
					lControl.GetComponent<SCR_enemySpawner>().createImpact(0,1,new Vector3(central.transform.position.x,transform.position.y,central.transform.position.z));
					
					// Clamps to ground level, since the last fall step usually overshoots below
					// zero.
					transform.position = new Vector3(transform.position.x,0,transform.position.z);
					colour = 0.5f;
					
					playAnim(11);
					
					actionNext();
				}
				updateDisplay(1);
			
			}
			if(action == 23 && actionCounter >= 0.45f){
				//recover from landing
				GetComponent<SCR_enemyTarget>().targetable = true;
				setAction(0);
				// 100 is beyond any idle length, so the first scan happens on the next frame.
				actionCounter = 100;
			}
		}
	}
	
	private void findTarget(){
		GameObject[] objs = GameObject.FindGameObjectsWithTag("Enemy");
		
		if( objs.Length > 0){
			float dist;
			float record = Mathf.Infinity;
			Vector3 tempV3;
			float sqrLen;
			
			dist = 0;
			
			for (int i = 0; i < objs.Length; i++){
				if(objs[i].GetComponent<SCR_enemy>().targetable == true){
					dist = Vector2.Distance(new Vector2(objs[i].transform.position.x, objs[i].transform.position.z),new Vector2(transform.position.x, transform.position.z));
					// Only targetable enemies within range[0] plus their hitRadius qualify; the
					// closest is chosen by squared flat distance, which orders them the same as
					// true distance. target is not cleared here, so with no candidate it keeps its
					// previous value.
					if(dist <= range[0] + objs[i].GetComponent<SCR_enemy>().hitRadius){
						tempV3 = new Vector3(objs[i].transform.position.x,0,objs[i].transform.position.z) - new Vector3(transform.position.x,0,transform.position.z);
						sqrLen = tempV3.sqrMagnitude;
						if(sqrLen < record){
							target = objs[i];
							record = sqrLen;
						}
					}
				}
			}
			
		}
	}
	
	//animation
	private void playAnim(int newAnim){
		// Indices 0–3 map onto their injured versions 4–7.
		if(newAnim <= 3 && injured){
			newAnim +=4;
		}
		anim = newAnim;
		float pace = cfSpeedArray[anim];
		// Hurt clips are rewound so a new hit restarts them from the beginning.
		if(anim == 3 || anim == 7){
			animation.Rewind(animArray[anim]);
		}
		// Fall and land have pace 0 and start at once from their first frame.
		if(pace == 0){
			animation.Rewind(animArray[anim]);
			animation.Play(animArray[anim]);
		}else{
			animation.CrossFade(animArray[anim],pace);
		}
	}
	
	private void updateDisplay(int com){
		if(com == 0){
			
			// Mode 0 sets the fading material's tint alpha; mode 1 sets the opaque material's grey
			// level.
			mesh.renderer.material.SetColor("_TintColor", new Color(0.5f,0.5f,0.5f,alpha * 0.5f));
		}if(com == 1){
			mesh.renderer.material.SetColor("_Color", new Color(colour,colour,colour,1));
		}
	}
	
	//events
	public void hit(Vector3 hitOrigin){
		//hurt animation
		setAction(10);
		// The pain state clears the target and recovers after 0.4 s; meanwhile the soldier turns
		// toward the hit origin on the ground plane.
		Vector3 targetDir = new Vector3(hitOrigin.x,0,hitOrigin.z) - new Vector3(transform.position.x,0,transform.position.z);
		rotTarget = Quaternion.LookRotation(targetDir);
		
		mesh.renderer.material.mainTexture = lControl.GetComponent<SCR_level>().soldierTex[1];
		mesh.GetComponent<SCR_flasher>().flash(0,2);
	}
	
	public void @event(int com){
		if(com == 0){
			// Takes effect from the next playAnim, which switches to the injured clip set.
			injured = true;
		}if(com == 1){
			lControl.GetComponent<SCR_level>().soldierKilled();
			mesh.renderer.material.mainTexture = lControl.GetComponent<SCR_level>().soldierTex[1];
			mesh.GetComponent<SCR_flasher>().flash(0,4);
			//death animation
			setAction(15);
		}
	}
	
	//cutscene
	public void cutsceneEvent(int com){
		if(com == 0){
			// setAction with 60 only sets the state and zeroes the timer; the animation is played
			// separately.
			setAction(60);
			playAnim(12);
			transform.position = new Vector3(0.8f, 0, -3.62f);
			mesh.renderer.material = GetComponent<SCR_defenceSetup>().defenceMat;
			mesh.renderer.material.mainTexture = GetComponent<SCR_defenceSetup>().defenceTex;
		}else if(com == 1){
			//look
			setAction(70);
		}else if(com == 2){
			//ready
			playAnim(12);
			setAction(75);
			// Setting both the rotation and rotTarget makes the turn instant, with no Slerp
			// afterwards.
			rotTarget = Quaternion.Euler(0,314.10f,0);
			transform.rotation = rotTarget;
		}else if(com == 3){
			//carry
			playAnim(16);
		}
	}
	
	private void updateCutScene(){
		// Three scripted chains run from here: 60–63 walk forward and chat, 70–71 reposition and
		// look, 75–76 chat in place.
		if(action == 60 && actionCounter >= 0.85f){
			lControl.GetComponent<SCR_cutscene>().@event(0);
			playAnim(17);
			actionNext();
		}
		if(action == 61){
			// Walks along its facing at 1 unit per second until z passes -1.34, then snaps to that
			// line.
			transform.position = transform.position + transform.forward * Time.deltaTime * 1;
			if(transform.position.z > -1.34f){
				float posZ = -1.34f;
				transform.position = new Vector3(transform.position.x,transform.position.y,posZ);
				playAnim(12);
				actionNext();
			}
		}
		if(action == 62 && actionCounter >= 0.25f){
			playAnim(13);
			lControl.GetComponent<SCR_cutscene>().@event(1);
			actionNext();
		}
		if(action == 63 && actionCounter >= 0.9f){
			playAnim(14);
			actionNext();
		}
		if(action == 70 && actionCounter >= 0.5f){
			transform.position = new Vector3(2.02f,0,-0.57f);
			rotTarget = Quaternion.Euler(0,337.51f,0);
			transform.rotation = rotTarget;
			actionNext();
		}
		// The state does not advance, so the look crossfade is requested on every frame after 1.6
		// s.
		if(action == 71 && actionCounter > 1.6f){
			playAnim(15);
		}
		if(action == 75 && actionCounter >= 0.2f){
			playAnim(13);
			actionNext();
		}
		if(action == 76 && actionCounter >= 0.9f){
			playAnim(14);
			actionNext();
		}
	}
	
	public void footStep(int com){
		// com picks the clip slot on the body mesh's SCR_sound.
		mesh.GetComponent<SCR_sound>().playSound(com);
	}
}
