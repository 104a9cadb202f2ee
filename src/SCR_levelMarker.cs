using UnityEngine;

/// <summary>
/// A stage select marker that eases its scale and tint toward a target. Locked markers stay red and
/// never highlight.
/// </summary>
public class SCR_levelMarker : MonoBehaviour {
	
	//	VARIABLES
	float scaleDefault = 5f;
	float scale = 1f;
	float scaleTarget = 1f;
	
	public int id;
	bool alive = true;
	Vector3 colour;
	Vector3 colourTarget;
	Vector3[] colourArray = new Vector3[3];
	
	//	OUTLINE
	public void startUp(int com, int unlocked) {
		id = com;
		colourArray = new Vector3[] {
			new Vector3(0f, .463f, .8f), //regular
			new Vector3(.514f, 1f, .208f), //selected
			new Vector3(.494f, 0f, 0f) //disabled
		};
		colourTarget = colourArray[0];
		// Markers with an id above unlocked are disabled until a later startUp finds them unlocked.
		alive = true;
		if(id>unlocked) {
			alive = false;
			colourTarget = colourArray[2];
		}
		// Starting at the target colour avoids a fade-in on first display.
		colour = colourTarget;
		//update display
		displayScale();
		displayColour();
	}
	void Update () {
		//lerp scale to target
		if(scale!=scaleTarget) {
			// MoveTowards lands exactly on the target, so this stops running once it gets there.
			// The colour Lerp below never settles exactly and updates every frame.
			scale = Mathf.MoveTowards(scale, scaleTarget, Time.deltaTime * 3.5f);
			displayScale();
		}
		//lerp colour to target
		colour = Vector3.Lerp(colour, colourTarget, Time.deltaTime * 2.5f);
		displayColour();
	}
	
	//update scale
	void displayScale() {
		float size = scale*scaleDefault;
		// Only x and z scale. When highlighted, 1.3 × 5 gives 6.5.
		transform.localScale = new Vector3(size, 1f, size);
	}
	void displayColour() {
		renderer.material.SetColor("_TintColor", new Color(colour.x, colour.y, colour.z, 0.5f));
	}
	
	//	COMMUNICATION
	public void highlight(bool com) {
		if(alive) {
			if(com) {
				scaleTarget = 1.3f;
				colourTarget = colourArray[1];
			} else {
				scaleTarget = 1f;
				colourTarget = colourArray[0];
			}
		}
	}
}
