using UnityEngine;

public class SCR_level : MonoBehaviour {
	

	//	VARIABLES
	public GameObject pointsObj;
	public GameObject missileObj;
	public Texture[] soldierTex;
	public Texture[] pauseButtonTex;

	//main object
	GameObject main;
	//camera object
	GameObject cam;
	//player object
	GameObject player;
	//ai object
	GameObject ai;
	//dome object
	GameObject dome;
	//flash for fading in, etc.
	GameObject screenFlash;
	//light object
	GameObject levelLight;
	//mainframe object for final mission
	GameObject mainframe;
	//level number
	int level = 0;
	//dimentions of map edge for walls, etc.
	Vector2 edge;
	//current wave number
	int wave=-1;
	//current xp
	int xp=0;
	//total xp gained in level
	int xpGained=0;
	//soldiers killed in level
	int soldiersKilled=0;
	//Airstrikes called in this level
	int airstrikes=0;
	//counter for airstrikes
	float missileChance = 0f;
	//ability mult to missile chance
	float missileChanceMult = 1f;
	//timer is on
	public bool timerOn=false;
	//barrier is on
	public bool barrierOn=true;
	//current state of level
	int state = 0;
	//counter for state change
	float stateCounter = 0f;
	//speed of counter timing
	int counterMult = 0;
	//gui is on
	bool guiOn = false;
	//xp gui text
	GameObject guiXP;
	//pause button
	GameObject pauseButton;
	//game is paused
	public bool paused = false;
	//recorded timescale
	float tScaleRec = 1f;
	//failed mission
	public bool gameover = false;
	
	//	INITIALIZE
	void Awake() {
		main = GameObject.FindWithTag("Main");
		counterMult = main.GetComponent<SCR_main>().counterMult;
		xp = main.GetComponent<SCR_main>().xp;
		cam = GameObject.FindWithTag("MainCamera");
		level = main.GetComponent<SCR_main>().level;
		int tutorialLevel = -1;
		//level setup
		if(tutorialLevel<0) GetComponent<SCR_levelSetup>().startUp(level); //create normal map
		else GameObject.Find("terrainGenerator").GetComponent<SCR_terrainGenerator>().generate(tutorialLevel); //create tutorial map
		// edge is filled in by SCR_levelSetup.startUp above, so it must be read after that call
		// and before the component is destroyed.
		edge = GetComponent<SCR_levelSetup>().edge;
		//create player
		Vector3 pos = new Vector3(.76f, 0f, -2f);
		player = (GameObject)Instantiate(GetComponent<SCR_levelSetup>().playerObj, pos, new Quaternion(0f, 0f, 0f, 0f));
		player.GetComponent<SCR_ninjaControl>().startUp(edge);
		//create computer
		ai = (GameObject)Instantiate(GetComponent<SCR_levelSetup>().aiObj, Vector3.zero, new Quaternion(0f, 0f, 0f, 0f));
		dome = (GameObject)Instantiate(GetComponent<SCR_levelSetup>().domeObj, Vector3.zero, new Quaternion(0f, 0f, 0f, 0f));
		dome.GetComponent<SCR_dome>().startUp(ai);
		// Each level of upgrade[6] adds 300 HP. For example, upgrade level 3 gives 1000 + 900 =
		// 1900.
		dome.GetComponent<SCR_enemyTarget>().setMaxHP(1000+main.GetComponent<SCR_main>().upgrade[6]*300);
		if(level==0) dome.GetComponent<SCR_enemyTarget>().makeIndestructable();
		//create the lighting
		levelLight = (GameObject)Instantiate(GetComponent<SCR_levelSetup>().lightObj, Vector3.zero, new Quaternion(0f, 0f, 0f, 0f));
		levelLight.GetComponent<SCR_light>().startUp(level);
		//create final mission mainframe
		if(level==9) mainframe = (GameObject)Instantiate(GetComponent<SCR_levelSetup>().mainframeObj, Vector3.zero, new Quaternion(0f, 0f, 0f, 0f));
		//check elective upgrade abilities
		missileChanceMult = 1f+main.GetComponent<SCR_main>().upgrade[7]*.16f;
		//let camera follow player
		cam.GetComponent<SCR_cam>().startUp(player.transform, level);
		//no need for this anymore
		Destroy(GetComponent<SCR_levelSetup>());
		//fade in from white
		main.GetComponent<SCR_gui>().createScreenFlash(10);
		//play music
		playMusic();
	}
	void Start () {
		// This runs in Start rather than Awake so the player, ai and dome built in Awake already
		// exist when state 1 starts the intro camera.
		setState(1); //begin playing level
		//tutorial: first level only
		if(level==0) {
			// Only level 0 gets the tutorial component. State 5 relies on it being there when
			// level is 0.
			gameObject.AddComponent(typeof(SCR_tutorial));
			gameObject.GetComponent<SCR_tutorial>().startUp();
		}
	}
	
