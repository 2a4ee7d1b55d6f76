/*
 * Passes each render of this water tile on to a PlanarReflection and a WaterBase. Each is taken
 * from the parent transform when one exists, otherwise from this object. ExecuteInEditMode lets
 * this run in the editor too.
 */
using UnityEngine;

namespace UnityStandardAssets.Water
{
	[ExecuteInEditMode]
	public class WaterTile : MonoBehaviour
	{
		public PlanarReflection reflection;
		public WaterBase waterBase;

		public void Start()
		{
			AcquireComponents();
		}

		private void AcquireComponents()
		{
			// Searches only when the field was left unassigned.
			if(!reflection){
				if( transform.parent ) {
					reflection = transform.parent.GetComponent<PlanarReflection>();
				}
				else {
					reflection = transform.GetComponent<PlanarReflection>();
				}
			}
			
			if( !waterBase ) {
				if( transform.parent ) {
					waterBase = transform.parent.GetComponent<WaterBase>();
				}
				else {
					waterBase = transform.GetComponent<WaterBase>();
				}
			}
		}

		public void OnWillRenderObject()
		{
			// Camera.current is the camera now rendering this tile.
			if( reflection )
				reflection.WaterTileBeingRendered( transform, Camera.current );
			if( waterBase )
				waterBase.WaterTileBeingRendered (transform, Camera.current);
		}
	}
}
