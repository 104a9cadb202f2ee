using UnityEngine;

/// <summary>
/// Holds input back while the application is in the background.
/// </summary>
public class SCR_pauser : MonoBehaviour {
	
	public bool paused = false;
	
	void OnApplicationPause(bool pause) {
		paused = pause;
	}
	
	public void @event(int com) {
		if(com==0) paused = false;
	}
}
