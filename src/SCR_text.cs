using UnityEngine;

/// <summary>
/// A screen text made by SCR_gui. It eases in from its slide offset, pops in for effects 10 and 11,
/// and with a life above 0 fades out and goes after that many seconds. Timers count frames, so
/// texts move while the game is paused.
/// </summary>
public class SCR_text : MonoBehaviour {
	
	
	//	VARIABLES
	public int group;
	
	int counterMult = 2;
	Vector2 pos;
	Vector2 slide;
	int fontSize;
	float scale = 1f;
	Color colour;
	float alpha = 1f;
	float life;
	bool dying = false;
	
	
	//	INITIALIZE
	public void startUp(string text, Vector2 p, Vector2 s, Font font, Vector2 size, string anchor, string col, float l, int effect, int g) {
		counterMult = GameObject.FindWithTag("Main").GetComponent<SCR_main>().counterMult;
		pos = p;
		slide = s;
		group = g;
		life = l;
		fontSize = (int)(size.y*Screen.height*.3f);
		if(font) guiText.font = font;
		guiText.text = text;
		guiText.anchor = getAnchor(anchor);
		colour = getColour(col);
		if(effect==10) scale = 1.35f;
		if(effect==11) scale = 2f;
		if(effect>=10) alpha = 0f;
		display();
	}
	
	TextAnchor getAnchor(string anchor) {
		if(anchor=="left") return TextAnchor.MiddleLeft;
		if(anchor=="right") return TextAnchor.MiddleRight;
		if(anchor=="upper left") return TextAnchor.UpperLeft;
		return TextAnchor.MiddleCenter;
	}
	Color getColour(string col) {
		if(col=="yellow") return new Color(1f, .85f, .1f, 1f);
		if(col=="red") return new Color(1f, .15f, .1f, 1f);
		return Color.white;
	}
	
	
	//	OUTLINE
	void Update() {
		float step = counterMult/60f;
		slide = Vector2.Lerp(slide, Vector2.zero, step*8f);
		scale = Mathf.MoveTowards(scale, 1f, step*4f);
		if(life>0) {
			life -= step;
			if(life<=0) dying = true;
		}
		if(dying) {
			alpha = Mathf.MoveTowards(alpha, 0f, step*3f);
			if(alpha==0) Destroy(gameObject);
		} else alpha = Mathf.MoveTowards(alpha, 1f, step*5f);
		display();
	}
	void display() {
		transform.position = new Vector3(pos.x+slide.x, pos.y+slide.y, 0f);
		guiText.fontSize = (int)(fontSize*scale);
		guiText.color = new Color(colour.r, colour.g, colour.b, alpha);
	}
	
	
	//	COMMUNICATION
	public void updateText(string text) {
		guiText.text = text;
	}
}
