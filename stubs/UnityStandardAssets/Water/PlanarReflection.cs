// Stand-in for the Standard Assets planar reflection renderer: nothing is drawn, it keeps the tile being rendered.
using UnityEngine;

namespace UnityStandardAssets.Water
{
	public class PlanarReflection : MonoBehaviour
	{
		public Transform tile;
		public Camera cam;

		public void WaterTileBeingRendered(Transform tile, Camera cam) {
			if (this.tile != tile || this.cam != cam) Debug.Log("PlanarReflection renders " + tile.name + " for camera " + cam);
			this.tile = tile;
			this.cam = cam;
		}
	}
}
