using UnityEngine;

/// <summary>
/// A robot's red lightning: it strikes every targetable defence near it once, then goes.
/// </summary>
public class SCR_redLightning : MonoBehaviour {
	
	public float radius = 1.6f;
	public float lifeSpan = .4f;
	
	float counter;
	
	public void startUp(int power) {
		Vector3 origin = new Vector3(transform.position.x, 0f, transform.position.z);
		foreach(GameObject d in GameObject.FindGameObjectsWithTag("Defence")) {
			SCR_enemyTarget target = d.GetComponent<SCR_enemyTarget>();
			float dist = Vector2.Distance(new Vector2(d.transform.position.x, d.transform.position.z), new Vector2(origin.x, origin.z));
			if(target && target.targetable && dist<radius+d.GetComponent<SCR_defence>().radius) target.hit(power, origin);
		}
	}
	void Update() {
		counter += Time.deltaTime;
		if(counter>=lifeSpan) Destroy(gameObject);
	}
}
