using UnityEngine;

/// <summary>
/// A dead player's marker, which keeps to its target.
/// </summary>
public class deadplayer : MonoBehaviour {
	Transform target;

	public void activate(Transform t) {
		target=t;
	}

	void Update() {
		if(target) {
			transform.position=target.position;
		}
	}
}
