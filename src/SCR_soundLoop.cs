/*
 * Keeps a sound running by alternating two child AudioSources, fx0 and fx1, starting the other one
 * every duration seconds, with volume scaled by the camera's distance factor and a fade
 * multiplier. startUp must run first to find the children and read duration and base volume from
 * tables indexed by com. playSound raises the fade to full and begins the alternation if idle;
 * fadeOut lowers it at 1.5 per second, and both sources stop once it reaches zero.
 */
using UnityEngine;

[System.Serializable]
public class SCR_soundLoop : MonoBehaviour{
	
	private GameObject main;
	private Transform cam;
	private Transform[] snd = new Transform[2];
	private int slot;
	private float counter;
	private float duration;
	private float volBase;
	private float volFade;
	private float volFadeTarget;
	private float volFadeSpeed = 1.5f;
	private Vector2 volDist = new Vector2(1,0);
	private bool playing;
	
	public void startUp(int com){
		main = GameObject.FindWithTag("Main");
		cam = GameObject.FindWithTag("MainCamera").transform;
		snd[0] = transform.Find("fx0");
		snd[1] = transform.Find("fx1");
		
		float[] durationArray = new float[] {0.5f};
		float[] volArray = new float[] {1.0f};
		
		duration = durationArray[com];
		volBase = volArray[com];
	}
	
	public void playSound(){
		if(main.GetComponent<SCR_main>().fxOn){
			volFadeTarget = 1;
			volFade = 1;
			updateDist();
			updateVol();
			// When already playing, only the volume is restored and the sequence is not restarted,
			// so a call during a fade-out cancels it.
			if(!playing){
				playing = true;
				slot = 0;
				counter = 0;
				snd[0].audio.Play();
			}
		}
	}
	
	public void Update(){
		if(playing){
			counter+= Time.deltaTime;
			if(counter >= duration){
				// Subtracting duration instead of zeroing keeps the overshoot, so restarts do not
				// drift later over time.
				counter-= duration;
				slot ++;
				if(slot == 2)slot = 0;
				snd[slot].audio.Play();
			}
			updateDist();
			if(volFade != volFadeTarget){
				volFade = Mathf.MoveTowards(volFade,volFadeTarget,Time.deltaTime * volFadeSpeed);
				// From full volume the fade reaches zero after about 0.67 s, which is when the
				// loop ends.
				if(volFadeTarget == 0 && volFade == 0){
					playing = false;
					snd[0].audio.Stop();
					snd[1].audio.Stop();
				}
			}
			updateVol();
		}
	}
	private void updateDist(){
		volDist = cam.GetComponent<SCR_cam>().getVolDist(transform.position.x);
	}
	
	private void updateVol(){
		float vol = volBase * volDist.x * volFade;
		snd[0].audio.volume = vol;
		snd[1].audio.volume = vol;
		snd[0].audio.pan = volDist.y;
		snd[1].audio.pan = volDist.y;
	}
	
	public void fadeOut(){
		volFadeTarget = 0;
	}
}
