using UnityEngine;

/// <summary>
/// The stage camera. Once the intro is over it follows the target from above and behind, with x
/// kept inside the edge, plus the shaker's offset. While a SCR_camDynamic runs this is disabled.
/// </summary>
public class SCR_cam : MonoBehaviour {
	
	
	//	VARIABLES
	//offset from the target
	public Vector3 offset = new Vector3(0f, 9f, -7.5f);
	public Vector3 rot = new Vector3(50f, 0f, 0f);
	//distance at which sounds fall silent
	public float hearingDist = 16f;
	
	Transform target;
	bool following = false;
	float edge;
	Vector3 pos;
	
	
	//	INITIALIZE
	public void startUp(Transform t, int lvl) {
		target = t;
		pos = getPos();
		transform.position = pos;
		transform.rotation = Quaternion.Euler(rot);
	}
	public void setEdge(float e) {
		edge = e;
	}
	
	
	//	OUTLINE
	void Update() {
		if(following && target) pos = Vector3.Lerp(pos, getPos(), Time.deltaTime*5f);
		transform.position = pos+GetComponent<SCR_shaker>().shakeOffset;
		transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.Euler(rot), Time.deltaTime*5f);
	}
	Vector3 getPos() {
		Vector3 p = target.position+offset;
		p.x = Mathf.Clamp(p.x, -edge, edge);
		return p;
	}
	
	
	//	COMMUNICATION
	//0: the intro is over
	public void @event(int com) {
		if(com==0) following = true;
	}
	/// <summary>
	/// Volume 0 to 1, falling with distance from the camera's x, and pan -1 to 1.
	/// </summary>
	public Vector2 getVolDist(float x) {
		float d = x-transform.position.x;
		return new Vector2(Mathf.Clamp01(1f-Mathf.Abs(d)/hearingDist), Mathf.Clamp(d/(hearingDist*.5f), -1f, 1f));
	}
}
