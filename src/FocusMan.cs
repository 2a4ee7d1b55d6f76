/*
 * Watches application pause and focus events, logs how long the app stayed paused, and puts
 * GameManager into the "pause" state. The public pauseReason is expected to be set before a pause
 * happens: blank means a system pause, any other value is logged, and "shop" skips the state
 * change. OnApplicationPause clears the reason on resume. Instance is found in the scene or
 * created on first access.
 */
using UnityEngine;
using System;

public class FocusMan : MonoBehaviour {
	float lostFocusTime;
	string lostFocus=string.Empty;
	string lostFocusReason = string.Empty;
	public string pauseReason = string.Empty;
	private bool systemPause = true;

	DateTime stime;
	DateTime etime;


	private static FocusMan s_Instance  = null;
	/// <summary>
	/// Searches the scene first, and only if nothing is found creates a new GameObject carrying
	/// this component, so later calls return the same object.
	/// </summary>
	public static FocusMan instance 
	{
		get
		{ 
			if(s_Instance == null) 
			{
				s_Instance =  FindObjectOfType(typeof(FocusMan)) as FocusMan; 
			}
			
			if(s_Instance == null)
			{
				GameObject amanager = new GameObject("FocusMan");
				s_Instance = amanager.AddComponent(typeof(FocusMan)) as FocusMan;
				Debug.Log("Could not locate an FocusMan object.  AManager was Generated Automaticly.");
			}
			return s_Instance;
		}
	}
	
	public void OnApplicationPause(bool paused) {

		dd("FocusMan.OnApplicationPaused="+paused+", at " + DateTime.Now + " reason=" + pauseReason);
		if (!paused) // resume!
		{
			etime= DateTime.Now;
			// Milliseconds between the pause timestamp stime and this resume.
			double ticks= (etime-stime).TotalMilliseconds;
			dd("lost focus for " + ticks + " ms");

			if (systemPause)
				print ("paused=false.......system pause");
			else
				print ("paused=false......." + pauseReason);
			systemPause= false;

			// Cleared so the next pause with no reason set counts as a system pause.
			pauseReason=string.Empty;
		}
		else
		{
			stime = DateTime.Now;

			if (pauseReason==string.Empty){
				print ("paused=true.......system pause");
				systemPause=true;
				GameManager.instance.setgameState("pause");
			}
			else{
				print ("paused=true......." + pauseReason);
				systemPause=false;
				// A "shop" pause is logged but leaves the game state unchanged.
				if (pauseReason!="shop")
					GameManager.instance.setgameState("pause");
			}
		}
	}
	public void OnApplicationFocus(bool focused) {

		dd("================== OnApplicationFocus =================");
		dd("OnApplicationFocus="+focused + ", time=" + DateTime.Now + " pauseReason=" + pauseReason + " system pause="+systemPause);
		
		if (!focused)
		{
			// Only Android pauses on lost focus, and only when no pause reason was set.
			if (aa.instance.platform=="android"){
				if (pauseReason==string.Empty){
					dd("Application focus=false, pauseReason blank");
					GameManager.instance.setgameState("pause");
				}
				else
					dd("Application focus=false, pauseReason=" + pauseReason);


			}
		}
	}

	void dd (string msg)
	{
		Debug.Log(msg);
	}
	bool hostPlayer ()
	{
		return true;
	}

}
