using UnityEngine;

/// <summary>
/// The game level's state and its local player, found by the name the game gives players.
/// </summary>
public class GameManager : MonoBehaviour {
	public GameObject player;
	public string gameState=string.Empty;

	private static GameManager s_Instance = null;
	public static GameManager instance {
		get {
			if(s_Instance == null) {
				s_Instance = FindObjectOfType(typeof(GameManager)) as GameManager;
			}
			if(s_Instance == null) {
				GameObject obj = new GameObject("GameManager");
				s_Instance = obj.AddComponent(typeof(GameManager)) as GameManager;
				Debug.Log("Could not locate an GameManager object.  AManager was Generated Automaticly.");
			}
			return s_Instance;
		}
	}

	void Start() {
		player=GameObject.Find("playerID"+PhotonNetwork.player.ID);
	}

	public void setgameState(string state) {
		gameState=state;
		dd("GameManager.setgameState="+state);
	}

	// The scene's camera turns to the dead player's marker.
	public void setCameraDieTarget(Transform target) {
		Camera.main.transform.LookAt(target);
	}

	void dd(string msg) {
		Debug.Log(msg);
	}
}
