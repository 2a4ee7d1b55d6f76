using UnityEngine;

/// <summary>
/// The menu's player model: shows the item held in its hand.
/// </summary>
public class hudPlayer : MonoBehaviour {
	// Of the model's children named hand..., only the one named group stays visible.
	public void setHoldItem(string group) {
		foreach(Transform child in GetComponentsInChildren<Transform>(true)) {
			if(child.gameObject.name.StartsWith("hand")) {
				child.GetComponent<Renderer>().enabled=(child.gameObject.name==group);
			}
		}
	}
}