	//	OUTLINE
	void playMusic() {
		int[] musicArray = new int[] {1, 1, 1, 1, 2, 2, 2, 3, 3, 3};
		// level indexes a 10-entry table, so it must be 0 to 9. Levels 0-3 use track 1, 4-6 use
		// track 2 and 7-9 use track 3.
		main.GetComponent<SCR_main>().playMusic(musicArray[level]);
	}
	
	void Update () {
		// At state 0 nothing advances until an @event call sets a new state.
		if(state>0) updateState();
	}
	/// <summary>
	/// Below state 40 the counter is in seconds of scaled time, so pausing (timeScale 0) freezes
	/// it. From 40 on it grows by counterMult each frame, whatever the timescale. The checks below
	/// are separate ifs, so a state set by one branch can fire a later branch in the same call.
	/// </summary>
	void updateState() {
		//counters slowed down depending on state
		if(state<40) stateCounter += Time.deltaTime;
		else stateCounter += counterMult;
		//when stateCounter reaches a certain point it changes states
		//first when level starts
		if(state==1 && stateCounter>=1f) {
			dome.GetComponent<SCR_dome>().@event(3); //power up dome
			// This moves to state 3, which has no branch. The intro holds there until @event(3)
			// jumps to state 5.
			stateNext();
		}
		//tell player about the mission
		if(state==2 && stateCounter>=0.5f) {
			string t1 = main.GetComponent<SCR_script>().getText(0, level); //first part of text
			string t2 = main.GetComponent<SCR_script>().getText(1, level); //second part
			//show text only if not first level
			if(level>0) main.GetComponent<SCR_gui>().createText(t1, new Vector2(.21f, .8f), new Vector2(.04f, 0f), null, new Vector2(.15f, .15f), "left", "white", 2f, 0, 15);
			main.GetComponent<SCR_gui>().createText(t2, new Vector2(.09f, .7f), new Vector2(.07f, 0f), null, new Vector2(.25f, .2f), "left", "yellow", 2f, 10, 15);
			stateNext();
		}
		//'GO!' and start everything up
		if(state==5 && stateCounter>=.4f) {
			main.GetComponent<SCR_gui>().createText("GO!", new Vector2(.5f, .5f), new Vector2(0f, 0f), null, new Vector2(.3f, .25f), "middle", "yellow", 1.45f, 11, 10);
			main.GetComponent<SCR_main>().playTextSound(0);
			player.GetComponent<SCR_ninjaControl>().@event(1); //gain control
			createGUI();
			if(level<9) { //regular levels
				if(level>0) { //begin waves
					setState(10);
					// With the counter at 100, the state 10 check further down is already met, so
					// wave 0 starts in this same call.
					stateCounter = 100f;
				} else { //tutorial: go to tutorial control
					setState(0);
					GetComponent<SCR_tutorial>().@event(0);
				}
			} else setState(15); //final mission
		}
		//spawn waves of drones
		if(state==10 && stateCounter>=2.5f) { //regular levels
			// wave starts at -1, so waves 0, 1 and 2 are spawned. Reaching 3 ends the level.
			wave++;
			if(wave<3) {
				GetComponent<SCR_enemySpawner>().startWave(wave);
				stateNext();
			} else { //end of level
				removeGUI();
				player.GetComponent<SCR_ninjaControl>().alive = false;
				setState(20);
			}
		}
		if(state==11 && stateCounter>=1.5f) {
			string textWave = main.GetComponent<SCR_script>().getText(2, wave+1);
			if(wave>0) {//show text only after first wave
				main.GetComponent<SCR_gui>().createText(textWave, new Vector2(.4f, .65f), new Vector2(.085f, 0f), null, new Vector2(.2f, .2f), "middle", "yellow", 1.85f, 10, 10);
			}
			timerOn = true;
			// Waits for @event(0), which returns to state 10 with the counter at 0, giving 2.5 s
			// before the next wave.
			setState(0);
		}
		if(state==15 && stateCounter>=1.75f) { //final level
			// Setting wave to 2 means any later return to state 10 takes the end-of-level branch.
			wave = 2;
			GetComponent<SCR_enemySpawner>().startFinalWave(main.GetComponent<SCR_main>().difficulty);
			setState(0);
		}
		if(state==17 && stateCounter>=1.5f) {//final level countdown begin
			timerOn = true;
			setState(0);
		}
		
		//end of levels
		if(state==20 && stateCounter>=.6f) { //complete mission
			dome.GetComponent<SCR_dome>().@event(5);
			ai.GetComponent<SCR_ai>().@event(3);
			GameObject camDynamic = (GameObject)Instantiate(GetComponent<SCR_enemySpawner>().camDynamicObj, Vector3.zero, new Quaternion(0f, 0f, 0f, 0f));
			camDynamic.GetComponent<SCR_camDynamic>().startUpSuccess(player.transform);
			// This moves to state 21, which waits for @event(5).
			stateNext();
		}
		if(state==30 && stateCounter>=1.5f) { //fail
			main.GetComponent<SCR_gui>().createText("GAME OVER", new Vector2(.5f, .78f), new Vector2(0f, 0f), null, new Vector2(.24f, .24f), "middle", "red", 0f, 10, 0);
			main.GetComponent<SCR_main>().playTextSound(1);
			main.GetComponent<SCR_gui>().createScreenFlash(21);
			setState(0);
		}
		// The threshold of 0 means this fires on the first update in state 40.
		if(state==40 && stateCounter>=0f) { //woosh!
			string lvlNo = "STAGE  " + level + "  COMPLETE!";
			main.GetComponent<SCR_gui>().createText(lvlNo, new Vector2(.5f, .825f), new Vector2(0f, 0f), null, new Vector2(.22f, .22f), "middle", "yellow", 0f, 11, 5);
			stateNext();
		}
		if(state==41 && stateCounter>=25f) {
			setState(50);
			// The counter at 100 lets the state 50 check below fire in this same call.
			stateCounter = 100f;
		}
		if(state>=50 && state<60) { //show stats
			float waitTime = 6f;
			if(stateCounter>=waitTime) {
				if(state<55) {
					showStat(state-50);
					state++;
					// Subtracting waitTime keeps any surplus. Starting from 100, the surplus stays
					// at 6 or more for five steps, so states 50 to 54 each show one row on
					// successive updates.
					stateCounter-=waitTime;
				} else {
					setState(60);
				}
			}
		}
		if(state==60 && stateCounter>=17f) { //create continue option and update data
			if(level<9) main.GetComponent<SCR_gui>().createOption(12, "Continue", new Vector2(.5f, .175f), 0, 0);
			else main.GetComponent<SCR_gui>().createOption(13, "Continue", new Vector2(.5f, .175f), 0, 0);
			setState(0);
		}
	}
	/// <summary>
	/// com picks a row from 0 to 4. Each row sits .07 lower, so row 4 is at y .65 - .28 = .37. Any
	/// other value leaves both texts null.
	/// </summary>
	void showStat(int com) {
		string text1 = null;
		string text2 = null;
		Vector2 pos1 = new Vector2(.23f, .65f);
		Vector2 pos2 = new Vector2(.77f, .65f);
		float posMove = .07f;
		pos1.y -= posMove*com;
		pos2.y -= posMove*com;
		if(com==0) {
			text1 = "Enemies defeated:";
			text2 = GetComponent<SCR_enemySpawner>().getEnemiesDefeated().ToString();
		}
		if(com==1) {
			text1 = "XP gained:";
			text2 = xpGained.ToString();
		}
		if(com==2) {
			text1 = "Defenses used:";
			text2 = player.GetComponent<SCR_ninjaControl>().getDefencesPlaced().ToString();
		}
		if(com==3) {
			text1 = "Soldiers KIA:";
			text2 = soldiersKilled.ToString();
		}
		if(com==4) {
			text1 = "Airstrikes:";
			text2 = airstrikes.ToString();
		}
		//create text
		main.GetComponent<SCR_gui>().createText(text1, pos1, new Vector2(0f, 0f), null, new Vector2(.13f, .13f), "left", "white", 0f, 0, 6);
		main.GetComponent<SCR_gui>().createText(text2, pos2, new Vector2(0f, 0f), null, new Vector2(.13f, .13f), "right", "yellow", 0f, 0, 6);
	}
	
