// Stand-in for Unity's player loop, written for this project's console host: one frame function
// (PlayerLoop.RunFrame) that the host calls, doing in order what Unity's frame does for scripts:
// Start for new behaviours, Update, Invoke timers, coroutines (each yield waits a frame, or
// WaitForSeconds; a yielded IEnumerator runs nested), DOTween tweens, then the destruction of what Destroy marked.
// Also the frame clock, Input (what the host says is pressed during the frame) and KeyCode.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class PlayerLoop
	{
		internal static readonly List<Object> pendingDestroy = new List<Object>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<PendingInvoke> invokes = new List<PendingInvoke>();
		private static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

		internal sealed class PendingInvoke
		{
			internal readonly MonoBehaviour owner;
			internal readonly string method;
			internal readonly double due;
			internal readonly int frame;

			internal PendingInvoke(MonoBehaviour owner, string method, double due, int frame)
			{
				this.owner = owner; this.method = method; this.due = due; this.frame = frame;
			}
		}

		// Runs one frame of deltaTime seconds.
		public static void RunFrame(float deltaTime)
		{
			Time.time += deltaTime;
			Time.frameCount++;
			Input.BeginFrame();

			foreach (MonoBehaviour mb in LiveBehaviours())
			{
				if (mb.started || !mb.go.activeInHierarchy) continue;
				mb.started = true;
				Send(mb, "Start");
			}
			foreach (MonoBehaviour mb in LiveBehaviours())
				if (mb.started && mb.go.activeInHierarchy) Send(mb, "Update");

			RunInvokes();
			foreach (Coroutine co in coroutines.ToArray())
				if (!co.done && co.Ready()) Step(co);

			DG.Tweening.DOTween.Step(deltaTime);
			Input.Clear();
			ProcessDestroys();
		}

		// Destroys every object (calling OnDestroy) and clears all runtime state: time, input,
		// coroutines, invokes, tweens, loaded resources and the quit flag. Settings
		// (Application.persistentDataPath) are kept.
		public static void Reset()
		{
			foreach (GameObject root in GameObject.roots.ToArray()) DestroyNow(root);
			GameObject.roots.Clear();
			pendingDestroy.Clear();
			coroutines.Clear();
			invokes.Clear();
			DG.Tweening.DOTween.Clear();
			Resources.Clear();
			Input.Clear();
			Time.time = 0;
			Time.frameCount = 0;
			Application.quitRequested = false;
		}

		// The scene's behaviours on active objects, depth-first (a snapshot).
		private static List<MonoBehaviour> LiveBehaviours()
		{
			var list = new List<MonoBehaviour>();
			foreach (GameObject root in GameObject.roots.ToArray())
				foreach (GameObject go in root.Walk(false))
					foreach (Component c in go.components)
						if (c is MonoBehaviour mb) list.Add(mb);
			return list;
		}

		// Awake, once, for a behaviour that is now on an active object in the scene.
		internal static void Wake(MonoBehaviour mb)
		{
			if (mb.awoken) return;
			mb.awoken = true;
			Send(mb, "Awake");
		}

		// root has just become active in the scene: wake its active subtree.
		internal static void Activate(GameObject root)
		{
			foreach (GameObject go in root.Walk(false).ToList())
				foreach (Component c in go.components.ToArray())
					if (c is MonoBehaviour mb && go.activeInHierarchy) Wake(mb);
		}

		// root and the subtree under it have just become inactive: their coroutines stop.
		internal static void Deactivate(GameObject root)
		{
			foreach (GameObject go in root.Walk(true))
				foreach (Component c in go.components)
					if (c is MonoBehaviour mb) mb.StopAllCoroutines();
		}

		// Coroutines and Invoke timers end; OnDestroy if the behaviour ever woke (as in Unity).
		private static void EndBehaviour(MonoBehaviour mb)
		{
			mb.StopAllCoroutines();
			invokes.RemoveAll(i => ReferenceEquals(i.owner, mb));
			if (mb.awoken) Send(mb, "OnDestroy");
		}

		private static void ProcessDestroys()
		{
			while (pendingDestroy.Count > 0)
			{
				Object[] batch = pendingDestroy.ToArray();
				pendingDestroy.Clear();
				foreach (Object o in batch) DestroyNow(o);
			}
		}

		private static void DestroyNow(Object o)
		{
			if (o.destroyed) return;
			if (o is GameObject go)
			{
				List<GameObject> all = go.Walk(true).ToList();
				foreach (GameObject g in all)
					foreach (Component c in g.components.ToArray())
						if (c is MonoBehaviour mb) EndBehaviour(mb);
				Transform t = go.transform;
				if (t.parentRef is null) GameObject.roots.Remove(go);
				else t.parentRef.children.Remove(t);
				t.parentRef = null;
				foreach (GameObject g in all)
				{
					g.destroyed = true;
					foreach (Component c in g.components) c.destroyed = true;
				}
			}
			else if (o is Component c)
			{
				if (c is MonoBehaviour mb) EndBehaviour(mb);
				c.go.components.Remove(c);
				c.destroyed = true;
			}
			else o.destroyed = true;
		}

		// Calls the parameterless method of that name (any access, the most derived declaration);
		// an exception is logged and swallowed, as Unity does.
		private static void Send(MonoBehaviour mb, string name)
		{
			MethodInfo m = FindMethod(mb.GetType(), name);
			if (m is null) return;
			try { m.Invoke(mb, null); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
		}

		private static MethodInfo FindMethod(Type type, string name)
		{
			if (methods.TryGetValue((type, name), out MethodInfo found)) return found;
			for (Type t = type; t is not null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				found = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
				if (found is not null) break;
			}
			methods[(type, name)] = found;
			return found;
		}

		// Due timers fire from the frame after Invoke on.
		private static void RunInvokes()
		{
			foreach (PendingInvoke inv in invokes.ToArray())
			{
				if (Time.frameCount <= inv.frame || Time.time + 1e-6 < inv.due) continue;
				invokes.Remove(inv);
				Send(inv.owner, inv.method);
			}
		}

		// Runs a coroutine until it yields, or ends. It waits a frame, or the seconds of a
		// WaitForSeconds; a yielded IEnumerator runs to its end before the outer one goes on;
		// it stops when its object is inactive.
		internal static void Step(Coroutine co)
		{
			if (!co.owner.go.activeInHierarchy) { co.Stop(); return; }
			while (true)
			{
				IEnumerator routine = co.routines.Peek();
				bool more;
				try { more = routine.MoveNext(); }
				catch (Exception e) { Debug.LogException(e); co.Stop(); return; }
				if (!more)
				{
					co.routines.Pop();
					if (co.routines.Count == 0) { co.Stop(); return; }
					continue;
				}
				if (routine.Current is IEnumerator nested) { co.routines.Push(nested); continue; }
				co.resumeFrame = Time.frameCount + 1;
				co.resumeTime = routine.Current is WaitForSeconds w ? Time.time + w.seconds : 0;
				return;
			}
		}
	}

	public sealed class WaitForSeconds
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	// A running coroutine and when it goes on.
	public sealed class Coroutine
	{
		internal readonly MonoBehaviour owner;
		internal readonly Stack<IEnumerator> routines = new Stack<IEnumerator>();
		internal bool done;
		internal int resumeFrame;
		internal double resumeTime;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			this.owner = owner;
			routines.Push(routine);
		}

		internal bool Ready() { return Time.frameCount >= resumeFrame && Time.time + 1e-6 >= resumeTime; }

		internal void Stop()
		{
			done = true;
			PlayerLoop.coroutines.Remove(this);
		}
	}

	// The frame clock: seconds since the first frame (at the start of this frame) and frames run.
	internal static class Time
	{
		internal static double time;
		internal static int frameCount;
	}

	// Keys and buttons the host presses are down during the next frame only.
	public static class Input
	{
		private static readonly HashSet<KeyCode> nextKeys = new HashSet<KeyCode>();
		private static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
		private static readonly HashSet<int> nextButtons = new HashSet<int>();
		private static readonly HashSet<int> buttons = new HashSet<int>();

		// Host side: hold key down (just pressed) during the next frame.
		public static void PressKey(KeyCode key) { nextKeys.Add(key); }

		// Host side: hold mouse button (0 left, 1 right, 2 middle) down during the next frame.
		public static void PressMouse(int button) { nextButtons.Add(button); }

		public static bool GetKeyDown(KeyCode key) { return keys.Contains(key); }
		public static bool GetMouseButton(int button) { return buttons.Contains(button); }

		internal static void BeginFrame()
		{
			keys.UnionWith(nextKeys);
			buttons.UnionWith(nextButtons);
			nextKeys.Clear();
			nextButtons.Clear();
		}

		// At the end of a frame, and on reset.
		internal static void Clear()
		{
			keys.Clear();
			buttons.Clear();
			nextKeys.Clear();
			nextButtons.Clear();
		}
	}

	// Unity's key codes (same values): letters, digits, and a few keys the host may send.
	public enum KeyCode
	{
		None = 0,
		Return = 13, Escape = 27, Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276,
		RightShift = 303, LeftShift = 304
	}
}
