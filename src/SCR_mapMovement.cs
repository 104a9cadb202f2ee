using UnityEngine;

/// <summary>
/// Walks a figure along the stage map. type 0 is the ninja, whose follower (the map ai) trails it;
/// type 1 is the ai. When the ninja reaches its target it tells SCR_menu.
/// </summary>
public class SCR_mapMovement : MonoBehaviour {
	
	
	//	VARIABLES
	int type;
	GameObject follower;
	float posTarget;
	float speed = 3f;
	//the follower keeps this far behind
	float followDist = .8f;
	bool walking = false;
	
	
	//	INITIALIZE
	public void startUp(int t, GameObject f) {
		type = t;
		follower = f;
		posTarget = transform.position.x;
	}
	
	
	//	OUTLINE
	void Update() {
		if(walking) {
			float x = Mathf.MoveTowards(transform.position.x, posTarget, Time.deltaTime*speed);
			transform.position = new Vector3(x, transform.position.y, transform.position.z);
			if(x==posTarget) {
				walking = false;
				if(type==0) {
					GetComponent<SCR_ninjaAnim>().playAnim(0);
					GameObject.FindWithTag("GameController").GetComponent<SCR_menu>().@event(0);
				}
			}
		}
	}
	
	
	//	COMMUNICATION
	public void setPos(float x) {
		posTarget = x;
		walking = false;
		transform.position = new Vector3(x, transform.position.y, transform.position.z);
		if(follower) follower.GetComponent<SCR_mapMovement>().setPos(x-followDist);
	}
	public void setPosTarget(float x) {
		float dir = Mathf.Sign(x-transform.position.x);
		posTarget = x;
		walking = true;
		transform.rotation = Quaternion.Euler(0f, 90f*dir, 0f);
		if(type==0) GetComponent<SCR_ninjaAnim>().playAnim(2);
		if(follower) follower.GetComponent<SCR_mapMovement>().setPosTarget(x-followDist*dir);
	}
}
