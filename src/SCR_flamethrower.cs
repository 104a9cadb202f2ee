/*
 * Damages targetable defences in a cone ahead of the emitter on a timer. Update runs three phases:
 * extend for 0.35 s, then hit every 0.2 s until kill, and finally retract for 0.95 s before
 * SCR_main destroys the object. Setting the counter to 100 makes the first hit immediate.
 */
using UnityEngine;

[System.Serializable]
public class SCR_flamethrower : MonoBehaviour {
	
	int action;
	float actionCounter;
	
	int attackPower;
	float[] attackRange = new float[2];
	float attackAngle = 12.5f;
	
	public void startUp(int ap) {
		attackPower = ap;
		attackRange = new float[] {1.65f, 4.25f};
	}
	
	public void Update() {
		actionCounter += Time.deltaTime;
		// extend
		if (action == 0) {
			if (actionCounter >= 0.35f) {
				action = 1;
				actionCounter = 100;
			}
		}
		// hit
		if (action == 1) {
			if (actionCounter >= 0.2f) {
				hitDefence();
				actionCounter = 0;
			}
		}
		// retract
		if (action == 2) {
			if (actionCounter >= 0.95f) GameObject.FindWithTag("Main").GetComponent<SCR_main>().destroyObj(gameObject);
		}
	}
	
	public void kill() {
		if (action < 2) {
			action = 2;
			actionCounter = 0;
			GetComponent<ParticleEmitter>().emit = false;
		}
	}
	
	void hitDefence() {
		GameObject[] defences = GameObject.FindGameObjectsWithTag("Defence");
		if (defences.Length > 0) {
			float dist;
			Vector3 dir;
			Vector3 forw;
			float ang;
			
			for (int j = 0; j < defences.Length; j++) {
				if (defences[j].GetComponent<SCR_enemyTarget>() && defences[j].GetComponent<SCR_enemyTarget>().targetable) {
					dist = Vector2.Distance(new Vector2(defences[j].transform.position.x, defences[j].transform.position.z), new Vector2(transform.position.x, transform.position.z));
					// A hit needs the flat XZ distance inside 1.65–4.25, widened by the defence's
					// radius, and a 3D angle to forward under 12.5°; the hit origin is sent at y
					// 0.
					if (dist > attackRange[0] - defences[j].GetComponent<SCR_defence>().radius && dist < attackRange[1] + defences[j].GetComponent<SCR_defence>().radius) {
						dir = defences[j].transform.position - transform.position;
						forw = transform.forward;
						ang = Vector3.Angle(dir, forw);
						if (ang < attackAngle) defences[j].GetComponent<SCR_enemyTarget>().hit(attackPower, new Vector3(transform.position.x, 0, transform.position.z));
					}
				}
			}
		}
	}
}
