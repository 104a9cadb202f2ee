/*
 * Places a points label at a world position's viewport spot, then lifts and fades it, destroying
 * it after lifeSpan seconds.
 */
using UnityEngine;

/// <summary>
/// "+points" on screen where a robot fell; it rises and fades.
/// </summary>
public class SCR_points : MonoBehaviour {
	
	public float lifeSpan = 1f;
	
	Vector3 pos;
	float counter;
	
	public void startUp(int points, Vector3 worldPos) {
		pos = Camera.main.WorldToViewportPoint(worldPos);
		guiText.text = "+" + points;
		guiText.anchor = TextAnchor.MiddleCenter;
		guiText.fontSize = (int)(Screen.height*.04f);
		transform.position = new Vector3(pos.x, pos.y, 0f);
	}
	void Update() {
		counter += Time.deltaTime;
		transform.position = new Vector3(pos.x, pos.y+counter*.08f, 0f);
		// Alpha holds at 1 until a third of a second remains; at counter .8 of a lifeSpan of 1 it
		// is .6.
		guiText.color = new Color(1f, .85f, .1f, Mathf.Clamp01((lifeSpan-counter)*3f));
		if(counter>=lifeSpan) Destroy(gameObject);
	}
}
