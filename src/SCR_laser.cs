using UnityEngine;

/// <summary>
/// A laser bolt flying along its forward. Type 0 (the soldier's) hits the first targetable robot it
/// reaches; types 1 and 2 (the robots') hit the first targetable defence. It goes on a hit or once
/// past the map edge.
/// </summary>
public class SCR_laser : MonoBehaviour {
	
	
	//	VARIABLES
	public float speed = 16f;
	//how close counts as a hit, beside the target's own radius
	public float hitRadius = .2f;
	
	int type;
	GameObject owner;
	Vector2 edge;
	int power;
	
	
	//	INITIALIZE
	public void startUp(int t, GameObject o, Vector2 e, int p) {
		type = t;
		owner = o;
		edge = e;
		power = p;
	}
	
	
	//	OUTLINE
	void Update() {
		transform.position += transform.forward*speed*Time.deltaTime;
		Vector3 pos = transform.position;
		if(type==0) hitEnemy();
		else hitDefence();
		//past the edge or into the ground
		if(Mathf.Abs(pos.x)>edge.x+2f || Mathf.Abs(pos.z)>edge.y+2f || pos.y<0) Destroy(gameObject);
	}
	float groundDist(Transform t) {
		return Vector2.Distance(new Vector2(t.position.x, t.position.z), new Vector2(transform.position.x, transform.position.z));
	}
	void hitEnemy() {
		foreach(GameObject e in GameObject.FindGameObjectsWithTag("Enemy")) {
			SCR_enemy enemy = e.GetComponent<SCR_enemy>();
			if(enemy.targetable && groundDist(e.transform)<enemy.hitRadius+hitRadius) {
				enemy.hit(power, 0f, transform.position, 2, owner, 0);
				Destroy(gameObject);
				return;
			}
		}
	}
	void hitDefence() {
		foreach(GameObject d in GameObject.FindGameObjectsWithTag("Defence")) {
			SCR_enemyTarget target = d.GetComponent<SCR_enemyTarget>();
			if(target && target.targetable && groundDist(d.transform)<d.GetComponent<SCR_defence>().radius+hitRadius) {
				target.hit(power, transform.position);
				Destroy(gameObject);
				return;
			}
		}
	}
}
