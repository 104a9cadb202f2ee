using UnityEngine;

/// <summary>
/// A button on screen. type 0 text button, 2 left arrow, 3 right arrow, 4 pause button, 5 picture,
/// 7 banner. lockState 0 active, 1 picture only, 2 disabled. Clicking an active option plays a menu
/// sound and runs the action of its id.
/// </summary>
public class SCR_option : MonoBehaviour {
	
	
	//	VARIABLES
	public int id;
	public int type;
	public int lockState;
	//size in pixels on a 640 high screen, by type
	public Vector2[] size = new Vector2[] {
		new Vector2(300f, 56f), new Vector2(300f, 56f), new Vector2(64f, 64f), new Vector2(64f, 64f),
		new Vector2(64f, 64f), new Vector2(128f, 128f), new Vector2(128f, 128f), new Vector2(256f, 96f)
	};
	
	GameObject main;
	int lockCurrent;
	bool hover = false;
	bool dying = false;
	float alpha = 1f;
	
	
	//	INITIALIZE
	public void startUp(int newId, string text, Texture tex, int newType, int newLock) {
		main = GameObject.FindWithTag("Main");
		id = newId;
		type = newType;
		lockState = newLock;
		lockCurrent = newLock;
		guiTexture.texture = tex;
		guiText.text = text;
		guiText.anchor = TextAnchor.MiddleCenter;
		guiText.fontSize = (int)(Screen.height*.045f);
		setScale();
		display();
	}
	
	
	//	OUTLINE
	void Update() {
		if(dying) {
			alpha = Mathf.MoveTowards(alpha, 0f, main.GetComponent<SCR_main>().counterMult/60f*4f);
			display();
			if(alpha==0) kill();
		}
	}
	void display() {
		float c = .5f;
		if(hover) c = .75f;
		if(lockCurrent==2) c = .25f;
		guiTexture.color = new Color(c, c, c, alpha*.5f);
		if(lockCurrent==2) guiText.color = new Color(.5f, .5f, .5f, alpha);
		else if(hover) guiText.color = new Color(1f, .85f, .1f, alpha);
		else guiText.color = new Color(1f, 1f, 1f, alpha);
	}
	bool mouseOver(Vector2 mouse) {
		Rect r = guiTexture.pixelInset;
		r.x += transform.position.x*Screen.width;
		r.y += transform.position.y*Screen.height;
		return r.Contains(mouse);
	}
	
	/// <summary>
	/// com 0 shows the hover look. com 1 is a click: on an active option under the mouse it runs the
	/// action and returns 1, else 0.
	/// </summary>
	public int highlight(int com, Vector2 mouse) {
		bool over = lockCurrent==0 && !dying && mouseOver(mouse);
		if(com==0) {
			if(hover!=over) {
				hover = over;
				display();
			}
		}
		if(com==1 && over) {
			main.GetComponent<SCR_main>().playMenuSound(0);
			action();
			return 1;
		}
		return 0;
	}
	
	void action() {
		SCR_main m = main.GetComponent<SCR_main>();
		GameObject lControl = GameObject.FindWithTag("GameController");
		int dir = 0;
		if(type==2) dir = -1;
		if(type==3) dir = 1;
		//pause menu and stage end
		if(id==10) {
			leaveMenu();
			lControl.GetComponent<SCR_level>().pauseEvent(0);
		}
		if(id==11) changeScene(2);
		if(id==12) {
			m.subScene = 1;
			changeScene(3);
		}
		if(id==13) changeScene(1);
		if(id==20) lControl.GetComponent<SCR_level>().pauseEvent(1);
		//options menu
		if(id==25) {
			m.controlType = 1-m.controlType;
			m.saveData(0);
			updateText(main.GetComponent<SCR_script>().getText(3, m.controlType));
			lControl.GetComponent<SCR_menu>().updateControlType();
		}
		if(id==26) {
			m.soundState = 1-m.soundState;
			m.fxOn = m.soundState==0;
			m.saveData(0);
			m.playMusic(0);
			updateText(main.GetComponent<SCR_script>().getText(5, m.soundState));
		}
		if(id==27) {
			m.difficulty = 1-m.difficulty;
			m.saveData(0);
			updateText(main.GetComponent<SCR_script>().getText(10, m.difficulty));
			lControl.GetComponent<SCR_menu>().updateDifficulty(m.difficulty, true);
		}
		//main menu
		if(id==30) {
			leaveMenu();
			lControl.GetComponent<SCR_menu>().gotoMenu(1);
		}
		if(id==31 || id==39) {
			m.level = 0;
			changeScene(2);
		}
		if(id==32) {
			leaveMenu();
			lControl.GetComponent<SCR_menu>().gotoMenu(2);
		}
		if(id==33) {
			leaveMenu();
			lControl.GetComponent<SCR_menu>().gotoMenu(9);
		}
		if(id==34) { //wipe data
			PlayerPrefs.DeleteAll();
			m.loadData();
			m.subScene = 0;
			changeScene(3);
		}
		if(id==40) changeScene(2);
		if(id==41) {
			leaveMenu();
			lControl.GetComponent<SCR_menu>().gotoMenu(0);
		}
		if(id==42) Application.Quit();
		if(id==45) {
			leaveMenu();
			lControl.GetComponent<SCR_menu>().gotoMenu(3);
		}
		if(id==50 || id==51) lControl.GetComponent<SCR_menu>().arrowPress(id, dir);
		//upgrade confirm
		if(id==60) lControl.GetComponent<SCR_menu>().@event(1);
		if(id==61) lControl.GetComponent<SCR_menu>().@event(2);
		if(id>=100 && id<=108) lControl.GetComponent<SCR_menu>().showUpgrades(id);
		//links
		if(id==300 && m.kickstarterURL!=null) Application.OpenURL(m.kickstarterURL);
		if(id==301 && m.moregamesURL!=null) Application.OpenURL(m.moregamesURL);
	}
	//every option fades out
	void leaveMenu() {
		main.GetComponent<SCR_input>().optionCycle(2);
	}
	void changeScene(int newScene) {
		Time.timeScale = 1;
		leaveMenu();
		main.GetComponent<SCR_main>().gotoScene = newScene;
		main.GetComponent<SCR_main>().fadeOut(0);
	}
	
	
	//	COMMUNICATION
	/// <summary>
	/// com 0 fades out and removes the option (not the pause button), 1 locks it while a text box
	/// is open, 2 puts back its own lock state.
	/// </summary>
	public void @event(int com) {
		if(com==0 && type!=4) dying = true;
		if(com==1) lockCurrent = 2;
		if(com==2) lockCurrent = lockState;
		display();
	}
	//2 disables, 0 enables
	public void lockEvent(int com) {
		lockState = com;
		lockCurrent = com;
		display();
	}
	public void kill() {
		Destroy(gameObject);
	}
	public void setScale() {
		float s = Screen.height/640f;
		Vector2 sz = size[type]*s;
		guiTexture.pixelInset = new Rect(-sz.x*.5f, -sz.y*.5f, sz.x, sz.y);
	}
	public void updateText(string text) {
		guiText.text = text;
	}
}
