using UnityEngine;

/// <summary>
/// What robots and the ninja's placement check read of a defence: whether it still stands, its
/// radius on the ground and the height to aim at.
/// </summary>
public class SCR_defence : MonoBehaviour {
	
	public bool alive = true;
	public float radius;
	public float yMiddle;
}
