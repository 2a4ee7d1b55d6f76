using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Plays the game's sounds by name, each through its own AudioSource at the sound's place. A sound
/// that does not loop is removed on the next frame.
/// </summary>
public class SoundManager : MonoBehaviour {
	public AudioClip[] clips;
	List<GameObject> playing=new List<GameObject>();

	private static SoundManager s_Instance = null;
	public static SoundManager instance {
		get {
			if(s_Instance == null) {
				s_Instance = FindObjectOfType(typeof(SoundManager)) as SoundManager;
			}
			if(s_Instance == null) {
				GameObject obj = new GameObject("SoundManager");
				s_Instance = obj.AddComponent(typeof(SoundManager)) as SoundManager;
				Debug.Log("Could not locate an SoundManager object.  AManager was Generated Automaticly.");
			}
			return s_Instance;
		}
	}

	public void playSound(string sname,Vector3 pos,float pitch,float volume,bool loop=false,Transform parent=null) {
		AudioClip clip=null;
		if(clips!=null) {
			clip=System.Array.Find(clips,c => c.name==sname);
		}
		if(clip==null) {
			dd("SoundManager: no sound "+sname);
			return;
		}
		GameObject go=new GameObject(sname);
		go.transform.position=pos;
		if(parent!=null) {
			go.transform.SetParent(parent,true);
		}
		AudioSource source=go.AddComponent<AudioSource>();
		source.clip=clip;
		source.pitch=pitch;
		source.volume=volume;
		source.loop=loop;
		source.Play();
		if(!loop) {
			playing.Add(go);
		}
	}

	void Update() {
		foreach(GameObject go in playing) {
			Destroy(go);
		}
		playing.Clear();
	}

	void dd(string msg) {
		Debug.Log(msg);
	}
}
