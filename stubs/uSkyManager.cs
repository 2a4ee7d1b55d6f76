// Stand-in for the uSky sky asset: nothing is drawn, it keeps the hour of day.
using UnityEngine;

public class uSkyManager : MonoBehaviour
{
	public float Timeline;
}
