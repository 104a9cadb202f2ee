using UnityEngine;

[System.Serializable]
public class SCR_footCollider : MonoBehaviour {
    public GameObject dustObj;

    private float threshold;
    
    private int soundSlot = 0;
    /// <summary>
    /// True at start, so nothing fires before the foot first lifts.
    /// </summary>
    private bool collided = true;

    public SCR_footCollider() {
        threshold = 0.1f;
    }

    // Use this for initialization
    public new virtual void Awake() {
        int level = GameObject.FindWithTag("Main").GetComponent<SCR_main>().level;
        // Levels 2 to 6 inclusive use slot 1.
        if(level >= 2 && level <= 6) {
            this.soundSlot = 1;
        }
    }

    /// <summary>
    /// A landing needs the foot above threshold, then below it, so each step gives one puff and one
    /// sound.
    /// </summary>
    public virtual void updateFoot(UnityEngine.Vector3 speed) {
       if (this.collided){
            if (((UnityEngine.Component)this).transform.position.y>this.threshold) {
                this.collided = false;
      }
      }
       else {
            if (((UnityEngine.Component)this).transform.position.y<this.threshold) {
                this.makeDust(speed);
                ((UnityEngine.Component)this).GetComponent<SCR_sound>().playSound(this.soundSlot);
                this.collided = true;
      }
      }
   }
    
    public virtual void makeDust(UnityEngine.Vector3 speed) {
        // The puff sits at height 0.05, and a speed of (5,0,0) shifts its velocity by (-1,0,0).
        UnityEngine.GameObject dust = (UnityEngine.GameObject)UnityEngine.Object.Instantiate((UnityEngine.Object)this.dustObj,new UnityEngine.Vector3(((UnityEngine.Component)this).transform.position.x,0.05f,((UnityEngine.Component)this).transform.position.z),new UnityEngine.Quaternion(0,0,0,0));
        dust.GetComponent<UnityEngine.ParticleEmitter>().worldVelocity = dust.GetComponent<UnityEngine.ParticleEmitter>().worldVelocity-speed*0.20f;
   }
    
    public virtual void Main() {
    }
    
}
