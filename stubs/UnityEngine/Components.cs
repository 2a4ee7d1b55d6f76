// Stand-in for the Unity engine (not rebuilt): components with plain state, and raycasts against box colliders.
// No rendering, no physics solver and no sound output: playing only logs what plays and where.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Collider : Behaviour { public bool isTrigger; }
	public class BoxCollider : Collider { public Vector3 center, size = new Vector3(1, 1, 1); }
	public class CharacterController : Collider {
		/// <summary>
		/// Moves through colliders; Unity's Move stops and slides against them and returns
		/// collision flags.
		/// </summary>
		public void Move(Vector3 motion) { transform.position += motion; }
	}
	public class Collider2D : Behaviour { }
	public class Collision { public Collider collider; }

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public bool isKinematic;
		public float mass = 1;
		// A force over one physics step, as Unity's default ForceMode.Force.
		public void AddForce(Vector3 force) { if (!isKinematic) velocity += force * Time.fixedDeltaTime / mass; }
	}

	public class Renderer : Behaviour { }

	public class ParticleSystem : Component
	{
		public bool isPlaying;
		public float emissionRate = 10, startSize = 1;
		public void Play() { isPlaying = true; Debug.Log("ParticleSystem " + name + " plays at " + transform.position); }
		public void Stop() { isPlaying = false; }
	}

	public class AudioClip : Object { }
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float pitch = 1, volume = 1;
		public bool loop, isPlaying;
		public void Play() { isPlaying = true; Debug.Log("AudioSource plays " + (clip ? clip.name : "nothing") + " at " + transform.position + " pitch " + pitch); }
	}

	public enum WrapMode { Default, Once, Loop }
	public class AnimationClip : Object { }
	public class AnimationState { public WrapMode wrapMode; }
	public class Animation : Behaviour
	{
		Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		string playing;
		public AnimationState this[string clip] { get { if (!states.ContainsKey(clip)) states[clip] = new AnimationState(); return states[clip]; } }
		/// <summary>
		/// Switches at once, and the clip counts as playing until Stop or another CrossFade; Unity
		/// blends over time and ends clips that do not loop.
		/// </summary>
		public void CrossFade(string clip) { playing = clip; }
		public void Stop() { playing = null; }
		public bool IsPlaying(string clip) { return playing == clip; }
	}

	public class Camera : Behaviour
	{
		public static Camera current;
		/// <summary>
		/// Any Camera on an active object, whatever its tag; Unity's main is the first enabled
		/// camera tagged MainCamera.
		/// </summary>
		public static Camera main { get { return (Camera)Object.FindObjectOfType(typeof(Camera)); } }
	}

	public class Texture2D : Object { }
	public class SplatPrototype { public Texture2D texture; }
	public class TerrainData : Object
	{
		public Vector3 size;
		public SplatPrototype[] splatPrototypes;
		// [y, x, splat]
		public float[,,] alphamaps;
		public int alphamapWidth { get { return alphamaps.GetLength(1); } }
		public int alphamapHeight { get { return alphamaps.GetLength(0); } }
		public float[,,] GetAlphamaps(int x, int y, int width, int height) {
			int n = alphamaps.GetLength(2);
			float[,,] r = new float[height, width, n];
			for (int j = 0; j < height; j++) for (int i = 0; i < width; i++) for (int k = 0; k < n; k++) r[j, i, k] = alphamaps[y + j, x + i, k];
			return r;
		}
	}
	public class Terrain : Behaviour
	{
		public TerrainData terrainData;
		public static Terrain activeTerrain { get { return (Terrain)Object.FindObjectOfType(typeof(Terrain)); } }
	}

	public struct Ray { public Vector3 origin, direction; }
	public struct RaycastHit
	{
		public Collider collider;
		public Vector3 point;
		public float distance;
	}

	public static class Physics
	{
		// Nearest enabled BoxCollider of an active object on the ray, as a world axis-aligned box.
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance) {
			hit = new RaycastHit();
			Vector3 d = direction.normalized;
			float best = maxDistance;
			foreach (GameObject go in Engine.activeObjects())
				foreach (BoxCollider box in go.GetComponents<BoxCollider>()) {
					if (!box.enabled) continue;
					Vector3 c = box.transform.position + box.center, h = box.size / 2;
					// A ray starting inside a box hits it at distance 0, while Unity's Raycast
					// misses colliders the ray starts in.
					float near = 0, far = best;
					if (!slab(origin.x, d.x, c.x - h.x, c.x + h.x, ref near, ref far) || !slab(origin.y, d.y, c.y - h.y, c.y + h.y, ref near, ref far)
						|| !slab(origin.z, d.z, c.z - h.z, c.z + h.z, ref near, ref far)) continue;
					best = near;
					hit.collider = box; hit.distance = near; hit.point = origin + d * near;
				}
			return hit.collider != null;
		}
		static bool slab(float o, float d, float min, float max, ref float near, ref float far) {
			if (Math.Abs(d) < 1e-6f) return o >= min && o <= max;
			float t1 = (min - o) / d, t2 = (max - o) / d;
			near = Math.Max(near, Math.Min(t1, t2));
			far = Math.Min(far, Math.Max(t1, t2));
			return near <= far;
		}
	}
}