	/// <summary>
	/// This also resets the counter. Entering state 1 is what starts the intro camera and ai.
	/// </summary>
	void setState(int com) {
		//set state
		state = com;
		stateCounter = 0;
		
		//zoom into ai in first stage
		if(state==1) {
			GameObject camDynamic = (GameObject)Instantiate(GetComponent<SCR_enemySpawner>().camDynamicObj, Vector3.zero, new Quaternion(0f, 0f, 0f, 0f));
			camDynamic.GetComponent<SCR_camDynamic>().startUpIntro(player.transform, ai.transform);
			ai.GetComponent<SCR_ai>().@event(1);
		}
	}
	void stateNext() {
		//count states
		state++;
		stateCounter = 0;
	}
	
	
	//	COMMUNICATION
	public void @event(int com) {
		//wave is complete, spawn next wave
		if(com==0) {
			// Going back to state 10 with the counter at 0 spawns the next wave after 2.5 s.
			setState(10);
			enemyCycle(1);
			timerOn = false;
		}
		//last mission counter has reached zero
		if(com==1) {
			barrierOn = false;
			main.GetComponent<SCR_gui>().createScreenFlash(40); //firey explosion
		}
		//mission failed
		if(com==2) { //mission end
			//fade music
			main.GetComponent<SCR_main>().fadeMusic(1, 1);
			//no more enemies
			GetComponent<SCR_enemySpawner>().@event(0);
			timerOn = false;
			//remove gui
			removeGUI();
			//don't control player anymore
			player.GetComponent<SCR_ninjaControl>().alive = false;
			gameover = true;
			// GAME OVER appears 1.5 s later, in state 30.
			setState(30);
			//game over camera
			GameObject camDynamic = (GameObject)Instantiate(GetComponent<SCR_enemySpawner>().camDynamicObj, Vector3.zero, new Quaternion(0f, 0f, 0f, 0f));
			camDynamic.GetComponent<SCR_camDynamic>().startUpFailure(ai.transform);
			//slowdown enemies
			enemyCycle(1);
			//save xp gained
			main.GetComponent<SCR_main>().xp = xp;
			// XP is saved on failure too, but levelComplete is not called.
			main.GetComponent<SCR_main>().saveData(1);
		}
		//player starts at the center from intro
		if(com==3) {
			player.GetComponent<SCR_ninjaControl>().setPos(new Vector3(0f, 0f, -1.5f));
			player.GetComponent<SCR_ninjaControl>().@event(0);
			ai.GetComponent<SCR_ai>().@event(2);
			dome.GetComponent<SCR_dome>().@event(4);
			cam.GetComponent<SCR_cam>().@event(0);
			// The GO! text follows .4 s after this.
			setState(5);
		}
		//final mission countdown begins
		if(com==4) setState(0);
		//level completed
		if(com==5) {
			setState(40);
			// XP is saved after levelComplete, in the same saveData call.
			main.GetComponent<SCR_main>().levelComplete(); //set player ready to next level
			//save xp gained
			main.GetComponent<SCR_main>().xp = xp;
			main.GetComponent<SCR_main>().saveData(1);
			main.GetComponent<SCR_gui>().createScreenFlash(20); //quick firey flash
		}
		//create pause menu
		if(com==6) {
			createMenu(1);
			// Stops the state machine so nothing advances behind the retry menu.
			setState(0);
		}
		//time remaining bonus
		if(com==7) {
			// For example, level 3 gives 700 + 600 = 1300, which becomes 1950 on difficulty 1.
			// Level 0 gives 400.
			int bonusXP = 700 + (level-1)*300;
			if(main.GetComponent<SCR_main>().difficulty==1) {
				float fBonusXP = bonusXP;
				fBonusXP *= 1.5f;
				bonusXP = (int)Mathf.Round(fBonusXP);
			}
			xp += bonusXP;
			xpGained += bonusXP;
			string xpText = "BONUS XP:  " + bonusXP;
			main.GetComponent<SCR_gui>().createText(xpText, new Vector2(.5f, .25f), new Vector2(0f, 0f), null, new Vector2(.2f, .2f), "middle", "yellow", 1.25f, 11, 0);
		}
		//next wave
		if(com==8) {
			enemyCycle(1);
			timerOn = false;
		}
		//countdown begin first time
		if(com==9) setState(17);
	}
	
