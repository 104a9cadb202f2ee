/*
 * Holds hit points for an object carrying SCR_dome, SCR_ai or SCR_soldier and reports damage to
 * that component. Awake picks the type and starting hp, and a later check wins if several are
 * present. hit lowers hp unless indestructable, crosses the two-thirds and one-third thresholds at
 * most once each, and stops targeting at zero.
 */
using UnityEngine;

[System.Serializable]
public class SCR_enemyTarget : MonoBehaviour {
	
	public bool targetable;
	
	int hp;
	bool hpLow;
	int hpLowLimit;
	int hpState;
	int[] hpLimit = new int[2];
	int type;
	bool indestructable;
	
	public void Awake() {
		if (GetComponent<SCR_dome>()) {
			type = 0;
			hp = 50;
		}
		if (GetComponent<SCR_ai>()) {
			type = 1;
			hp = 1;
		}
		if (GetComponent<SCR_soldier>()) {
			type = 2;
			hp = 100;
		}
		setHPLimit();
	}
	
	void setHPLimit() {
		float maxHP = hp;
		// e.g. hp 50 gives limits 33 and 17; hp 100 gives 67 and 33.
		hpLimit[0] = (int)Mathf.Round(maxHP * 0.6667f);
		hpLimit[1] = (int)Mathf.Round(maxHP * 0.3332f);
	}
	
	public void Update() {
		
	}
	
	public void hit(int damage, Vector3 hitOrigin) {
		
		if (targetable) {
			if (!indestructable) hp -= damage;
			
			// Checked in sequence, so one large hit can pass both thresholds in a single call.
			if (hpState == 0 && hp < hpLimit[0]) {
				hpState = 1;
				if (type == 0) GetComponent<SCR_dome>().@event(1);
			}
			if (hpState == 1 && hp < hpLimit[1]) {
				hpState = 2;
				if (type == 0) GetComponent<SCR_dome>().@event(2);
				if (type == 2) GetComponent<SCR_soldier>().@event(0);
			}
			if (hp <= 0) {
				hp = 0;
				targetable = false;
				
				if (type == 0) GetComponent<SCR_dome>().@event(0);
				if (type == 1) GetComponent<SCR_ai>().hit(hitOrigin);
				if (type == 2) GetComponent<SCR_soldier>().@event(1);
			} else {
				if (type == 0) GetComponent<SCR_dome>().hit(hitOrigin);
				if (type == 2) GetComponent<SCR_soldier>().hit(hitOrigin);
			}
		}
	}
	
	/// <summary>
	/// Recomputes the thresholds but keeps hpState.
	/// </summary>
	public void setMaxHP(int newHP) {
		hp = newHP;
		setHPLimit();
	}
	
	public void makeIndestructable() {
		indestructable = true;
	}
}
