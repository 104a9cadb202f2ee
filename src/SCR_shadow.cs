using UnityEngine;

/// <summary>
/// A blob shadow on the ground under its owner. While searching it finds the ground height below
/// with a raycast; it can fade in and out, and goes once faded out.
/// </summary>
public class SCR_shadow : MonoBehaviour {
	
	
	//	VARIABLES
	float groundY = 0f;
	bool search = false;
	float alpha = 1f;
	float alphaTarget = 1f;
	
	
	//	OUTLINE
	public void startUp(float scale) {
		transform.localScale = new Vector3(scale*.1f, 1f, scale*.1f);
		display();
	}
	void Update() {
		if(alpha!=alphaTarget) {
			alpha = Mathf.MoveTowards(alpha, alphaTarget, Time.deltaTime*2f);
			display();
			if(alpha==0) Destroy(gameObject);
		}
	}
	void display() {
		renderer.material.SetColor("_TintColor", new Color(0f, 0f, 0f, alpha*.5f));
	}
	
	
	//	COMMUNICATION
	public void updatePos(Vector2 xz) {
		if(search) {
			RaycastHit hit;
			if(Physics.Raycast(new Vector3(xz.x, 50f, xz.y), -Vector3.up, out hit, 100f, 256)) groundY = hit.point.y;
		}
		transform.position = new Vector3(xz.x, groundY+.01f, xz.y);
	}
	public void setSearch(bool com) {
		search = com;
	}
	public void fadeIn() {
		alpha = 0f;
		alphaTarget = 1f;
		display();
	}
	public void fadeOut() {
		alphaTarget = 0f;
	}
}
