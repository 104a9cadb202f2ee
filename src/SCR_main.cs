using UnityEngine;

/// <summary>
/// The game's state, kept across scenes: saved progress and settings, scene changes, music and the
/// menu sounds.
/// </summary>
public class SCR_main : MonoBehaviour {
	
	
	//	VARIABLES
	public GameObject shadowObj;
	public AudioClip[] musicClip;
	public AudioClip[] textClip;
	public AudioClip[] menuClip;
	//addresses of the banner and the more games option
	public string kickstarterURL;
	public string moregamesURL;
	//0 for no demo limit
	public int demoLimit = 0;
	public bool kickstarterOn = false;
	//stages on the map
	public int levelTotal = 9;
	//frame counted timers
	public int counterMult = 2;
	
	//current stage
	public int level;
	//highest stage cleared + 1
	public int progress;
	public int xp;
	public int[] upgrade = new int[9];
	public int difficulty;
	public int controlType;
	public int soundState;
	public bool fxOn = true;
	public int levelsUnlocked;
	public int levelsUnlockedHard;
	//info boxes waiting to be shown, 0 for none
	public int[] infoReady = new int[10];
	//menu to open
	public int subScene;
	public int gotoScene;
	//1 while a stage runs
	public int scene;
	
	//music and sound sources
	AudioSource[] source;
	int track = -1;
	float musicVol = 1f;
	float musicVolTarget = 1f;
	float musicFadeSpeed;
	//fading out to a new scene
	GameObject screenFlash;
	bool fading = false;
	//recorded screen size
	int screenW;
	int screenH;
	
	
	//	INITIALIZE
	void Awake() {
		DontDestroyOnLoad(gameObject);
		source = GetComponents<AudioSource>();
		loadData();
		screenW = Screen.width;
		screenH = Screen.height;
	}
	void Start() {
		Application.LoadLevel(3);
	}
	void OnLevelWasLoaded(int lvl) {
		if(lvl==2) scene = 1;
		else scene = 0;
		Time.timeScale = 1;
		GetComponent<SCR_input>().startUp();
	}
	
	
	//	OUTLINE
	void Update() {
		//once the screen is covered go to the next scene
		if(fading && screenFlash.GetComponent<SCR_screenFlash>().fadeFinished) {
			fading = false;
			Application.LoadLevel(gotoScene);
		}
		//rescale gui when the screen size changes
		if(Screen.width!=screenW || Screen.height!=screenH) {
			screenW = Screen.width;
			screenH = Screen.height;
			GetComponent<SCR_input>().optionCycle(5);
			GetComponent<SCR_input>().textBoxCycle(1);
		}
		//music fades
		if(musicVol!=musicVolTarget) {
			musicVol = Mathf.MoveTowards(musicVol, musicVolTarget, Time.deltaTime*musicFadeSpeed);
			setMusicVol();
		}
	}
	
	
	//	DATA
	public void loadData() {
		level = PlayerPrefs.GetInt("level", 1);
		progress = PlayerPrefs.GetInt("progress", 0);
		xp = PlayerPrefs.GetInt("xp", 0);
		for(int i=0;i<upgrade.Length;i++) upgrade[i] = PlayerPrefs.GetInt("upgrade"+i, 0);
		difficulty = PlayerPrefs.GetInt("difficulty", 0);
		controlType = PlayerPrefs.GetInt("controlType", 1);
		soundState = PlayerPrefs.GetInt("soundState", 0);
		fxOn = soundState==0;
		levelsUnlocked = PlayerPrefs.GetInt("levelsUnlocked", 1);
		levelsUnlockedHard = PlayerPrefs.GetInt("levelsUnlockedHard", 1);
		for(int i=0;i<infoReady.Length;i++) infoReady[i] = PlayerPrefs.GetInt("infoReady"+i, 0);
	}
	/// <summary>
	/// com 0 saves the stage, progress, settings and waiting infos; com 1 also xp, upgrades and
	/// unlocks.
	/// </summary>
	public void saveData(int com) {
		PlayerPrefs.SetInt("level", level);
		PlayerPrefs.SetInt("progress", progress);
		PlayerPrefs.SetInt("difficulty", difficulty);
		PlayerPrefs.SetInt("controlType", controlType);
		PlayerPrefs.SetInt("soundState", soundState);
		for(int i=0;i<infoReady.Length;i++) PlayerPrefs.SetInt("infoReady"+i, infoReady[i]);
		if(com==1) {
			PlayerPrefs.SetInt("xp", xp);
			for(int i=0;i<upgrade.Length;i++) PlayerPrefs.SetInt("upgrade"+i, upgrade[i]);
			PlayerPrefs.SetInt("levelsUnlocked", levelsUnlocked);
			PlayerPrefs.SetInt("levelsUnlockedHard", levelsUnlockedHard);
		}
		PlayerPrefs.Save();
	}
	
	//current stage is cleared
	public void levelComplete() {
		int next = level+1;
		if(next>levelTotal) next = levelTotal;
		if(difficulty==0 && levelsUnlocked<next) levelsUnlocked = next;
		if(difficulty==1 && levelsUnlockedHard<next) levelsUnlockedHard = next;
		//first time through: show what opens up
		if(progress<level+1) {
			progress = level+1;
			int info = level+1;
			if(level>=levelTotal) info = 30;
			for(int i=0;i<infoReady.Length;i++) {
				if(infoReady[i]==0) {
					infoReady[i] = info;
					break;
				}
			}
		}
		level = next;
	}
	public void clearInfo() {
		infoReady = new int[infoReady.Length];
		saveData(0);
	}
	
	
	//	COMMUNICATION
	public void destroyObj(GameObject obj) {
		Destroy(obj);
	}
	//cover the screen then load gotoScene
	public void fadeOut(int com) {
		GetComponent<SCR_input>().finish();
		screenFlash = GetComponent<SCR_gui>().createScreenFlash(com);
		fading = true;
	}
	
	
	//	SOUND
	public void playMusic(int newTrack) {
		musicVolTarget = 1f;
		musicVol = 1f;
		if(newTrack!=track || !source[0].isPlaying) {
			track = newTrack;
			source[0].clip = musicClip[track];
			source[0].loop = true;
			source[0].Play();
		}
		setMusicVol();
	}
	/// <summary>
	/// com 0 fades the music out, com 1 down to half. fadeSpeed is the change per second, 0 at once.
	/// </summary>
	public void fadeMusic(int com, float fadeSpeed) {
		musicVolTarget = com*.5f;
		musicFadeSpeed = fadeSpeed;
		if(fadeSpeed<=0) {
			musicVol = musicVolTarget;
			setMusicVol();
		}
	}
	void setMusicVol() {
		if(soundState==0) source[0].volume = musicVol;
		else source[0].volume = 0;
	}
	//0 GO, 1 GAME OVER
	public void playTextSound(int com) {
		playFx(textClip[com]);
	}
	public void playMenuSound(int com) {
		playFx(menuClip[com]);
	}
	void playFx(AudioClip clip) {
		if(fxOn) {
			source[1].clip = clip;
			source[1].Play();
		}
	}
	//hold the music while paused
	public void gamePause(bool paused) {
		if(paused) source[0].Pause();
		else source[0].Play();
	}
}
