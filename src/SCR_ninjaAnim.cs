using UnityEngine;

/// <summary>
/// The ninja's animations. Clips by number: 0 idle, 1 stop, 2 run, 3 turn, 4-5 slashes, 6 cast gun,
/// 7 cast soldier, 8 cast blast.
/// </summary>
public class SCR_ninjaAnim : MonoBehaviour {
	
	
	//	VARIABLES
	string[] animArray = new string[] {"ninja_idle", "ninja_stop", "ninja_run", "ninja_turn", "ninja_slash_0", "ninja_slash_1", "ninja_castGun", "ninja_castSoldier", "ninja_castBlast"};
	int anim = -1;
	
	
	//	OUTLINE
	public void playAnim(int newAnim) {
		if(anim!=newAnim) {
			anim = newAnim;
			animation.CrossFade(animArray[anim], .1f);
		}
	}
	public void setAnimSpeed(int n, float speed) {
		animation[animArray[n]].speed = speed;
	}
	
	
	//	COMMUNICATION
	/// <summary>
	/// com 0 the wind blast's slash, 2 back to idle after a lock, 3 the victory pose.
	/// </summary>
	public void @event(int com) {
		if(com==0) {
			anim = 5;
			animation.CrossFade("ninja_blastSlash", .05f);
		}
		if(com==2) {
			anim = -1;
			playAnim(0);
		}
		if(com==3) {
			anim = -1;
			animation.CrossFade("ninja_victory", .2f);
		}
	}
	//0 the hideout pose, 1 walking on the map
	public void startUpMenu(int com) {
		if(com==0) animation.Play("ninja_hideout");
		if(com==1) playAnim(0);
	}
}
