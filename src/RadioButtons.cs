using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A group of option buttons, its children, of which one is selected: that one is not interactable.
/// </summary>
public class RadioButtons : MonoBehaviour {
	public string defaultValue=string.Empty;
	string value;

	void Start() {
		// A value forced before the group starts is kept.
		if(value==null) {
			ForceToValue(defaultValue);
		}
	}

	public void ForceToValue(string buttonName) {
		value=buttonName;
		foreach(Transform child in transform) {
			Button b=child.GetComponent<Button>();
			if(b!=null) {
				b.interactable=(child.gameObject.name!=buttonName);
			}
		}
	}
}
