using UnityEngine;

/// <summary>
/// A player ragdoll: limp while active, frozen while waiting for use.
/// </summary>
public class RDscript : MonoBehaviour {
	public float lastactive;
	public GameObject zombieTarget;

	public void reset() {
		setKinematic(true);
		lastactive=0;
	}

	public void activate(Vector3 pos,Quaternion rot) {
		transform.position=pos;
		transform.rotation=rot;
		setKinematic(false);
	}

	void setKinematic(bool k) {
		foreach(Rigidbody rb in GetComponentsInChildren<Rigidbody>(true)) {
			rb.isKinematic=k;
		}
	}
}
