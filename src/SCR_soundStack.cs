using UnityEngine;

/// <summary>
/// Plays through its SCR_sound children in turn, so that sounds overlap.
/// </summary>
public class SCR_soundStack : MonoBehaviour {
	
	SCR_sound[] snd;
	int current = 0;
	
	void Awake() {
		snd = new SCR_sound[transform.childCount];
		for(int i=0;i<snd.Length;i++) snd[i] = transform.GetChild(i).GetComponent<SCR_sound>();
	}
	
	SCR_sound next() {
		current++;
		if(current>=snd.Length) current = 0;
		return snd[current];
	}
	public void playRandomDist(float xx) {
		next().playRandomDist(xx);
	}
	public void playDist(int fxSlot, float xx) {
		next().playDist(fxSlot, xx);
	}
}
