/*
 * Blinks a renderer between full and dimmed colour for a set number of cycles. Update advances
 * counter by counterMult each frame unless time is paused. The bright phase lasts 3 counts and the
 * dim phase 4, and flashTotal drops after each bright phase. For flashType 1 the texture is
 * removed while bright and restored while dim.
 */
using UnityEngine;

[System.Serializable]
public class SCR_flasher : MonoBehaviour {
	
	public Texture flashTex;
	
	int counter;
	int counterMult;
	int flashTotal;
	bool flashOn = false;
	int flashType;
	
	public void Awake() {
		counterMult = GameObject.FindWithTag("Main").GetComponent<SCR_main>().counterMult;
	}
	
	public void Update() {
		if (flashTotal > 0) {
			if (Time.timeScale > 0) {
				counter += counterMult;
				
				if (flashOn == true) {
					if (counter >= 3) {
						counter = 0;
						flashOn = false;
						newFlash();
						flashTotal--;
					}
				}
				
				if (flashOn == false) {
					if (counter >= 4) {
						counter = 0;
						flashOn = true;
						newFlash();
					}
				}
			}
		}
	}
	
	public void flash(int ft, int f) {
		// Restores the texture if a type 1 flash is interrupted while bright.
		if (flashOn && flashType == 1) renderer.material.mainTexture = flashTex;
		flashType = ft;
		flashTotal = f;
		flashOn = true;
		counter = 0;
		newFlash();
	}
	
	void newFlash() {
		if (flashOn == true) {
			renderer.material.SetColor("_Color", new Color(1,1,1,1));
			if (flashType == 1) renderer.material.mainTexture = null;
		} else {
			renderer.material.SetColor("_Color", new Color(1*0.588f,1*0.588f,1*0.588f,1));
			if (flashType == 1) renderer.material.mainTexture = flashTex;
		}
	}
}
