using UnityEngine;

/// <summary>
/// Builds the terrain and works out the map edge. SCR_level reads edge and the prefabs from this
/// component before destroying it.
/// </summary>
public class SCR_levelSetup : MonoBehaviour {
	
	
	//	VARIABLES
	//level objects
	public GameObject terrainObj;
	public GameObject playerObj;
	public GameObject aiObj;
	public GameObject domeObj;
	public GameObject[] skyObj;
	public GameObject distantObj;
	public GameObject lightObj;
	public GameObject mainframeObj;
	
	//terrain textures
	public Texture[] edgeTex;
	public Texture[] groundTex;
	public Texture[] elevatedTex;
	public Texture[] blockTex;
	public Texture[] roadTex;
	public Texture[] distantTex;
	public Texture[] skyTex;
	
	//map size
	public Vector2 mapSize;
	//map block size
	public float terrainScale;
	//current map edge position
	public Vector2 edge;
	
	
	//	OUTLINE
	public void startUp(int level) {
		//map size
		int[] size = new int[] {6, 5};
		// The outer ring of blocks is excluded. 6×5 blocks gives 4×3, times 4.5 = 18 × 13.5.
		mapSize = new Vector2(size[0]-2, size[1]-2);
		//map block scale
		float scale = 4.5f;
		//adjust map size towards scale factor
		mapSize *= scale;
		
		//level terrain
		GameObject terrainClone = (GameObject)Instantiate(terrainObj, Vector3.zero, Quaternion.identity);
		terrainClone.GetComponent<SCR_terrain>().startUp(level, scale);
		// edge is half the playable size, 9 × 6.75, so walls sit at ±edge.
		edge = new Vector2(mapSize.x*.5f, mapSize.y*.5f);
		//change camera edge target
		GameObject cam = GameObject.FindWithTag("MainCamera");
		// The camera only gets the x edge.
		if(cam.GetComponent<SCR_cam>()) cam.GetComponent<SCR_cam>().setEdge(edge.x);
		//enemy spawner
		if(GetComponent<SCR_enemySpawner>()) GetComponent<SCR_enemySpawner>().startUp(level, size, scale, edge);
	}
}
