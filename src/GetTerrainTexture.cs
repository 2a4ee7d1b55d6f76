/*
 * Maps a world point to a cell of the active terrain's alphamap and returns the name of the splat
 * texture with the largest weight there. One static instance is found or created on first use.
 */
using UnityEngine;

/// <summary>
/// Names the terrain texture that weighs most at a point of the active terrain.
/// </summary>
public class GetTerrainTexture : MonoBehaviour {
	private static GetTerrainTexture s_Instance = null;
	public static GetTerrainTexture instance {
		get {
			if(s_Instance == null) {
				s_Instance = FindObjectOfType(typeof(GetTerrainTexture)) as GetTerrainTexture;
			}
			if(s_Instance == null) {
				GameObject obj = new GameObject("GetTerrainTexture");
				s_Instance = obj.AddComponent(typeof(GetTerrainTexture)) as GetTerrainTexture;
				Debug.Log("Could not locate an GetTerrainTexture object.  AManager was Generated Automaticly.");
			}
			return s_Instance;
		}
	}

	public string textureAtPoint(Vector3 pos) {
		Terrain terrain=Terrain.activeTerrain;
		TerrainData data=terrain.terrainData;
		Vector3 tpos=terrain.transform.position;
		// The offset from the terrain's origin, as a fraction of its size, scaled to the alphamap:
		// with size 100 and width 2, an x of 60 gives cell 1.
		int mapX=(int)((pos.x-tpos.x)/data.size.x*data.alphamapWidth);
		int mapZ=(int)((pos.z-tpos.z)/data.size.z*data.alphamapHeight);
		float[,,] splat=data.GetAlphamaps(mapX,mapZ,1,1);
		int best=0;
		// A tie keeps the lower layer, so equal weights name layer 0.
		for(int i=1;i<splat.GetLength(2);i++) {
			if(splat[0,0,i]>splat[0,0,best]) {
				best=i;
			}
		}
		return data.splatPrototypes[best].texture.name;
	}
}
