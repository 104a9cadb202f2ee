using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Makes the screen's texts, options, text boxes and flashes. Positions are in screen units, 0 to 1
/// from the bottom left.
/// </summary>
public class SCR_gui : MonoBehaviour {
	
	
	//	VARIABLES
	public GameObject optionObj;
	public GameObject textObj;
	public GameObject textBoxObj;
	public GameObject screenFlashObj;
	//a texture for each option type
	public Texture[] optionTex;
	//step down a menu
	public Vector2 optionSpacing = new Vector2(0f, -.1f);
	//distance of the arrows from a menu's middle
	public float arrowSpacing = .3f;
	
	//texts made, for removing by group
	List<GameObject> texts = new List<GameObject>();
	
	
	//	OUTLINE
	public GameObject createText(string text, Vector2 pos, Vector2 slide, Font font, Vector2 size, string anchor, string colour, float life, int effect, int group) {
		texts.RemoveAll(t => !t);
		GameObject textClone = (GameObject)Instantiate(textObj, new Vector3(pos.x, pos.y, 0f), new Quaternion(0f, 0f, 0f, 0f));
		textClone.GetComponent<SCR_text>().startUp(text, pos, slide, font, size, anchor, colour, life, effect, group);
		texts.Add(textClone);
		return textClone;
	}
	public void removeText(int group) {
		foreach(GameObject t in texts) {
			if(t && t.GetComponent<SCR_text>().group==group) Destroy(t);
		}
	}
	
	public GameObject createOption(int id, string text, Vector2 pos, int type, int lockState) {
		GameObject option = (GameObject)Instantiate(optionObj, new Vector3(pos.x, pos.y, -10f), new Quaternion(0f, 0f, 0f, 0f));
		option.GetComponent<SCR_option>().startUp(id, text, optionTex[type], type, lockState);
		return option;
	}
	//id 0 removes every menu option, all but the pause button
	public void removeOption(int id) {
		foreach(GameObject op in GameObject.FindGameObjectsWithTag("Option")) {
			SCR_option option = op.GetComponent<SCR_option>();
			if(option.id==id || (id==0 && option.type!=4)) option.kill();
		}
	}
	
	//a new box replaces an open one
	public void createTextBox(int id, Vector2 pos) {
		removeTextBox();
		GameObject textBox = (GameObject)Instantiate(textBoxObj, new Vector3(pos.x, pos.y, -5f), new Quaternion(0f, 0f, 0f, 0f));
		textBox.GetComponent<SCR_textBox>().startUp(id, pos);
	}
	//closes without reporting
	public void removeTextBox() {
		foreach(GameObject tb in GameObject.FindGameObjectsWithTag("TextBox")) tb.GetComponent<SCR_textBox>().kill();
	}
	
	public GameObject createScreenFlash(int type) {
		GameObject flash = (GameObject)Instantiate(screenFlashObj, new Vector3(.5f, .5f, 10f), new Quaternion(0f, 0f, 0f, 0f));
		flash.GetComponent<SCR_screenFlash>().startUp(type);
		return flash;
	}
}
