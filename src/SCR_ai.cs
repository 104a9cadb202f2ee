using UnityEngine;

/// <summary>
/// The AI in the dome. In a stage it wakes in the intro, counts down while SCR_level.timerOn, and
/// once the dome has fallen one hit on it fails the mission. In stage 9 the countdown starts when
/// the final wave is on the field, and at zero the barrier falls. In the menu it only poses.
/// </summary>
public class SCR_ai : MonoBehaviour {
	
	
	//	VARIABLES
	//countdown in seconds, by stage
	public float[] countdownTime = new float[] {120f, 150f, 160f, 170f, 180f, 190f, 200f, 210f, 220f, 60f};
	
	GameObject main;
	GameObject lControl;
	GameObject timerText;
	int level;
	float countdown;
	int shown = -1;
	bool counting = false;
	bool finalCalled = false;
	bool alive = true;
	
	
	//	INITIALIZE
	public void startUpMenu(int com) {
		if(com==0) animation.Play("ai_idle");
		if(com==1) animation.Play("ai_walk");
	}
	
	
	//	OUTLINE
	void Update() {
		if(!counting) return;
		//final mission: countdown begins once the guardians are on the field
		if(level==9 && !finalCalled) {
			GameObject[] enemies = GameObject.FindGameObjectsWithTag("Enemy");
			bool landed = enemies.Length>0;
			foreach(GameObject e in enemies) if(!e.GetComponent<SCR_enemy>().targetable) landed = false;
			if(landed) {
				finalCalled = true;
				lControl.GetComponent<SCR_level>().@event(9);
			}
		}
		if(lControl.GetComponent<SCR_level>().timerOn && countdown>0) {
			countdown -= Time.deltaTime;
			if(countdown<=0) {
				countdown = 0;
				if(level==9) {
					lControl.GetComponent<SCR_level>().@event(1);
					foreach(GameObject e in GameObject.FindGameObjectsWithTag("Enemy")) e.GetComponent<SCR_enemy>().@event(0);
				}
			}
		}
		updateTimerText();
	}
	void updateTimerText() {
		int secs = Mathf.CeilToInt(countdown);
		if(secs!=shown && timerText) {
			shown = secs;
			timerText.GetComponent<SCR_text>().updateText((secs/60) + ":" + (secs%60).ToString("00"));
		}
	}
	
	
	//	COMMUNICATION
	/// <summary>
	/// com 1 wakes up in the intro, 2 starts the countdown, 3 celebrates at the end of the stage.
	/// </summary>
	public void @event(int com) {
		if(com==1) {
			main = GameObject.FindWithTag("Main");
			lControl = GameObject.FindWithTag("GameController");
			level = main.GetComponent<SCR_main>().level;
			countdown = countdownTime[level];
			animation.CrossFade("ai_wake", .2f);
		}
		if(com==2) {
			counting = true;
			timerText = main.GetComponent<SCR_gui>().createText("", new Vector2(.5f, .94f), new Vector2(0f, 0f), null, new Vector2(.12f, .12f), "middle", "white", 0f, 0, 5);
			updateTimerText();
		}
		if(com==3) {
			counting = false;
			if(timerText) Destroy(timerText);
			animation.CrossFade("ai_celebrate", .2f);
			if(countdown>0) lControl.GetComponent<SCR_level>().@event(7);
		}
	}
	//the dome has fallen and a robot struck
	public void hit(Vector3 hitOrigin) {
		if(alive) {
			alive = false;
			counting = false;
			GetComponent<SCR_defence>().alive = false;
			transform.LookAt(new Vector3(hitOrigin.x, transform.position.y, hitOrigin.z));
			animation.CrossFade("ai_fall", .1f);
			lControl.GetComponent<SCR_level>().@event(2);
		}
	}
}
