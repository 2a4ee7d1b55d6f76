/*
 * A component that holds only a state string, which starts as idle.
 */
using UnityEngine;

public class zombieNav : MonoBehaviour {
	public string state="idle";
}
