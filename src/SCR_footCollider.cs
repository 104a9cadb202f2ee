/*
 * Spawns dust and plays a footstep sound each time the foot drops below a height threshold after
 * rising above it; updateFoot must be called repeatedly with the current speed.
 */
using UnityEngine;

[System.Serializable]
public class SCR_footCollider : MonoBehaviour {
    public GameObject dustObj;

    private float threshold = 0.1f;
    
    private int soundSlot = 0;
    /// <summary>
    /// Starting true means no landing fires until the foot first rises above threshold.
    /// </summary>
    private bool collided = true;

    // Use this for initialization
    public void Awake() {
        int level = GameObject.FindWithTag("Main").GetComponent<SCR_main>().level;
        if(level >= 2 && level <= 6) {
            soundSlot = 1;
        }
    }

    public void updateFoot(Vector3 speed) {
       if (collided){
            if (transform.position.y>threshold) {
                collided = false;
      }
      }
       else {
            if (transform.position.y<threshold) {
                makeDust(speed);
                GetComponent<SCR_sound>().playSound(soundSlot);
                collided = true;
      }
      }
   }
    
    public void makeDust(Vector3 speed) {
        GameObject dust = (GameObject)Instantiate(dustObj,new Vector3(transform.position.x,0.05f,transform.position.z),new Quaternion(0,0,0,0));
        // Subtracts a fifth of speed, so speed (5,0,0) shifts the dust velocity by (-1,0,0).
        dust.GetComponent<ParticleEmitter>().worldVelocity = dust.GetComponent<ParticleEmitter>().worldVelocity-speed*0.20f;
   }
    
}
