using UnityEngine;

/// <summary>
/// Lays the stage's ground: blocks of the given scale, their tops at y 0, over the 6 x 5 map and
/// one ring more, so the spawn points half a block outside the map stand on ground. The playable
/// middle, the map's outer ring and the ring beyond get the level's ground, edge and road textures.
/// </summary>
public class SCR_terrain : MonoBehaviour {
	
	
	//	VARIABLES
	public GameObject blockObj;
	public int[] mapUnits = new int[] {6, 5};
	
	
	//	OUTLINE
	public void startUp(int level, float scale) {
		SCR_levelSetup setup = GameObject.FindWithTag("GameController").GetComponent<SCR_levelSetup>();
		int w = mapUnits[0]+2;
		int h = mapUnits[1]+2;
		for(int i=0;i<w;i++) {
			for(int j=0;j<h;j++) {
				Vector3 pos = new Vector3((i-(w-1)*.5f)*scale, -scale*.5f, (j-(h-1)*.5f)*scale);
				GameObject block = (GameObject)Instantiate(blockObj, pos, new Quaternion(0f, 0f, 0f, 0f));
				block.transform.localScale = new Vector3(scale, scale, scale);
				block.transform.parent = transform;
				Texture[] tex = setup.groundTex;
				if(i==1 || j==1 || i==w-2 || j==h-2) tex = setup.edgeTex;
				if(i==0 || j==0 || i==w-1 || j==h-1) tex = setup.roadTex;
				block.renderer.material.mainTexture = tex[level];
			}
		}
	}
}
