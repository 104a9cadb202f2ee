using UnityEngine;

/// <summary>
/// The objects the ninja makes for itself in a stage.
/// </summary>
public class SCR_ninjaSetup : MonoBehaviour {
	
	public GameObject powerOrbHolderObj;
	public GameObject spotLightObj;
	public Texture spotLightDimTex;
}
