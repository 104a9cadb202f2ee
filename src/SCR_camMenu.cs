using UnityEngine;

/// <summary>
/// The menu camera. Mode 0 eases to the hideout pose set by setPos and setRot; mode 1 follows the
/// target over the map with x kept between the edges.
/// </summary>
public class SCR_camMenu : MonoBehaviour {
	
	
	//	VARIABLES
	//offset from the map target
	public Vector3 mapOffset = new Vector3(0f, 3.5f, -5.5f);
	public Vector3 mapRot = new Vector3(30f, 0f, 0f);
	
	Vector3 posTarget;
	Vector3 rotTarget;
	Transform target;
	int mode = 0;
	float edgeMin;
	float edgeMax;
	
	
	//	OUTLINE
	void Update() {
		if(mode==1 && target) {
			posTarget = target.position+mapOffset;
			posTarget.x = Mathf.Clamp(posTarget.x, edgeMin, edgeMax);
			rotTarget = mapRot;
		}
		transform.position = Vector3.Lerp(transform.position, posTarget, Time.deltaTime*4f);
		transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.Euler(rotTarget), Time.deltaTime*4f);
	}
	
	
	//	COMMUNICATION
	public void setPos(Vector3 pos) {
		posTarget = pos;
	}
	public void setRot(Vector3 rot) {
		rotTarget = rot;
	}
	public void forcePos() {
		transform.position = posTarget;
		transform.rotation = Quaternion.Euler(rotTarget);
	}
	public void setMode(int com) {
		mode = com;
	}
	public void setTarget(Transform t) {
		target = t;
	}
	public void setEdge(float min, float max) {
		edgeMin = min;
		edgeMax = max;
	}
}