	//a soldier was defeated
	public void soldierKilled() {
		soldiersKilled++;
	}
	//an enemy missile was just made
	public void updateMissile(int e, Vector2 missilePos) {
		//enemy type
		float airstrike = e;
		airstrike *= missileChanceMult; //times airstrike modifier
		float rand = Random.Range(.9f, 1.1f); //times some randomness
		// Each missile adds its e, scaled by the upgrade multiplier and a ±10% factor. With e = 50
		// and multiplier 1, about six or seven missiles trigger a strike.
		missileChance += airstrike * rand;
		//get airstricked
		if(missileChance>300) {
			// The surplus over 300 is dropped, not carried over.
			missileChance = 0;
			//missile target if near edge walls
			float newEdgeLimit = 1.0f;
			// Keeps the strike at least 1 unit inside the walls. edge is half the map size, and
			// missilePos.y is the world z.
			if(missilePos.x > edge.x-newEdgeLimit) missilePos.x = edge.x-newEdgeLimit;
			if(missilePos.x < -edge.x+newEdgeLimit) missilePos.x = -edge.x+newEdgeLimit;
			if(missilePos.y > edge.y-newEdgeLimit) missilePos.y = edge.y-newEdgeLimit;
			if(missilePos.y < -edge.y+newEdgeLimit) missilePos.y = -edge.y+newEdgeLimit;
			//create missile
			Instantiate(missileObj, new Vector3(missilePos.x, 10f, missilePos.y), Quaternion.Euler(90f, 0f, 0f));
			// This counts for the Airstrikes row in the stats.
			airstrikes++;
		}
	}
	//create new points on screen
	public void createPoints(int points, Vector3 pos) {
		GameObject pointsClone = (GameObject)Instantiate(pointsObj, Vector3.zero, new Quaternion(0f, 0f, 0f, 0f));
		pointsClone.GetComponent<SCR_points>().startUp(points, pos);
		//gain xp
		updateXP(points);
	}
	//update xp after points gained
	public void updateXP(int points) {
		xp += points;
		xpGained += points;
		// The cap applies only to xp. xpGained is not capped.
		if(xp>999999) xp = 999999;
		//update xp text
		if(guiOn) guiXP.GetComponent<SCR_text>().updateText(xp.ToString());
	}
	
