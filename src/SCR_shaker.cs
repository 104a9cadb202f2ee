using UnityEngine;

/// <summary>
/// A random offset that dies away, for shaking the camera or a defence.
/// </summary>
public class SCR_shaker : MonoBehaviour {
	
	public Vector3 shakeOffset;
	
	float power = 0f;
	
	void Update() {
		if(power>0) {
			power = Mathf.MoveTowards(power, 0f, Time.deltaTime*2.5f);
			shakeOffset = new Vector3(Random.Range(-1f, 1f), Random.Range(-1f, 1f), Random.Range(-1f, 1f))*power*.1f;
		} else shakeOffset = Vector3.zero;
	}
	
	public void shake(float p) {
		if(p>power) power = p;
	}
	public void kill() {
		power = 0f;
		shakeOffset = Vector3.zero;
	}
}
