using UnityEngine;

/// <summary>
/// Makes the same terrain for a tutorial map.
/// </summary>
public class SCR_terrainGenerator : MonoBehaviour {
	
	public GameObject terrainObj;
	public float terrainScale = 4.5f;
	
	public void generate(int level) {
		GameObject terrainClone = (GameObject)Instantiate(terrainObj, Vector3.zero, Quaternion.identity);
		terrainClone.GetComponent<SCR_terrain>().startUp(level, terrainScale);
	}
}