	void createGUI() {
		// The guard lets createGUI be called repeatedly without duplicating the texts.
		if(!guiOn) {
			guiOn = true;
			//xp text
			float y1 = .94f;
			float x1 = 1-.915f;
			main.GetComponent<SCR_gui>().createText("XP:", new Vector2(x1, y1), new Vector2(0f, 0f), null, new Vector2(.12f, .12f), "right", "white", 0f, 0, 5);
			guiXP = main.GetComponent<SCR_gui>().createText("0", new Vector2(x1+.16f, y1), new Vector2(0f, 0f), null, new Vector2(.12f, .12f), "right", "white", 0f, 0, 5);
			//create buttons controls only
			if(main.GetComponent<SCR_main>().controlType==1) {
				//pause button
				pauseButton = main.GetComponent<SCR_gui>().createOption(20, "", new Vector2(.927f, .915f), 4, 0);
				pauseButton.guiTexture.texture = pauseButtonTex[0];
			}
			//update xp
			updateXP(0);
		}
	}
	//remove gui
	public void removeGUI() {
		if(guiOn) {
			// 5 matches the last argument given to the XP texts in createGUI.
			main.GetComponent<SCR_gui>().removeText(5);
			if(pauseButton) pauseButton.GetComponent<SCR_option>().kill();
			guiOn = false;
		}
	}
	
