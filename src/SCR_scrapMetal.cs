/*
 * Gives a debris piece its mesh, texture, a random launch speed and spin, then moves it each frame
 * under gravity with ground bounces, fading it until it is destroyed after lifeSpan.
 */
using UnityEngine;

/// <summary>
/// A piece of a destroyed robot: thrown out, it falls, bounces and fades away.
/// </summary>
public class SCR_scrapMetal : MonoBehaviour {
	
	public float grav = 19f;
	public float lifeSpan = 2f;
	
	Vector3 speed;
	Vector3 spin;
	float counter;
	
	public void startUp(Vector3 dir, Mesh mesh, Texture tex) {
		GetComponent<MeshFilter>().mesh = mesh;
		renderer.material.mainTexture = tex;
		speed = dir*Random.Range(3f, 6f);
		spin = new Vector3(Random.Range(-360f, 360f), Random.Range(-360f, 360f), 0f);
	}
	void Update() {
		counter += Time.deltaTime;
		speed.y -= grav*Time.deltaTime;
		Vector3 pos = transform.position+speed*Time.deltaTime;
		//bounce
		if(pos.y<0) {
			pos.y = 0;
			// A fall at speed 5 rebounds upward at 2, and ground speed keeps 70% on each bounce.
			speed.y *= -.4f;
			speed.x *= .7f;
			speed.z *= .7f;
		}
		transform.position = pos;
		transform.Rotate(spin*Time.deltaTime);
		float alpha = Mathf.Clamp01((lifeSpan-counter)*2f);
		renderer.material.SetColor("_Color", new Color(.6f, .6f, .6f, alpha));
		if(counter>=lifeSpan) Destroy(gameObject);
	}
}
