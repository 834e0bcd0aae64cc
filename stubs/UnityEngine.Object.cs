// Stand-in for Unity's UnityEngine object model (Object, GameObject, Component, MonoBehaviour,
// Transform, RectTransform), written for this project's console host: the scene is a set of
// GameObject trees held in memory, with Unity's rules for activation, Instantiate (deep copy with
// references remapped into the copy), Destroy (at the end of the frame, after which the object
// compares equal to null) and Transform paths. Nothing is rendered.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		// Destroyed: from now on the object compares equal to null, as in Unity.
		internal bool destroyed;

		public virtual string name { get; set; }

		// Unity's null check: a destroyed object equals null.
		public static bool operator ==(Object a, Object b)
		{
			if (a is null) return b is null || b.destroyed;
			if (b is null) return a.destroyed;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public override bool Equals(object other) { return other is Object o ? this == o : other is null && destroyed; }

		public override int GetHashCode() { return base.GetHashCode(); }

		// Destroys obj at the end of the current frame.
		public static void Destroy(Object obj)
		{
			if (obj is not null) PlayerLoop.pendingDestroy.Add(obj);
		}

		public static T Instantiate<T>(T original) where T : Object { return Instantiate(original, null); }

		public static T Instantiate<T>(T original, Transform parent) where T : Object
		{
			return (T)(Object)Cloner.Clone((GameObject)(Object)original, parent);
		}
	}

	public sealed class GameObject : Object
	{
		// The scene's root objects, in creation order. Prefabs loaded by Resources are not here.
		internal static readonly List<GameObject> roots = new List<GameObject>();

		internal readonly List<Component> components = new List<Component>();
		private readonly RectTransform transformRef = new RectTransform();
		internal bool active = true;
		// Part of a template loaded by Resources: not in the scene, never updated.
		internal bool isAsset;

		public GameObject(string name) : this(name, false)
		{
			roots.Add(this);
		}

		// Not in the scene's roots: a view template (asset) or a copy that Instantiate places.
		internal GameObject(string name, bool asset)
		{
			this.name = name;
			isAsset = asset;
			transformRef.go = this;
			components.Add(transformRef);
		}

		public Transform transform { get { return transformRef; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return active; } }

		public bool activeInHierarchy
		{
			get
			{
				for (Transform t = transformRef; t is not null; t = t.parentRef)
					if (!t.go.active) return false;
				return true;
			}
		}

		// In the live scene (not a Resources template, not destroyed).
		internal bool inScene { get { return !isAsset && !destroyed; } }

		public void SetActive(bool value)
		{
			if (active == value) return;
			bool was = activeInHierarchy;
			active = value;
			bool now = activeInHierarchy;
			if (!inScene || was == now) return;
			if (now) PlayerLoop.Activate(this); else PlayerLoop.Deactivate(this);
		}

		// The scene's root objects (a snapshot), for the host.
		public static IReadOnlyList<GameObject> GetRootObjects() { return roots.ToArray(); }

		// First active object with that name, depth-first through the scene. A name with '/' is a
		// path: its first part names an active object, the rest a path below it.
		public static GameObject Find(string name)
		{
			int slash = name.IndexOf('/');
			string first = slash < 0 ? name : name.Substring(0, slash);
			foreach (GameObject root in roots)
			{
				foreach (GameObject go in root.Walk(false))
				{
					if (go.name != first) continue;
					if (slash < 0) return go;
					Transform t = go.transform.Find(name.Substring(slash + 1));
					if (t is not null && t.go.activeInHierarchy) return t.go;
				}
			}
			return null;
		}

		// Depth-first pre-order walk of this tree; unless includeInactive, inactive objects and their
		// children are skipped.
		internal IEnumerable<GameObject> Walk(bool includeInactive)
		{
			if (!includeInactive && !activeInHierarchy) yield break;
			var stack = new Stack<GameObject>();
			stack.Push(this);
			while (stack.Count > 0)
			{
				GameObject go = stack.Pop();
				yield return go;
				List<Transform> kids = go.transformRef.children;
				for (int i = kids.Count - 1; i >= 0; i--)
					if (includeInactive || kids[i].go.active) stack.Push(kids[i].go);
			}
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in components)
				if (type.IsInstanceOfType(c)) return c;
			return null;
		}

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

		// This object's and its active descendants' components, depth-first pre-order.
		public T[] GetComponentsInChildren<T>()
		{
			var list = new List<T>();
			foreach (GameObject go in Walk(false))
				foreach (Component c in go.components)
					if (c is T t) list.Add(t);
			return list.ToArray();
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type type)
		{
			var c = (Component)Activator.CreateInstance(type);
			c.go = this;
			components.Add(c);
			if (inScene && activeInHierarchy && c is MonoBehaviour mb) PlayerLoop.Wake(mb);
			return c;
		}
	}

	public class Component : Object
	{
		internal GameObject go;

		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go.transform; } }

		public override string name
		{
			get { return go.name; }
			set { go.name = value; }
		}

		public T GetComponent<T>() { return go.GetComponent<T>(); }
		public T[] GetComponentsInChildren<T>() { return go.GetComponentsInChildren<T>(); }
	}

	// Base of the game's scripts. Awake, Start, Update and OnDestroy are found by name (any
	// access, base classes included) and called by PlayerLoop.
	public class MonoBehaviour : Component
	{
		internal bool awoken;
		internal bool started;

		// Runs the routine up to its first yield now, then frame by frame (see PlayerLoop).
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			var co = new Coroutine(this, routine);
			PlayerLoop.coroutines.Add(co);
			PlayerLoop.Step(co);
			return co;
		}

		public void StopAllCoroutines()
		{
			foreach (Coroutine co in PlayerLoop.coroutines.ToArray())
				if (ReferenceEquals(co.owner, this)) co.Stop();
		}

		// Calls the parameterless method methodName (any access) after time seconds of game time.
		public void Invoke(string methodName, float time)
		{
			PlayerLoop.invokes.Add(new PlayerLoop.PendingInvoke(this, methodName, Time.time + time, Time.frameCount));
		}
	}

	// Every object's transform is a RectTransform. Positions are plain offsets (no rotation or
	// scale); SetParent keeps the world position, as in Unity.
	public class Transform : Component
	{
		internal Transform parentRef;
		internal readonly List<Transform> children = new List<Transform>();
		internal Vector3 local;

		public Transform parent { get { return parentRef; } }

		public int childCount { get { return children.Count; } }

		public Transform GetChild(int index) { return children[index]; }

		// World position: the sum of the local positions up the tree.
		internal Vector3 position
		{
			get { return parentRef is null ? local : parentRef.position + local; }
			set { local = parentRef is null ? value : value - parentRef.position; }
		}

		public void SetParent(Transform parent)
		{
			if (ReferenceEquals(parent, parentRef)) return;
			bool wasActive = go.inScene && go.activeInHierarchy;
			Vector3 world = position;
			if (parentRef is null) GameObject.roots.Remove(go);
			else parentRef.children.Remove(this);
			parentRef = parent;
			parent.children.Add(this);
			position = world;

			bool nowActive = go.inScene && go.activeInHierarchy;
			if (nowActive && !wasActive) PlayerLoop.Activate(go);
			else if (wasActive && !nowActive) PlayerLoop.Deactivate(go);
		}

		// Finds a descendant by path "a/b/c": each segment names a direct child (inactive included).
		public Transform Find(string n) { return FindPath(this, n.Split('/'), 0); }

		private static Transform FindPath(Transform from, string[] parts, int index)
		{
			foreach (Transform child in from.children)
			{
				if (child.go.name != parts[index]) continue;
				if (index == parts.Length - 1) return child;
				Transform found = FindPath(child, parts, index + 1);
				if (found is not null) return found;
			}
			return null;
		}
	}

	// anchoredPosition3D is the local position; anchoredPosition is its x and y.
	public sealed class RectTransform : Transform
	{
		public Vector3 anchoredPosition3D
		{
			get { return local; }
			set { local = value; }
		}

		public Vector2 anchoredPosition
		{
			set { local = new Vector3(value.x, value.y, local.z); }
		}
	}

	// Instantiate's deep copy.
	internal static class Cloner
	{
		internal static GameObject Clone(GameObject original, Transform parent)
		{
			var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			var pairs = new List<KeyValuePair<Component, Component>>();
			GameObject root = CopyTree(original, map, pairs);
			foreach (var p in pairs) CopyFields(p.Key, p.Value, map);
			root.name = original.name + "(Clone)";

			// The copy goes under parent (keeping its local position) or to the scene's roots, and
			// is woken once complete.
			if (parent is not null)
			{
				root.transform.parentRef = parent;
				parent.children.Add(root.transform);
			}
			else GameObject.roots.Add(root);
			if (root.activeInHierarchy) PlayerLoop.Activate(root);
			return root;
		}

		private static GameObject CopyTree(GameObject src, Dictionary<Object, Object> map, List<KeyValuePair<Component, Component>> pairs)
		{
			var dst = new GameObject(src.name, false) { active = src.active };
			dst.transform.local = src.transform.local;
			map[src] = dst;
			map[src.transform] = dst.transform;
			foreach (Component c in src.components)
			{
				if (c is Transform) continue;
				var copy = (Component)Activator.CreateInstance(c.GetType());
				copy.go = dst;
				dst.components.Add(copy);
				map[c] = copy;
				pairs.Add(new KeyValuePair<Component, Component>(c, copy));
			}
			foreach (Transform child in src.transform.children)
			{
				GameObject childCopy = CopyTree(child.go, map, pairs);
				childCopy.transform.parentRef = dst.transform;
				dst.transform.children.Add(childCopy.transform);
			}
			return dst;
		}

		// Copies the fields declared below the stand-in's base classes: values and strings as they
		// are, objects and lists of objects remapped into the copy. Anything else (events,
		// delegates, other containers) keeps the copy's own start value, as Unity leaves runtime
		// state behind.
		private static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
		{
			for (Type t = src.GetType(); t != typeof(MonoBehaviour) && t != typeof(Component); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					object v = f.GetValue(src);
					if (v is null || v is string || v.GetType().IsValueType) f.SetValue(dst, v);
					else if (v is Object o) f.SetValue(dst, Remap(o, map));
					else if (v is IList list && f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>))
					{
						var copy = (IList)Activator.CreateInstance(f.FieldType);
						foreach (object item in list) copy.Add(item is Object io ? Remap(io, map) : item);
						f.SetValue(dst, copy);
					}
				}
			}
		}

		private static Object Remap(Object o, Dictionary<Object, Object> map)
		{
			return map.TryGetValue(o, out Object mapped) ? mapped : o;
		}
	}
}