	//pause event
	public void pauseEvent(int pauseType) {
		// Pausing only works while the GUI is shown. Unpausing uses the screenFlash made by the
		// preceding pause.
		if(guiOn) { //limited only when gui is on
			paused = !paused;
			if(paused) {
				//create screen flash
				screenFlash = main.GetComponent<SCR_gui>().createScreenFlash(20);
				//pause menu game
				if(pauseButton) pauseButton.guiTexture.texture = pauseButtonTex[1];
				tScaleRec = Time.timeScale;
				// Setting timeScale to 0 also freezes the state counters below state 40. The
				// recorded value is restored on resume.
				Time.timeScale = 0;
				createMenu(0);
			} else {
				//fade out screen flash
				screenFlash.GetComponent<SCR_screenFlash>().fadeStart();
				//remove pause menu gui
				main.GetComponent<SCR_gui>().removeText(15);
				//resume game
				if(pauseButton) pauseButton.guiTexture.texture = pauseButtonTex[0];
				Time.timeScale = tScaleRec;
				if(pauseType==1) main.GetComponent<SCR_gui>().removeOption(0);
			}
			main.GetComponent<SCR_main>().gamePause(paused);
			main.GetComponent<SCR_input>().pauseCD = 15;
		}
	}
	//create menu for when player pauses or dies
	void createMenu(int com) {
		Vector2 optionPos;
		Vector2 optionSpacing = main.GetComponent<SCR_gui>().optionSpacing;
		//pause menu
		if(com==0) {
			main.GetComponent<SCR_main>().playMenuSound(3);
			//pause text
			main.GetComponent<SCR_gui>().createText("PAUSED", new Vector2(.5f, .77f), new Vector2(0f, 0f), null, new Vector2(.22f, .22f), "middle", "yellow", 0f, 10, 15);
			//first part of text
			string t1 = main.GetComponent<SCR_script>().getText(0, level);
			main.GetComponent<SCR_gui>().createText(t1, new Vector2(.5f, .685f), new Vector2(0f, 0f), null, new Vector2(.14f, .14f), "middle", "white", 0f, 0, 15);
			//menu options
			optionPos = new Vector2(.5f, .53f);
			main.GetComponent<SCR_gui>().createOption(10, "Continue", optionPos, 0, 0);
			optionPos+=optionSpacing;
			main.GetComponent<SCR_gui>().createOption(11, "Restart Stage", optionPos, 0, 0);
			optionPos+=optionSpacing;
			main.GetComponent<SCR_gui>().createOption(12, "Quit", optionPos, 0, 0);
		}
		//when player has died
		if(com==1) {
			//menu options
			optionPos = new Vector2(.5f, .275f);
			main.GetComponent<SCR_gui>().createOption(11, "Retry", optionPos, 0, 0);
			optionPos+=optionSpacing;
			main.GetComponent<SCR_gui>().createOption(12, "Quit", optionPos, 0, 0);
		}
	}
	
	//enemies slow down time
	public void enemyCycle(int com) {
		// Only objects tagged Enemy at the time of the call are affected. com 0 restores normal
		// speed, 1 slows them, and any other value does nothing.
		GameObject[] all = GameObject.FindGameObjectsWithTag("Enemy");
		foreach(GameObject enemy in all) {
			//return to regular time speed
			if(com==0) enemy.GetComponent<SCR_enemy>().setSlowMotion(false);
			//slow down time
			if(com==1) enemy.GetComponent<SCR_enemy>().setSlowMotion(true);
		}
	}
}
