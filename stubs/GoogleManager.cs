// Stand-in for Google sign-in: nobody is signed in.
using UnityEngine;

public class GoogleManager : MonoBehaviour {
	private static GoogleManager s_Instance = null;
	public static GoogleManager instance
	{
		get
		{
			if(s_Instance == null)
			{
				s_Instance = FindObjectOfType(typeof(GoogleManager)) as GoogleManager;
			}
			if(s_Instance == null)
			{
				GameObject amanager = new GameObject("GoogleManager");
				s_Instance = amanager.AddComponent(typeof(GoogleManager)) as GoogleManager;
				Debug.Log("Could not locate an GoogleManager object.  AManager was Generated Automaticly.");
			}
			return s_Instance;
		}
	}

	public void authenticate() {
		Engine.broadcast("failSignInGoogle", "not signed in");
	}
}
