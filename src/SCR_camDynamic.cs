using UnityEngine;

/// <summary>
/// Camera moments that drive the main camera and then hand back to the stage: the intro, the
/// wave's last kill in slow motion, success and failure. Timers count frames, and stop while the
/// game is paused.
/// </summary>
public class SCR_camDynamic : MonoBehaviour {
	
	
	//	VARIABLES
	GameObject main;
	GameObject lControl;
	GameObject cam;
	//0 intro, 1 last kill, 2 success, 3 failure
	int type;
	int state;
	float counter;
	int counterMult = 2;
	Transform[] focus = new Transform[2];
	Vector3 focusPos;
	
	
	//	INITIALIZE
	void begin(int t) {
		type = t;
		main = GameObject.FindWithTag("Main");
		lControl = GameObject.FindWithTag("GameController");
		cam = GameObject.FindWithTag("MainCamera");
		counterMult = main.GetComponent<SCR_main>().counterMult;
		cam.GetComponent<SCR_cam>().enabled = false;
	}
	//shows the ai, then the player
	public void startUpIntro(Transform player, Transform ai) {
		begin(0);
		focus = new Transform[] {ai, player};
		focusPos = ai.position;
	}
	//the wave's last kill in slow motion; the victor may be gone
	public void startUp(int attackType, Transform victor, Transform enemy) {
		begin(1);
		focusPos = enemy.position;
		if(victor) focusPos = (focusPos+victor.position)*.5f;
		Time.timeScale = .2f;
	}
	public void startUpSuccess(Transform player) {
		begin(2);
		focusPos = player.position;
		player.GetComponent<SCR_ninjaControl>().@event(2);
	}
	public void startUpFailure(Transform ai) {
		begin(3);
		focusPos = ai.position;
	}
	
	
	//	OUTLINE
	void Update() {
		if(Time.timeScale==0) return;
		counter += counterMult/60f;
		//intro: 1.5 s on the ai, then 1.5 s on the player
		if(type==0 && state==0 && counter>=1.5f) {
			state = 1;
			focusPos = focus[1].position;
		}
		if(type==0 && counter>=3f) {
			lControl.GetComponent<SCR_level>().@event(3);
			finish();
		}
		//last kill: back to normal time
		if(type==1 && counter>=1.2f) {
			Time.timeScale = 1;
			lControl.GetComponent<SCR_level>().enemyCycle(0);
			int level = main.GetComponent<SCR_main>().level;
			if(level>0 && !lControl.GetComponent<SCR_level>().gameover) GameObject.FindWithTag("Player").GetComponent<SCR_ninjaControl>().alive = true;
			finish();
		}
		if(type==2 && counter>=2f) {
			lControl.GetComponent<SCR_level>().@event(5);
			finish();
		}
		if(type==3 && counter>=3f) {
			lControl.GetComponent<SCR_level>().@event(6);
			finish();
		}
		//close in on the focus
		Vector3 look = focusPos+new Vector3(0f, .6f, 0f);
		Vector3 camPos = look+new Vector3(0f, 3f, -4.5f);
		cam.transform.position = Vector3.Lerp(cam.transform.position, camPos, counterMult/60f*4f);
		cam.transform.rotation = Quaternion.Slerp(cam.transform.rotation, Quaternion.LookRotation(look-camPos), counterMult/60f*4f);
	}
	void finish() {
		cam.GetComponent<SCR_cam>().enabled = true;
		Destroy(gameObject);
	}
}
