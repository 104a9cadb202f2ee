/*
 * Moves a trail to a point offset from a blade each frame and copies the blade's rotation, while
 * the tint's alpha fades from half to zero over lifeSpan seconds; at zero the trail destroys
 * itself.
 */
using UnityEngine;

/// <summary>
/// A blade's trail: it follows the blade for its life, fading.
/// </summary>
public class SCR_attackTrail : MonoBehaviour {
	
	Transform blade;
	Vector3 offset;
	float life;
	float lifeSpan;
	Color colour;
	
	public void startUp(Transform t, Vector3 tOffset, float lifeSpan, string col, float sc) {
		blade = t;
		offset = tOffset;
		life = lifeSpan;
		this.lifeSpan = lifeSpan;
		colour = new Color(.3f, .7f, 1f, 1f);
		if(col=="red") colour = new Color(1f, .2f, .1f, 1f);
		transform.localScale = new Vector3(sc, sc, sc);
		// The trail is placed and tinted at once, so it is not drawn for a frame at its spawn
		// point.
		Update();
	}
	void Update() {
		if(blade) {
			transform.position = blade.TransformPoint(offset);
			transform.rotation = blade.rotation;
		}
		life -= Time.deltaTime;
		// The alpha is half the share of life left: with lifeSpan 0.4 and life 0.1, it is 0.25 ×
		// 0.5 = 0.125.
		renderer.material.SetColor("_TintColor", new Color(colour.r, colour.g, colour.b, Mathf.Clamp01(life/lifeSpan)*.5f));
		if(life<=0) Destroy(gameObject);
	}
}
