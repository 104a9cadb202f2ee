using UnityEngine;

/// <summary>
/// A full-screen flash. Types 0 (white) and 1 (black) cover the screen, set fadeFinished and stay
/// until fadeStart. Type 10 fades in from white. Types 20 (white), 21 (red) and 40 (orange) are
/// quick flashes that fade on scaled time, so one made while paused stays until fadeStart.
/// </summary>
public class SCR_screenFlash : MonoBehaviour {
	
	
	//	VARIABLES
	public bool fadeFinished = false;
	
	int type;
	int counterMult = 2;
	Color colour;
	float alpha;
	float alphaTarget;
	bool fadeAway = false;
	
	
	//	INITIALIZE
	public void startUp(int newType) {
		type = newType;
		counterMult = GameObject.FindWithTag("Main").GetComponent<SCR_main>().counterMult;
		colour = Color.white;
		if(type==1) colour = Color.black;
		if(type==21) colour = new Color(1f, .1f, .05f, 1f);
		if(type==40) colour = new Color(1f, .5f, .1f, 1f);
		alpha = 0f;
		alphaTarget = 1f;
		if(type==10) fadeStart();
		if(type>=20) {
			alpha = .6f;
			alphaTarget = 0f;
		}
		setScale();
		display();
	}
	
	
	//	OUTLINE
	void Update() {
		if(type>=20 && !fadeAway) alpha = Mathf.MoveTowards(alpha, alphaTarget, Time.deltaTime*1.5f);
		else alpha = Mathf.MoveTowards(alpha, alphaTarget, counterMult/60f*3f);
		if(alpha==alphaTarget) {
			if(alphaTarget==1f) fadeFinished = true;
			else Destroy(gameObject);
		}
		display();
	}
	void display() {
		guiTexture.color = new Color(colour.r, colour.g, colour.b, alpha*.5f);
	}
	void setScale() {
		guiTexture.pixelInset = new Rect(-Screen.width*.5f, -Screen.height*.5f, Screen.width, Screen.height);
	}
	
	
	//	COMMUNICATION
	public void fadeStart() {
		fadeAway = true;
		if(type==10) alpha = 1f;
		alphaTarget = 0f;
	}
}
