using UnityEngine;

/// <summary>
/// The ending. A soldier made from the defence prefab plays its cutscene; it calls @event(0) for a
/// line of text and @event(1) for the ending box. Once the boxes are read the game goes back to the
/// hideout.
/// </summary>
public class SCR_cutscene : MonoBehaviour {
	
	
	//	VARIABLES
	public GameObject soldierObj;
	
	GameObject main;
	GameObject soldier;
	int state = 0;
	float stateCounter;
	
	
	//	INITIALIZE
	void Awake() {
		main = GameObject.FindWithTag("Main");
		main.GetComponent<SCR_gui>().createScreenFlash(10);
		main.GetComponent<SCR_main>().playMusic(0);
	}
	void Start() {
		soldier = (GameObject)Instantiate(soldierObj, Vector3.zero, new Quaternion(0f, 0f, 0f, 0f));
		soldier.GetComponent<SCR_soldier>().cutsceneEvent(0);
	}
	
	
	//	OUTLINE
	void Update() {
		stateCounter += Time.deltaTime;
		//the soldier looks around, then gets ready
		if(state==1 && stateCounter>=2.5f) {
			soldier.GetComponent<SCR_soldier>().cutsceneEvent(2);
			main.GetComponent<SCR_gui>().createTextBox(310, new Vector2(.5f, .2f));
			setState(0);
		}
		if(state==2 && stateCounter>=2f) {
			main.GetComponent<SCR_main>().subScene = 0;
			main.GetComponent<SCR_main>().gotoScene = 3;
			main.GetComponent<SCR_main>().fadeOut(0);
			setState(0);
		}
	}
	void setState(int com) {
		state = com;
		stateCounter = 0;
	}
	
	
	//	COMMUNICATION
	//0: the soldier has come in, 1: it speaks
	public void @event(int com) {
		if(com==0) main.GetComponent<SCR_gui>().createText("MISSION COMPLETE", new Vector2(.5f, .85f), new Vector2(0f, 0f), null, new Vector2(.22f, .22f), "middle", "yellow", 4f, 11, 15);
		if(com==1) main.GetComponent<SCR_gui>().createTextBox(300, new Vector2(.5f, .2f));
	}
	public void textBoxFinished(int com) {
		if(com==301) {
			soldier.GetComponent<SCR_soldier>().cutsceneEvent(1);
			setState(1);
		}
		if(com==311) {
			soldier.GetComponent<SCR_soldier>().cutsceneEvent(3);
			setState(2);
		}
	}
}
