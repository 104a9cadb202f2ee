using UnityEngine;

/// <summary>
/// Up to three energy orbs circling over the ninja.
/// </summary>
public class SCR_powerOrbHolder : MonoBehaviour {
	
	
	//	VARIABLES
	Transform[] orb;
	int orbTotal = 0;
	float angle = 0f;
	
	
	//	INITIALIZE
	void Awake() {
		orb = new Transform[] {transform.Find("orb_0"), transform.Find("orb_1"), transform.Find("orb_2")};
		display();
	}
	
	
	//	OUTLINE
	void Update() {
		angle += Time.deltaTime*120f;
		transform.rotation = Quaternion.Euler(0f, angle, 0f);
	}
	void display() {
		for(int i=0;i<orb.Length;i++) orb[i].renderer.enabled = i<orbTotal;
	}
	
	
	//	COMMUNICATION
	public void addOrb(int com) {
		orbTotal = Mathf.Clamp(orbTotal+com, 0, orb.Length);
		display();
	}
	public void updatePos(Vector3 pos) {
		transform.position = pos;
	}
}
