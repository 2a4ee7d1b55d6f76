using UnityEngine;

/// <summary>
/// What the menu hands on to the game level: the game, the mode, the intent and the room. Kept across levels.
/// </summary>
public class photonVars : MonoBehaviour {
	public string gameName;
	public string gameVersion;
	public string gameMode=string.Empty;
	public string photonIntent=string.Empty;
	public string photonRoomName=string.Empty;

	private static photonVars s_Instance = null;
	public static photonVars instance {
		get {
			if(s_Instance == null) {
				s_Instance = FindObjectOfType(typeof(photonVars)) as photonVars;
			}
			if(s_Instance == null) {
				GameObject obj = new GameObject("photonVars");
				s_Instance = obj.AddComponent(typeof(photonVars)) as photonVars;
				Debug.Log("Could not locate an photonVars object.  AManager was Generated Automaticly.");
			}
			return s_Instance;
		}
	}

	void Awake() {
		DontDestroyOnLoad(gameObject);
		gameName=aa.instance.gameName;
		gameVersion=aa.instance.gameVersion;
	}
}
