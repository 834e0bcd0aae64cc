// Stand-in for Unity's player loop, written for this project's console host: one frame function
// (PlayerLoop.RunFrame) that the host calls, doing in order what Unity's frame does for scripts:
// Start for new behaviours, Update, Invoke timers, coroutines (yield null, WaitForSeconds, nested
// IEnumerators, Coroutines), DOTween tweens, then the destruction of what Destroy marked.
// Also Time, Input (what the host says is pressed during the frame), KeyCode and the yield types.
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
		private static readonly List<Exception> errors = new List<Exception>();
		private static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

		// Exceptions thrown by scripts during frames (logged and swallowed, as Unity does).
		public static IReadOnlyList<Exception> Errors { get { return errors; } }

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
			Time.Advance(deltaTime);
			Input.BeginFrame();

			foreach (MonoBehaviour mb in LiveBehaviours())
			{
				if (mb.started || !IsLive(mb)) continue;
				mb.started = true;
				if (Send(mb, "Start") is IEnumerator routine) mb.StartCoroutine(routine);
			}
			foreach (MonoBehaviour mb in LiveBehaviours())
				if (mb.started && IsLive(mb)) Send(mb, "Update");

			RunInvokes();
			foreach (Coroutine co in coroutines.ToArray())
				if (!co.done && co.Ready()) Step(co);

			DG.Tweening.DOTween.Step(deltaTime);
			Input.EndFrame();
			ProcessDestroys();
		}

		// Destroys every object (calling OnDestroy) and clears all runtime state: time, input,
		// coroutines, invokes, tweens, loaded resources, errors and the quit flag. Settings
		// (Resources.RootPath, Application.persistentDataPath, Debug.Writer) are kept.
		public static void Reset()
		{
			// OnDestroy may create objects (a singleton's getter, say): a few passes clear those too.
			for (int pass = 0; pass < 3 && GameObject.roots.Count > 0; pass++)
			{
				foreach (GameObject root in GameObject.roots.ToArray()) DestroyNow(root);
				ProcessDestroys();
			}
			GameObject.roots.Clear();
			pendingDestroy.Clear();
			coroutines.Clear();
			invokes.Clear();
			DG.Tweening.DOTween.Clear();
			Resources.Clear();
			Input.Clear();
			Time.Reset();
			errors.Clear();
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

		private static bool IsLive(MonoBehaviour mb)
		{
			return !mb.destroyed && mb.awoken && mb.enabledFlag && mb.go.inScene && mb.go.activeInHierarchy;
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
					if (c is MonoBehaviour mb && !mb.destroyed && go.activeInHierarchy && ReferenceEquals(mb.go, go)) Wake(mb);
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

		// Calls the parameterless method of that name (any access, the most derived declaration).
		internal static object Send(MonoBehaviour mb, string name)
		{
			MethodInfo m = FindMethod(mb.GetType(), name);
			if (m is null) return null;
			try { return m.Invoke(mb, null); }
			catch (TargetInvocationException e) { Report(e.InnerException ?? e); }
			return null;
		}

		internal static MethodInfo FindMethod(Type type, string name)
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

		internal static void Report(Exception e)
		{
			errors.Add(e);
			Debug.LogException(e);
		}

		private static void RunInvokes()
		{
			foreach (PendingInvoke inv in invokes.ToArray())
			{
				if (!invokes.Contains(inv)) continue;
				if (inv.owner.destroyed) { invokes.Remove(inv); continue; }
				if (Time.frameCount <= inv.frame || Time.timeExact + 1e-6 < inv.due) continue;
				invokes.Remove(inv);
				if (FindMethod(inv.owner.GetType(), inv.method) is null)
					Debug.LogError("Trying to Invoke method: " + inv.owner.GetType().Name + "." + inv.method + " couldn't be called.");
				else Send(inv.owner, inv.method);
			}
		}

		// Runs a coroutine until it yields something to wait for, or ends.
		internal static void Step(Coroutine co)
		{
			while (!co.done)
			{
				MonoBehaviour owner = co.owner;
				if (owner.destroyed || !owner.go.inScene || !owner.go.activeInHierarchy) { co.Stop(); return; }
				IEnumerator top = co.stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e) { Report(e); co.Stop(); return; }
				if (co.done) return;
				if (!more)
				{
					co.stack.Pop();
					if (co.stack.Count == 0) { co.Finish(); return; }
					continue;
				}
				object y = top.Current;
				co.waitFor = null;
				co.resumeTime = 0;
				co.resumeFrame = Time.frameCount + 1;
				if (y is IEnumerator nested) { co.stack.Push(nested); continue; }
				if (y is WaitForSeconds w) co.resumeTime = Time.timeExact + w.seconds;
				else if (y is Coroutine other) co.waitFor = other;
				return;
			}
		}
	}

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	// A running coroutine: a stack of IEnumerators (nested ones on top) and what it waits for.
	public sealed class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour owner;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal bool done;
		internal int resumeFrame;
		internal double resumeTime;
		internal Coroutine waitFor;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			this.owner = owner;
			stack.Push(routine);
		}

		internal bool Ready()
		{
			return Time.frameCount >= resumeFrame && (waitFor is null || waitFor.done) && Time.timeExact + 1e-6 >= resumeTime;
		}

		internal void Stop()
		{
			done = true;
			PlayerLoop.coroutines.Remove(this);
		}

		// Ends; a coroutine that yielded this one resumes now.
		internal void Finish()
		{
			Stop();
			foreach (Coroutine co in PlayerLoop.coroutines.ToArray())
				if (ReferenceEquals(co.waitFor, this) && !co.done && co.Ready()) PlayerLoop.Step(co);
		}
	}

	public static class Time
	{
		internal static double timeExact;

		// Seconds since the first frame, at the start of this frame.
		public static float time { get { return (float)timeExact; } }
		public static float deltaTime { get; private set; }
		public static int frameCount { get; private set; }

		internal static void Advance(float dt)
		{
			deltaTime = dt;
			timeExact += dt;
			frameCount++;
		}

		internal static void Reset()
		{
			timeExact = 0;
			deltaTime = 0;
			frameCount = 0;
		}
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
		public static void PressMouse(int button = 0) { nextButtons.Add(button); }

		public static bool GetKeyDown(KeyCode key) { return keys.Contains(key); }
		public static bool GetMouseButton(int button) { return buttons.Contains(button); }
		public static bool GetMouseButtonDown(int button) { return buttons.Contains(button); }

		internal static void BeginFrame()
		{
			keys.Clear(); keys.UnionWith(nextKeys); nextKeys.Clear();
			buttons.Clear(); buttons.UnionWith(nextButtons); nextButtons.Clear();
		}

		internal static void EndFrame()
		{
			keys.Clear();
			buttons.Clear();
		}

		internal static void Clear()
		{
			EndFrame();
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
