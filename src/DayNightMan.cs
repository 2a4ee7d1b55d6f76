/*
 * Runs a shared time-of-day clock in hours from 0 to 24 and copies it to the uSky manager's
 * Timeline every frame. The clock advances at one of three rates chosen by the current hour. Every
 * 30 to 60 seconds the master client sends its Timeline value to all other clients, which
 * overwrite their own clocks with it. setRandomTime jumps the clock to a weighted random hour.
 */
using UnityEngine;

public class DayNightMan : Photon.MonoBehaviour {
	public float tod;						//current time of day !!
	private float cinc;						//current increment
	public float dayMultiplier;
	public float nightMultiplier;
	public float sunsetMultiplier;
	
	
	public uSkyManager m_uSkyManager;
	public Color lerpedColor = Color.white;
	public float startTime=12;
	public float speed=10;
	public float inc=0.01f;
	
	//sounds
	float tsyncCount;
	AudioSource soundNightCrickets;
	AudioSource soundNightHawk;
	AudioSource soundNightOwl;
	AudioSource soundDayBirds;
	
	public AudioSource [] soundSources;
	//**************************************************************************************
	
	public static DayNightMan instance 									// INSTANCE
	{
		get 
		{
			
			if( s_Instance == null )
			{
				s_Instance = (DayNightMan)FindObjectOfType(typeof(DayNightMan));
			}	
			if( s_Instance == null )
			{
				var obj = new GameObject( "DayNightMan" );
				s_Instance = (DayNightMan)obj.AddComponent(typeof(DayNightMan));
				Debug.Log( "Could not locate an DayNightMan object.  AManager was Generated Automaticly." );
			}
			return s_Instance;

		}
	}
	private static DayNightMan s_Instance = null;

	// Use this for initialization
	void Start () {
		soundSources=this.GetComponents<AudioSource>();
		//setup startTime
		m_uSkyManager.Timeline=startTime;
		tod=startTime;
		// Schedules the first sync a random 30 to 60 seconds after start.
		tsyncCount=Time.time+UnityEngine.Random.Range(30f,60f);
	}

	// Update is called once per frame
	void Update () {
		// Before 5 or after 19 uses the night rate; 5.5 to 6.5 and 17.5 to 18.75 use the sunset
		// rate; everything else, including 5 to 5.5 and 18.75 to 19, uses the day rate. The rate
		// is hours per second, so dayMultiplier 0.01 over a 0.02 s frame adds 0.0002 hours.
		if(tod<5||tod>19) {
			cinc=Time.deltaTime*nightMultiplier;
		} else if((tod>5.5&&tod<6.5)||(tod>17.5&&tod<18.75)) {
			cinc=Time.deltaTime*sunsetMultiplier;
		} else {
			cinc=Time.deltaTime*dayMultiplier;
		}
		tod+=cinc;
		// Wraps to exactly 0, so an overshoot such as 24.02 loses its extra 0.02.
		if(tod>24) {
			tod=0;
		}
		m_uSkyManager.Timeline=tod;
		if(PhotonNetwork.isMasterClient) {
			if(Time.time>tsyncCount) {
				tsyncCount=Time.time+UnityEngine.Random.Range(30f,60f);		//tsync every 30 to 60 seconds for spatial sound engine	
				syncDayNight();
			}
		}

	}
	
	
	public void syncDayNight() {
		photonView.RPC("rpc_syncDayNight",PhotonTargets.Others, m_uSkyManager.Timeline);
	}
	/// <summary>
	/// Replaces the local clock with the master's hour; between syncs each client keeps advancing
	/// on its own frame times.
	/// </summary>
	[RPC] private void rpc_syncDayNight(float hhour) {
		tod=hhour;
		m_uSkyManager.Timeline=hhour;
	}
	
	public void setRandomTime() {
		// r runs from 0 to 99, so the branches, in order, take 4, 5, 30, 20 and 41 of the 100
		// values.
		int r=UnityEngine.Random.Range(0,100);
		float t=0;
		if(r>95) {			//5% of new days
			t=UnityEngine.Random.Range(19f,24f);
		} else if(r>90) {	//5% of new days
			t=UnityEngine.Random.Range (0f,5f);
		} else if(r>60) {   //30% of new days
			t=UnityEngine.Random.Range (5.5f,7f);	//sunrise
		} else if(r>40) {   //20% of new days
			t=UnityEngine.Random.Range (15.5f,17.5f);  //sunset
		} else if(r<=40) {   //40% of new days
			t=UnityEngine.Random.Range (7f,15.5f);
		}
		tod=t;
		m_uSkyManager.Timeline=t;
		print ("time="+t);
	}
}
