// Stand-in for the Unity engine's player loop: the frame loop, the scene's objects and their lifecycle, coroutines, Invoke and Time.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {
	/// <summary>
	/// Step advances one frame in a fixed order: due destroys, the clocks, and pending Start calls.
	/// Then come as many FixedUpdate steps as scaled time allows, each with trigger checks and
	/// fixed-phase coroutines. After those run Update, Invoke timers, coroutines, LateUpdate, GUI,
	/// end-of-frame coroutines, destroys and the end of input's frame. Scene keeps the object list
	/// and drives Awake, OnEnable, Start, OnDisable and OnDestroy, while Coroutines and Invokes
	/// hold the running work. Reset empties all of it and zeroes the clocks.
	/// </summary>
	public static class EngineLoop {
		// Unscaled seconds per frame.
		public static float FrameTime = 1f / 60f;

		public static void Step() {
			// What was destroyed between frames (by the player's input) is gone before the frame runs.
			Scene.DestroyDue();
			Time.frameCount++;
			Time.unscaledDelta = FrameTime;
			Time.delta = FrameTime * Time.timeScale;
			Time.unscaled += FrameTime;
			Time.timeDouble += Time.delta;
			Scene.StartPending();
			// Runs every fixed step the scaled time allows, with no limit like the one Unity's
			// Time.maximumDeltaTime puts on a long frame.
			while (Time.fixedTimeDouble + Time.fixedDeltaTime <= Time.timeDouble) {
				Time.fixedTimeDouble += Time.fixedDeltaTime;
				Time.inFixed = true;
				Scene.CallAll("FixedUpdate");
				Physics.TriggerPass();
				Coroutines.Tick(Coroutines.Phase.Fixed);
				Time.inFixed = false;
			}
			Scene.StartPending();
			Scene.CallAll("Update");
			Invokes.Tick();
			Coroutines.Tick(Coroutines.Phase.Update);
			Scene.CallAll("LateUpdate");
			GUI.Frame();
			Time.renderedFrameCount++;
			Coroutines.Tick(Coroutines.Phase.EndOfFrame);
			Scene.DestroyDue();
			Input.EndFrame();
		}

		// The device sends the app to the background (true) or brings it back (false); no frame runs in between.
		public static void Pause(bool paused) { Scene.CallAll("OnApplicationPause", paused); }

		public static void Run(int frames) { for (int i = 0; i < frames; i++) Step(); }
		public static void RunFor(float seconds) { double end = Time.unscaled + seconds - FrameTime * 0.5; while (Time.unscaled < end) Step(); }
		public static bool RunUntil(Func<bool> condition, int maxFrames) {
			for (int i = 0; i < maxFrames; i++) {
				if (condition()) return true;
				Step();
			}
			return condition();
		}

		public static void Reset() {
			foreach (GameObject go in Scene.objects.ToArray()) if ((object)go.transform.parentT == null) Scene.DestroyNow(go);
			Scene.objects.Clear();
			Scene.pendingStart.Clear();
			Scene.destroyQueue.Clear();
			Coroutines.running.Clear();
			Invokes.queue.Clear();
			Physics.touching.Clear();
			Input.Reset();
			Time.frameCount = Time.renderedFrameCount = 0;
			Time.timeDouble = Time.fixedTimeDouble = Time.unscaled = 0;
			Time.delta = Time.unscaledDelta = 0f;
			Time.timeScale = 1f;
		}
	}

	public static class Time {
		internal static double timeDouble, fixedTimeDouble, unscaled;
		internal static float delta, unscaledDelta;
		internal static bool inFixed;
		public static float time { get { return (float)(inFixed ? fixedTimeDouble : timeDouble); } }
		public static float deltaTime { get { return inFixed ? fixedDeltaTime : delta; } }
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static float fixedTime { get { return (float)fixedTimeDouble; } }
		public static float timeScale { get; set; } = 1f;
		public static float unscaledDeltaTime { get { return unscaledDelta; } }
		public static float unscaledTime { get { return (float)unscaled; } }
		/// <summary>
		/// Counts the same simulated frame seconds as unscaledTime, while Unity's
		/// realtimeSinceStartup follows the wall clock.
		/// </summary>
		public static float realtimeSinceStartup { get { return (float)unscaled; } }
		public static int frameCount { get; internal set; }
		public static int renderedFrameCount { get; internal set; }
	}

	// The objects of the running scene and their lifecycle calls.
	static class Scene {
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> pendingStart = new List<MonoBehaviour>();
		internal static readonly List<KeyValuePair<Object, double>> destroyQueue = new List<KeyValuePair<Object, double>>();
		// ScriptableObjects and loaded assets, for Resources.FindObjectsOfTypeAll.
		internal static readonly List<Object> assets = new List<Object>();
		internal static bool buildingAsset;

		// Brings a component's Awake/OnEnable/OnDisable state in line with its object's activity and its enabled flag.
		internal static void Refresh(Component c) {
			Behaviour b = c as Behaviour;
			if (b == null) return;
			MonoBehaviour mb = c as MonoBehaviour;
			bool goActive = c.go.inScene && !c.destroyed && c.go.activeInHierarchy;
			if (mb != null && goActive && !mb.awoken) {
				mb.awoken = true;
				Messages.Call(mb, "Awake");
				if (mb.destroyed) return;
				goActive = c.go.activeInHierarchy;
			}
			if (mb != null && !goActive) Coroutines.Stop(mb, r => true);
			bool want = goActive && b.enabled;
			if (want == b.live) return;
			b.live = want;
			if (mb == null) return;
			if (want) {
				Messages.Call(mb, "OnEnable");
				if (!mb.started && !pendingStart.Contains(mb)) pendingStart.Add(mb);
			} else {
				Messages.Call(mb, "OnDisable");
			}
		}

		internal static void RefreshTree(GameObject go) {
			foreach (Component c in go.components.ToArray()) Refresh(c);
			foreach (Transform child in go.transform.children.ToArray()) RefreshTree(child.go);
		}

		// Puts a newly built hierarchy into the scene and wakes it.
		internal static void Add(GameObject root) {
			foreach (Transform t in root.GetComponentsInChildren<Transform>(true)) { t.go.inScene = true; objects.Add(t.go); }
			RefreshTree(root);
		}

		internal static void StartPending() {
			foreach (MonoBehaviour mb in pendingStart.ToArray()) {
				if (mb.destroyed) { pendingStart.Remove(mb); continue; }
				if (!mb.live) continue;
				pendingStart.Remove(mb);
				mb.started = true;
				Messages.Call(mb, "Start");
			}
		}

		internal static void CallAll(string message, object value = null) {
			foreach (GameObject go in objects.ToArray())
				foreach (Component c in go.components.ToArray()) {
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb != null && mb.live && mb.started && !mb.destroyed) Messages.Call(mb, message, value);
				}
		}

		internal static void DestroyDue() {
			foreach (KeyValuePair<Object, double> entry in destroyQueue.ToArray())
				if (entry.Value <= Time.timeDouble) { destroyQueue.Remove(entry); DestroyNow(entry.Key); }
		}

		internal static void DestroyNow(Object o) {
			if (o == null) return;
			if (o is Transform) { Debug.LogError("Can't destroy Transform component of '" + o.name + "'."); return; }
			GameObject go = o as GameObject;
			List<Component> dying = new List<Component>();
			if (go != null) {
				Transform t = go.transform;
				if ((object)t.parentT != null) t.parentT.children.Remove(t);
				foreach (Transform d in t.GetComponentsInChildren<Transform>(true)) dying.AddRange(d.go.components);
			} else if (o is Component) {
				dying.Add((Component)o);
				((Component)o).go.components.Remove((Component)o);
			} else {
				o.destroyed = true;
				assets.Remove(o);
				return;
			}
			foreach (Component c in dying) {
				Behaviour b = c as Behaviour;
				if (b != null && b.live) { b.live = false; if (b is MonoBehaviour) Messages.Call(b, "OnDisable"); }
			}
			foreach (Component c in dying) if (c is MonoBehaviour && ((MonoBehaviour)c).awoken) Messages.Call(c, "OnDestroy");
			foreach (Component c in dying) {
				c.destroyed = true;
				if (c is MonoBehaviour) Coroutines.Stop((MonoBehaviour)c, r => true);
				if (c is Transform) { c.go.destroyed = true; objects.Remove(c.go); }
			}
		}
	}

	public class YieldInstruction { }
	public sealed class WaitForSeconds : YieldInstruction {
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
	public sealed class WaitForEndOfFrame : YieldInstruction { }
	public sealed class WaitForFixedUpdate : YieldInstruction { }

	public sealed class Coroutine : YieldInstruction {
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal string methodName;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal object waitFor;
		internal double resumeAt;
		internal int steppedFrame;
		internal bool done;
	}

	static class Coroutines {
		internal enum Phase { Fixed, Update, EndOfFrame }
		internal static readonly List<Coroutine> running = new List<Coroutine>();

		internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName) {
			if (!owner.gameObject.activeInHierarchy) {
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine();
			c.owner = owner;
			c.routine = routine;
			c.methodName = methodName;
			c.stack.Push(routine);
			running.Add(c);
			Advance(c);
			return c;
		}

		internal static void Stop(MonoBehaviour owner, Predicate<Coroutine> match) {
			foreach (Coroutine c in running.ToArray())
				if (c.owner == (object)owner && match(c)) { c.done = true; running.Remove(c); }
		}

		// Runs the routine to its next yield; nested IEnumerators run in place, finished ones hand back to their caller.
		static void Advance(Coroutine c) {
			c.steppedFrame = Time.frameCount;
			while (true) {
				IEnumerator top = c.stack.Peek();
				bool moved;
				try {
					moved = top.MoveNext();
				} catch (Exception e) {
					Debug.LogException(e);
					c.done = true;
					running.Remove(c);
					return;
				}
				if (c.done) return;
				if (!moved) {
					c.stack.Pop();
					if (c.stack.Count == 0) { c.done = true; running.Remove(c); return; }
					continue;
				}
				object y = top.Current;
				if (y is IEnumerator) { c.stack.Push((IEnumerator)y); continue; }
				c.waitFor = y;
				if (y is WaitForSeconds) c.resumeAt = Time.timeDouble + ((WaitForSeconds)y).seconds;
				return;
			}
		}

		static bool Ready(Coroutine c, Phase phase) {
			object y = c.waitFor;
			if (y is WaitForFixedUpdate) return phase == Phase.Fixed;
			if (y is WaitForEndOfFrame) return phase == Phase.EndOfFrame;
			if (phase != Phase.Update || c.steppedFrame == Time.frameCount) return false;
			if (y is WaitForSeconds) return Time.timeDouble >= c.resumeAt;
			if (y is Coroutine) return ((Coroutine)y).done;
			if (y is WWW) return ((WWW)y).isDone;
			if (y is AsyncOperation) return ((AsyncOperation)y).isDone;
			return true;
		}

		internal static void Tick(Phase phase) {
			foreach (Coroutine c in running.ToArray()) {
				if (c.done) continue;
				if (c.owner == null || !c.owner.gameObject.activeInHierarchy) { c.done = true; running.Remove(c); continue; }
				if (Ready(c, phase)) Advance(c);
			}
		}
	}

	static class Invokes {
		internal class Entry {
			internal MonoBehaviour target;
			internal string method;
			internal double time;
			internal float repeat;
		}
		internal static readonly List<Entry> queue = new List<Entry>();

		internal static void Add(MonoBehaviour target, string method, float time, float repeat) {
			Entry e = new Entry();
			e.target = target;
			e.method = method;
			e.time = Time.timeDouble + time;
			e.repeat = repeat;
			queue.Add(e);
		}

		internal static void Tick() {
			foreach (Entry e in queue.ToArray()) {
				if (!queue.Contains(e)) continue;
				if (e.target == null) { queue.Remove(e); continue; }
				if (e.time > Time.timeDouble) continue;
				if (e.repeat > 0f) e.time += e.repeat; else queue.Remove(e);
				Messages.Call(e.target, e.method);
			}
		}
	}
}
