using UnityEngine;

/// <summary>
/// An airstrike: it falls from where it was made, and as it reaches the robots it hits every
/// targetable one near the impact, then goes. The blast is at its own position, just above the
/// ground.
/// </summary>
public class SCR_missile : MonoBehaviour {
	
	public float speed = 18f;
	public float radius = 2.5f;
	public int damage = 250;
	//height of the impact
	public float impactY = .5f;
	
	void Update() {
		transform.position += transform.forward*speed*Time.deltaTime;
		if(transform.position.y<=impactY) explode();
	}
	void explode() {
		Vector3 impact = new Vector3(transform.position.x, 0f, transform.position.z);
		int n = 0;
		foreach(GameObject e in GameObject.FindGameObjectsWithTag("Enemy")) {
			SCR_enemy enemy = e.GetComponent<SCR_enemy>();
			float dist = Vector2.Distance(new Vector2(e.transform.position.x, e.transform.position.z), new Vector2(impact.x, impact.z));
			if(enemy.targetable && dist<radius+enemy.hitRadius) {
				enemy.hit(damage, 0f, transform.position, 6, gameObject, n);
				n++;
			}
		}
		GameObject lControl = GameObject.FindWithTag("GameController");
		lControl.GetComponent<SCR_enemySpawner>().createImpact(2, 2f, impact);
		GameObject.FindWithTag("MainCamera").GetComponent<SCR_shaker>().shake(1f);
		Destroy(gameObject);
	}
}
