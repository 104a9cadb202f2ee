using UnityEngine;

/// <summary>
/// The dome over the AI. It powers up in the intro, can be targeted once the fight starts, shows
/// its damage, and when destroyed it goes and leaves the AI open to attack.
/// </summary>
public class SCR_dome : MonoBehaviour {
	
	
	//	VARIABLES
	//tint by state: off, powered, damaged, badly damaged
	public Color[] domeColour = new Color[] {
		new Color(.2f, .2f, .2f, .3f), new Color(.3f, .7f, 1f, .4f), new Color(1f, .7f, .2f, .4f), new Color(1f, .2f, .1f, .4f)
	};
	
	GameObject ai;
	Transform mesh;
	
	
	//	INITIALIZE
	public void startUp(GameObject newAi) {
		ai = newAi;
		mesh = transform.Find("MESH_dome");
		setColour(0);
	}
	void setColour(int com) {
		mesh.renderer.material.SetColor("_TintColor", domeColour[com]);
	}
	
	
	//	COMMUNICATION
	/// <summary>
	/// com 3 powers up, 4 can be targeted, 1 and 2 damage looks, 0 destroyed, 5 powers down.
	/// </summary>
	public void @event(int com) {
		if(com==3) setColour(1);
		if(com==4) GetComponent<SCR_enemyTarget>().targetable = true;
		if(com==1) setColour(2);
		if(com==2) setColour(3);
		if(com==0) {
			mesh.renderer.enabled = false;
			GetComponent<SCR_defence>().alive = false;
			GameObject lControl = GameObject.FindWithTag("GameController");
			Instantiate(lControl.GetComponent<SCR_enemySpawner>().explodeObj[3], transform.position, new Quaternion(0f, 0f, 0f, 0f));
			GameObject.FindWithTag("MainCamera").GetComponent<SCR_shaker>().shake(1.5f);
			ai.GetComponent<SCR_enemyTarget>().targetable = true;
		}
		if(com==5) setColour(0);
	}
	public void hit(Vector3 hitOrigin) {
		mesh.GetComponent<SCR_flasher>().flash(0, 1);
	}
}
