/*
 * Looks up the stage light's colour and intensity in two parallel ten-entry tables, both indexed
 * by the level passed to startUp.
 */
using UnityEngine;

/// <summary>
/// The stage's light, its colour and intensity by level.
/// </summary>
public class SCR_light : MonoBehaviour {
	
	public Color[] lightColour = new Color[] {
		new Color(1f, .96f, .9f), new Color(1f, .95f, .85f), new Color(.55f, .6f, .9f), new Color(1f, .85f, .7f), new Color(.6f, .65f, .95f),
		new Color(.5f, .55f, .85f), new Color(1f, .8f, .65f), new Color(1f, .75f, .6f), new Color(.9f, .9f, 1f), new Color(1f, .45f, .35f)
	};
	public float[] lightIntensity = new float[] {.6f, .6f, .4f, .55f, .4f, .35f, .5f, .55f, .6f, .5f};
	
	/// <summary>
	/// Level must be 0 to 9, and one level's colour and intensity share an index.
	/// </summary>
	public void startUp(int level) {
		light.color = lightColour[level];
		light.intensity = lightIntensity[level];
	}
}
