using UnityEngine;

/// <summary>
/// A box of text pages from SCR_script (category 11). Each touch after a short moment turns to the
/// next page id while there is one, else closes the box and sends textBoxFinished with the last
/// page id to the GameController. Boxes below id 200 (stage infos, upgraded notes) are one page,
/// as their ids follow each other. The options are locked while it is open.
/// </summary>
public class SCR_textBox : MonoBehaviour {
	
	
	//	VARIABLES
	//size in pixels on a 640 high screen
	public Vector2 size = new Vector2(560f, 200f);
	
	GameObject main;
	int id;
	int counter;
	//frames counted before a touch turns the page
	int touchDelay = 20;
	
	
	//	INITIALIZE
	public void startUp(int newId, Vector2 pos) {
		main = GameObject.FindWithTag("Main");
		transform.position = new Vector3(pos.x, pos.y, -5f);
		guiText.anchor = TextAnchor.MiddleCenter;
		guiText.fontSize = (int)(Screen.height*.035f);
		setScale();
		main.GetComponent<SCR_input>().optionCycle(3);
		showPage(newId);
	}
	
	void showPage(int newId) {
		id = newId;
		counter = 0;
		guiText.text = main.GetComponent<SCR_script>().getText(11, id);
		//tutorial pages that unlock a defence
		GameObject lControl = GameObject.FindWithTag("GameController");
		SCR_tutorial tutorial = lControl.GetComponent<SCR_tutorial>();
		if(tutorial) {
			if(id==233) tutorial.@event(1);
			if(id==250) tutorial.@event(2);
			if(id==272) tutorial.@event(3);
			if(id==280) tutorial.@event(4);
		}
	}
	
	
	//	OUTLINE
	void Update() {
		if(counter<touchDelay) counter += main.GetComponent<SCR_main>().counterMult;
	}
	
	
	//	COMMUNICATION
	public void touched() {
		if(counter>=touchDelay) {
			if(id>=200 && main.GetComponent<SCR_script>().getText(11, id+1)!=null) showPage(id+1);
			else {
				kill();
				GameObject.FindWithTag("GameController").SendMessage("textBoxFinished", id);
			}
		}
	}
	//close without reporting
	public void kill() {
		main.GetComponent<SCR_input>().optionCycle(4);
		Destroy(gameObject);
	}
	public void setScale() {
		float s = Screen.height/640f;
		guiTexture.pixelInset = new Rect(-size.x*s*.5f, -size.y*s*.5f, size.x*s, size.y*s);
	}
}
