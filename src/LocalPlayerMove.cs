using UnityEngine;

/// <summary>
/// On the local player: the attack button held makes a melee attack.
/// </summary>
public class LocalPlayerMove : MonoBehaviour {
	public bool meleeAttack;

	void Update() {
		meleeAttack=Input.GetButton("Fire1");
	}
}
