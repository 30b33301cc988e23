// Stand-in for the Unity engine's colliders and Physics: trigger callbacks between sphere colliders and raycasts; no physics engine.
using System.Collections.Generic;

namespace UnityEngine {
	/// <summary>
	/// Imitates Unity colliders with hand-written ray tests for spheres and boxes, and with a
	/// trigger pass that sends enter, stay and exit messages between overlapping sphere colliders.
	/// </summary>
	public struct RaycastHit {
		public Collider collider { get; internal set; }
		public Vector3 point { get; internal set; }
		public float distance { get; internal set; }
		public Transform transform { get { return collider != null ? collider.transform : null; } }
	}

	public class Collider : Component {
		public bool enabled = true;
		public bool isTrigger;
		internal virtual bool Raycast(Ray ray, float maxDistance, out float distance) { distance = 0f; return false; }
	}

	public class SphereCollider : Collider {
		public Vector3 center;
		public float radius = 0.5f;
		internal Vector3 worldCenter { get { return transform.TransformPoint(center); } }
		internal float worldRadius { get { Vector3 s = transform.lossyScale; return radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z))); } }
		internal override bool Raycast(Ray ray, float maxDistance, out float distance) {
			Vector3 o = ray.origin - worldCenter;
			float r = worldRadius, b = Vector3.Dot(o, ray.direction), c = Vector3.Dot(o, o) - r * r, disc = b * b - c;
			distance = -b - Mathf.Sqrt(Mathf.Max(disc, 0f));
			return c > 0f && disc >= 0f && distance >= 0f && distance <= maxDistance;
		}
	}

	public class BoxCollider : Collider {
		public Vector3 center;
		public Vector3 size = Vector3.one;
		internal override bool Raycast(Ray ray, float maxDistance, out float distance) {
			// Slab test in the box's local space; the local ray keeps the world distance as its parameter.
			Matrix4x4 m = transform.worldToLocalMatrix;
			Vector3 o = m.MultiplyPoint3x4(ray.origin) - center, d = m.MultiplyVector(ray.direction);
			float near = 0f, far = maxDistance;
			for (int i = 0; i < 3; i++) {
				float half = size[i] * 0.5f;
				if (Mathf.Abs(d[i]) < 1E-9f) { if (Mathf.Abs(o[i]) > half) { distance = 0f; return false; } continue; }
				float t1 = (-half - o[i]) / d[i], t2 = (half - o[i]) / d[i];
				near = Mathf.Max(near, Mathf.Min(t1, t2));
				far = Mathf.Min(far, Mathf.Max(t1, t2));
			}
			// A ray that starts inside the box hits at distance 0 here, while Unity reports no hit
			// for a collider the ray starts in.
			distance = near;
			return near <= far;
		}
	}

	public static class Physics {
		internal static HashSet<KeyValuePair<SphereCollider, SphereCollider>> touching = new HashSet<KeyValuePair<SphereCollider, SphereCollider>>();

		static List<T> Live<T>() where T : Collider {
			List<T> found = new List<T>();
			foreach (GameObject go in Scene.objects)
				if (go.activeInHierarchy)
					foreach (Component c in go.components)
						if (c is T && ((T)c).enabled) found.Add((T)c);
			return found;
		}

		// After each fixed step: overlapping sphere colliders, at least one a trigger, get OnTriggerEnter/Stay/Exit on both objects.
		internal static void TriggerPass() {
			List<SphereCollider> spheres = Live<SphereCollider>();
			HashSet<KeyValuePair<SphereCollider, SphereCollider>> now = new HashSet<KeyValuePair<SphereCollider, SphereCollider>>();
			for (int i = 0; i < spheres.Count; i++)
				for (int j = i + 1; j < spheres.Count; j++) {
					SphereCollider a = spheres[i], b = spheres[j];
					float reach = a.worldRadius + b.worldRadius;
					// No Rigidbody is needed for trigger messages here, unlike Unity, which needs
					// one on at least one of the two objects.
					if ((a.isTrigger || b.isTrigger) && a.go != b.go && (a.worldCenter - b.worldCenter).sqrMagnitude <= reach * reach)
						now.Add(new KeyValuePair<SphereCollider, SphereCollider>(a, b));
				}
			HashSet<KeyValuePair<SphereCollider, SphereCollider>> before = touching;
			touching = now;
			foreach (KeyValuePair<SphereCollider, SphereCollider> pair in now) Send(pair, before.Contains(pair) ? "OnTriggerStay" : "OnTriggerEnter");
			foreach (KeyValuePair<SphereCollider, SphereCollider> pair in before)
				if (!now.Contains(pair) && pair.Key && pair.Value) Send(pair, "OnTriggerExit");
		}

		static void Send(KeyValuePair<SphereCollider, SphereCollider> pair, string message) {
			pair.Key.go.SendMessage(message, pair.Value, SendMessageOptions.DontRequireReceiver);
			if (pair.Value) pair.Value.go.SendMessage(message, pair.Key, SendMessageOptions.DontRequireReceiver);
		}

		public static RaycastHit[] RaycastAll(Ray ray, float distance, int layerMask) {
			List<RaycastHit> hits = new List<RaycastHit>();
			foreach (Collider c in Live<Collider>()) {
				float d;
				if ((layerMask & (1 << c.go.layer)) != 0 && c.Raycast(ray, distance, out d))
					hits.Add(new RaycastHit { collider = c, point = ray.GetPoint(d), distance = d });
			}
			hits.Sort((a, b) => a.distance.CompareTo(b.distance));
			return hits.ToArray();
		}

		public static bool Raycast(Ray ray, out RaycastHit hit, float distance, int layerMask) {
			RaycastHit[] hits = RaycastAll(ray, distance, layerMask);
			hit = hits.Length > 0 ? hits[0] : new RaycastHit();
			return hits.Length > 0;
		}
	}
}
