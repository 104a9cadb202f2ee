/*
 * Plays clips from fx through this object's AudioSource. Volume is vol × volMult × the distance
 * factor from the camera's getVolDist, which also supplies the pan; playDist and updateDist
 * refresh that pair from an x position, and fadeOut lowers vol over time through Update. Pitch
 * follows Time.timeScale and, when randomPitch is above zero, is scaled by a random factor on each
 * play.
 */
using UnityEngine;

[System.Serializable]
public class SCR_sound : MonoBehaviour{
	public AudioClip[] fx;
	private int fxCurrent;
	
	private GameObject main;
	private GameObject cam;
	
	private float vol = 1;
	private float volTarget = 1;
	private float volMult = 1;
	private Vector2 volDist = new Vector2(1,0);
	private float fadeSpeed;
	
	public bool pitchChanger = true;
	public float randomPitch;
	/// <summary>
	/// Centred on 1 and randomPitch wide, e.g. 0.2 gives 0.9–1.1; it is built only when randomPitch
	/// &gt; 0, the same condition under which playSound reads it.
	/// </summary>
	private float[] pitchRange;
	private float tsPrevious = 1;
	private float pitchMult = 1;
	private float pitchCurrent = 1;
	
	//initialisation
	public void Awake () {
		if(!main)findMain();
		cam = GameObject.FindWithTag("MainCamera");
	}
	
	private void findMain(){
		main = GameObject.FindWithTag("Main");
		
		if(randomPitch > 0){
			pitchRange = new float[] {1 - randomPitch * 0.5f, 1 + randomPitch * 0.5f};
		}
	}
	
	//continous updates
	public void Update () {
		if(pitchChanger && Time.timeScale != tsPrevious && Time.timeScale != 0){
			tsPrevious = Time.timeScale;
			// Time scale 0.5 gives pitch 0.75; skipping a time scale of 0 keeps the last pitch
			// while paused.
			pitchCurrent = Time.timeScale * 0.5f+0.5f;
			audio.pitch = pitchCurrent * pitchMult;
		}
		if(vol != volTarget)updateVol();
	}private void updateVol(){
		// fadeSpeed is volume per second: at 2 a fade from 1 to 0 takes 0.5 s.
		vol = Mathf.MoveTowards(vol,volTarget,Time.deltaTime * fadeSpeed);
		setVol();
	}
	
	//playing sounds
	public void playRandom() {
		fxCurrent = Random.Range(0,fx.Length);
		playSound(fxCurrent);
	}
	
	public void playRandomDist(float xx) {
		fxCurrent = Random.Range(0,fx.Length);
		playDist(fxCurrent,xx);
	}
	
	public void playOrder() {
		
		// Increments before playing, so the first call plays slot 1, then wraps to 0 after the
		// last clip.
		fxCurrent++;
		if(fxCurrent == fx.Length)fxCurrent = 0;
		playSound(fxCurrent);
	}
	
	public void playSound(int fxSlot) {
		if(!main)findMain();
		
		if(main.GetComponent<SCR_main>().fxOn){
			// Each play resets the volume to full, cancelling any fade in progress.
			vol = 1;
			volTarget = 1;
			
			
			if(randomPitch > 0){
				pitchMult = Random.Range(pitchRange[0],pitchRange[1]);
				audio.pitch = pitchCurrent * pitchMult;
			}
			
		
			audio.clip = fx[fxSlot];
			
			setVol();
			
			audio.Play();
		}
	}
	
	private void setVol(){
		audio.volume = vol * volMult * volDist.x;
		audio.pan = volDist.y;
	}
	
	public void playDist(int fxSlot, float xx) {
		if(main.GetComponent<SCR_main>().fxOn){
			volDist = cam.GetComponent<SCR_cam>().getVolDist(xx);
			playSound(fxSlot);
		}
	}
	
	public void updateDist(float xx){
		volDist = cam.GetComponent<SCR_cam>().getVolDist(xx);
		setVol();
	}
	
	public void fadeOut(float fs){
		fadeSpeed = fs;
		volTarget = 0;
		updateVol();
	}
	
	public void setVolMult(float com){
		volMult = com;
		setVol();
	}
}
