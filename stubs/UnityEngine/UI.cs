// Stand-in for the Unity engine's UI (not rebuilt): texts, input fields and buttons with plain state.
using System.Collections.Generic;

namespace UnityEngine.UI
{
	public class Text : Behaviour { public string text = ""; }
	public class InputField : Behaviour { public string text = ""; }

	public class Button : Behaviour
	{
		public bool interactable = true;
		public ButtonClickedEvent onClick = new ButtonClickedEvent();

		public class ButtonClickedEvent
		{
			List<System.Action> listeners = new List<System.Action>();
			public void AddListener(System.Action a) { listeners.Add(a); }
			public void Invoke() { foreach (System.Action a in listeners.ToArray()) a(); }
		}
	}
}
