using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The ninja's wind blast: it widens as it moves forward and hits every targetable robot it
/// reaches once, throwing it back, then goes.
/// </summary>
public class SCR_windBlast : MonoBehaviour {
	
	
	//	VARIABLES
	public float speed = 10f;
	public float lifeSpan = .6f;
	public float force = 12f;
	
	GameObject player;
	int damage;
	Vector3 origin;
	float counter;
	//robots hit so far
	List<GameObject> hitList = new List<GameObject>();
	
	
	//	INITIALIZE
	public void startUp(int lvl, GameObject p) {
		player = p;
		// For example level 3 gives 150 + 150 = 300.
		damage = 150+lvl*50;
		origin = new Vector3(p.transform.position.x, 0f, p.transform.position.z);
	}
	
	
	//	OUTLINE
	void Update() {
		counter += Time.deltaTime;
		transform.position += transform.forward*speed*Time.deltaTime;
		float reach = Vector3.Distance(origin, new Vector3(transform.position.x, 0f, transform.position.z));
		float width = .5f+counter*4f;
		transform.localScale = new Vector3(width, 1f, 1f);
		foreach(GameObject e in GameObject.FindGameObjectsWithTag("Enemy")) {
			SCR_enemy enemy = e.GetComponent<SCR_enemy>();
			if(enemy.targetable && !hitList.Contains(e)) {
				Vector3 rel = new Vector3(e.transform.position.x, 0f, e.transform.position.z)-origin;
				float f = Vector3.Dot(rel, transform.forward);
				float side = Mathf.Abs(Vector3.Dot(rel, transform.right));
				if(f>0 && f<=reach && side<width*.5f+enemy.hitRadius) {
					hitList.Add(e);
					enemy.hit(damage, force, origin, 5, player, hitList.Count-1);
				}
			}
		}
		if(counter>=lifeSpan) Destroy(gameObject);
	}
}
