using UnityEngine;

/// <summary>
/// A defence's look once it has formed, and the effect made as it appears.
/// </summary>
public class SCR_defenceSetup : MonoBehaviour {
	
	public Material defenceMat;
	public Texture defenceTex;
	public GameObject spawnEffectObj;
}
