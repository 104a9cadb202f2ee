using UnityEngine;

/// <summary>
/// The torrent gun's beam from the gun to its target, hitting the target every 0.2 s until it is
/// killed, when it fades out. Its sound is a SCR_soundLoop.
/// </summary>
public class SCR_torrentBeam : MonoBehaviour {
	
	
	//	VARIABLES
	public float hitTime = .2f;
	public float force = .5f;
	
	int power;
	float width;
	GameObject gun;
	GameObject target;
	float counter;
	float alpha = 1f;
	bool dying = false;
	
	
	//	INITIALIZE
	public void startUp(int p, float w, int type) {
		power = p;
		width = w;
		GetComponent<SCR_soundLoop>().startUp(type);
	}
	public void startAttack(GameObject g, GameObject t) {
		gun = g;
		target = t;
		counter = 0;
		GetComponent<SCR_soundLoop>().playSound();
	}
	
	
	//	OUTLINE
	void Update() {
		if(dying) {
			alpha = Mathf.MoveTowards(alpha, 0f, Time.deltaTime*4f);
			if(alpha==0) Destroy(gameObject);
		} else if(target) {
			counter += Time.deltaTime;
			if(counter>=hitTime) {
				counter -= hitTime;
				SCR_enemy enemy = target.GetComponent<SCR_enemy>();
				if(enemy.targetable) enemy.hit(power, force, new Vector3(gun.transform.position.x, 0f, gun.transform.position.z), 3, gun, 0);
			}
		}
		renderer.material.SetColor("_TintColor", new Color(.5f, .8f, 1f, alpha*.5f));
	}
	
	
	//	COMMUNICATION
	//stretches the beam from origin to the target
	public void updateBeam(Vector3 origin) {
		transform.position = origin;
		if(target) {
			Vector3 d = target.transform.position+Vector3.up*.5f-origin;
			if(d!=Vector3.zero) transform.rotation = Quaternion.LookRotation(d);
			transform.localScale = new Vector3(width, width, d.magnitude);
		}
	}
	public void kill() {
		dying = true;
		GetComponent<SCR_soundLoop>().fadeOut();
	}
}
