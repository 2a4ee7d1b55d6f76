// Stand-in for LeanTween: nothing is drawn; each tween is an LTDescr component on the object, stepped every frame.
using UnityEngine;

public static class LeanTween
{
	/// <summary>
	/// Only waits out the time here; LeanTween's alpha fades the object's alpha over it.
	/// </summary>
	public static void alpha(GameObject go, float to, float time) { add(go, null, to, to, time); }
	public static void value(GameObject go, string method, float from, float to, float time) { add(go, method, from, to, time); }
	public static void cancel(GameObject go) { foreach (LTDescr d in go.GetComponents<LTDescr>()) Object.Destroy(d); }

	static void add(GameObject go, string method, float from, float to, float time) {
		LTDescr d = go.AddComponent<LTDescr>();
		d.method = method; d.from = from; d.to = to; d.time = time; d.start = Time.time;
	}
}

public class LTDescr : MonoBehaviour
{
	public string method;
	public float from, to, time, start;

	void Update() {
		float t = time > 0 ? (Time.time - start) / time : 1;
		if (method != null) gameObject.SendMessage(method, t >= 1 ? to : from + (to - from) * t);
		if (t >= 1) Destroy(this);
	}
}
