// Stand-in for Unity's UnityEngine object model (Object, GameObject, Component, Behaviour,
// MonoBehaviour, Transform, RectTransform), written for this project's console host: the scene is
// a set of GameObject trees held in memory, with Unity's rules for activation, Instantiate (deep
// copy with references remapped into the copy), Destroy (at the end of the frame, after which the
// object compares equal to null) and Transform paths. Nothing is rendered.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public class Object
	{
		private string objectName = "";
		// Destroy was called; the object goes at the end of the frame.
		internal bool destroyPending;
		// Destroyed: from now on the object compares equal to null, as in Unity.
		internal bool destroyed;

		public virtual string name
		{
			get { return objectName; }
			set { objectName = value ?? ""; }
		}

		// Unity's null check: a destroyed object equals null.
		public static bool operator ==(Object a, Object b)
		{
			bool aNull = a is null, bNull = b is null;
			if (aNull && bNull) return true;
			if (bNull) return a.destroyed;
			if (aNull) return b.destroyed;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public static implicit operator bool(Object o) { return o is not null && !o.destroyed; }

		public override bool Equals(object other)
		{
			if (other is Object o) return this == o;
			return other is null && destroyed;
		}

		public override int GetHashCode() { return RuntimeHelpers.GetHashCode(this); }

		public override string ToString()
		{
			return destroyed ? "null" : name + " (" + GetType().FullName + ")";
		}

		// Marks obj for destruction at the end of the current frame.
		public static void Destroy(Object obj)
		{
			if (obj is null || obj.destroyed || obj.destroyPending) return;
			if (obj is Transform)
			{
				Debug.LogError("Can't destroy Transform component of '" + obj.name + "'. Destroy the GameObject instead.");
				return;
			}
			obj.destroyPending = true;
			PlayerLoop.pendingDestroy.Add(obj);
		}

		public static Object Instantiate(Object original) { return Cloner.Clone(original, null); }
		public static Object Instantiate(Object original, Transform parent) { return Cloner.Clone(original, parent); }
		public static T Instantiate<T>(T original) where T : Object { return (T)Cloner.Clone(original, null); }
		public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Cloner.Clone(original, parent); }

		internal Object ShallowCopy() { return (Object)MemberwiseClone(); }
	}

	public sealed class GameObject : Object
	{
		// The scene's root objects, in creation order. Prefabs loaded by Resources are not here.
		internal static readonly List<GameObject> roots = new List<GameObject>();

		internal readonly List<Component> components = new List<Component>();
		private readonly RectTransform transformRef;
		internal bool active = true;
		// Part of a template loaded by Resources: not in the scene, never updated.
		internal bool isAsset;

		public GameObject() : this("New Game Object") { }

		public GameObject(string name) : this(name, false) { }

		internal GameObject(string name, bool asset)
		{
			this.name = name;
			isAsset = asset;
			transformRef = new RectTransform();
			transformRef.go = this;
			components.Add(transformRef);
			if (!asset) roots.Add(this);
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
		// path (from a root when it starts with '/').
		public static GameObject Find(string name)
		{
			if (name is null) return null;
			bool absolute = name.StartsWith("/");
			string trimmed = name.TrimStart('/');
			int slash = trimmed.IndexOf('/');
			string first = slash < 0 ? trimmed : trimmed.Substring(0, slash);
			foreach (GameObject root in roots.ToArray())
			{
				IEnumerable<GameObject> candidates = absolute ? (root.active ? new[] { root } : new GameObject[0]) : root.Walk(false);
				foreach (GameObject go in candidates)
				{
					if (go.name != first) continue;
					if (slash < 0) return go;
					Transform t = go.transform.Find(trimmed.Substring(slash + 1));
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

		// This object's and its descendants' components, depth-first pre-order; inactive objects are
		// left out unless includeInactive (as in Unity).
		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			var list = new List<T>();
			foreach (GameObject go in Walk(includeInactive))
				foreach (Component c in go.components)
					if (c is T t) list.Add(t);
			return list.ToArray();
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type type)
		{
			// Every object already has a RectTransform.
			if (typeof(Transform).IsAssignableFrom(type)) return transformRef;
			if (!typeof(Component).IsAssignableFrom(type) || type.IsAbstract)
				throw new ArgumentException("AddComponent: " + type + " is not a concrete Component type");
			var c = (Component)Activator.CreateInstance(type, true);
			c.go = this;
			Cloner.InitSerializedFields(c);
			components.Add(c);
			if (inScene && activeInHierarchy && c is MonoBehaviour mb) PlayerLoop.Wake(mb);
			return c;
		}
	}

	public class Component : Object
	{
		internal GameObject go;

		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go?.transform; } }

		public override string name
		{
			get { return go is null ? base.name : go.name; }
			set { if (go is null) base.name = value; else go.name = value; }
		}

		public Component GetComponent(Type type) { return go.GetComponent(type); }
		public T GetComponent<T>() { return go.GetComponent<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return go.GetComponentsInChildren<T>(includeInactive); }
	}

	// A component that can be switched off: a disabled behaviour gets no Start/Update and no
	// pointer events.
	public class Behaviour : Component
	{
		internal bool enabledFlag = true;

		public bool enabled
		{
			get { return enabledFlag; }
			set { enabledFlag = value; }
		}
	}

	// Base of the game's scripts. Awake, Start, Update and OnDestroy are found by name (any
	// access, base classes included) and called by PlayerLoop.
	public class MonoBehaviour : Behaviour
	{
		internal bool awoken;
		internal bool started;

		// Runs the routine up to its first yield now, then frame by frame (see PlayerLoop).
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (routine is null) throw new ArgumentNullException(nameof(routine));
			if (destroyed || go is null || !go.inScene || !go.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
				return null;
			}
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
			PlayerLoop.invokes.Add(new PlayerLoop.PendingInvoke(this, methodName, Time.timeExact + time, Time.frameCount));
		}
	}

	// Every object's transform is a RectTransform. Positions are plain offsets (no rotation or
	// scale); SetParent(parent) keeps the world position, as in Unity.
	public class Transform : Component, IEnumerable
	{
		internal Transform parentRef;
		internal readonly List<Transform> children = new List<Transform>();
		internal Vector3 local;

		public Transform parent
		{
			get { return parentRef; }
			set { SetParent(value, true); }
		}

		public int childCount { get { return children.Count; } }

		public Transform GetChild(int index) { return children[index]; }

		// World position: the sum of the local positions up the tree.
		internal Vector3 position
		{
			get { return parentRef is null ? local : parentRef.position + local; }
			set { local = parentRef is null ? value : value - parentRef.position; }
		}

		public void SetParent(Transform parent) { SetParent(parent, true); }

		public void SetParent(Transform parent, bool worldPositionStays)
		{
			if (ReferenceEquals(parent, parentRef)) return;
			for (Transform t = parent; t is not null; t = t.parentRef)
				if (ReferenceEquals(t, this)) throw new InvalidOperationException("SetParent: '" + name + "' cannot become a child of itself or of its own child");
			bool wasActive = go.inScene && go.activeInHierarchy;
			Vector3 world = position;

			if (parentRef is null) GameObject.roots.Remove(go);
			else parentRef.children.Remove(this);
			parentRef = parent;
			if (parent is null) { if (!go.isAsset) GameObject.roots.Add(go); }
			else parent.children.Add(this);
			if (worldPositionStays) position = world;

			bool nowActive = go.inScene && go.activeInHierarchy;
			if (nowActive && !wasActive) PlayerLoop.Activate(go);
			else if (wasActive && !nowActive) PlayerLoop.Deactivate(go);
		}

		// Finds a descendant by path "a/b/c": each segment names a direct child (inactive included).
		public Transform Find(string n)
		{
			if (n is null) return null;
			string[] parts = n.Split('/', StringSplitOptions.RemoveEmptyEntries);
			return parts.Length == 0 ? this : FindPath(this, parts, 0);
		}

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

		public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }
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
			get { return new Vector2(local.x, local.y); }
			set { local = new Vector3(value.x, value.y, local.z); }
		}
	}

	// Instantiate's deep copy, and the serializer's defaults for new components.
	internal static class Cloner
	{
		internal static Object Clone(Object original, Transform parent)
		{
			if (original is null || original.destroyed)
				throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject srcRoot = original as GameObject ?? (original as Component)?.gameObject;
			if (srcRoot is null)
			{
				// An asset (Sprite, Material, ...): a plain copy.
				Object copy = original.ShallowCopy();
				copy.destroyPending = false;
				copy.name = original.name + "(Clone)";
				return copy;
			}

			var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			var pairs = new List<KeyValuePair<Component, Component>>();
			bool asset = parent is not null && parent.go.isAsset;
			GameObject root = CopyTree(srcRoot, asset, map, pairs);
			foreach (var p in pairs) CopyFields(p.Key, p.Value, p.Key.GetType(), map, 0);
			root.name = srcRoot.name + "(Clone)";

			// The copy goes under parent (keeping its local position) or to the scene's roots, and
			// is woken once complete.
			if (parent is not null)
			{
				root.transform.parentRef = parent;
				parent.children.Add(root.transform);
			}
			else GameObject.roots.Add(root);
			if (root.inScene && root.activeInHierarchy) PlayerLoop.Activate(root);
			return map[original];
		}

		private static GameObject CopyTree(GameObject src, bool asset, Dictionary<Object, Object> map, List<KeyValuePair<Component, Component>> pairs)
		{
			var dst = new GameObject(src.name, true);
			dst.isAsset = asset;
			dst.active = src.active;
			map[src] = dst;
			map[src.transform] = dst.transform;
			dst.transform.local = src.transform.local;
			foreach (Component c in src.components)
			{
				if (c is Transform) continue;
				var copy = (Component)Activator.CreateInstance(c.GetType(), true);
				copy.go = dst;
				if (c is Behaviour b) ((Behaviour)copy).enabledFlag = b.enabledFlag;
				dst.components.Add(copy);
				map[c] = copy;
				pairs.Add(new KeyValuePair<Component, Component>(c, copy));
			}
			foreach (Transform child in src.transform.children)
			{
				GameObject childCopy = CopyTree(child.go, asset, map, pairs);
				childCopy.transform.parentRef = dst.transform;
				dst.transform.children.Add(childCopy.transform);
			}
			return dst;
		}

		// Member-wise copy of the fields declared from type down to (not including) the stand-in's
		// base classes. References into the copied tree are remapped, lists and arrays are copied
		// element by element, UnityEvents start empty (runtime listeners are not copied), and other
		// containers and delegates keep the copy's own initial value rather than being shared.
		private static void CopyFields(object src, object dst, Type type, Dictionary<Object, Object> map, int depth)
		{
			for (Type t = type; t is not null && !IsStandInBase(t); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					object v = f.GetValue(src);
					if (TryCopyValue(v, f.FieldType, map, depth, out object copy)) f.SetValue(dst, copy);
				}
			}
		}

		private static bool IsStandInBase(Type t)
		{
			return t == typeof(object) || t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour) || t == typeof(Transform);
		}

		private static bool TryCopyValue(object v, Type declared, Dictionary<Object, Object> map, int depth, out object copy)
		{
			copy = v;
			if (v is null)
			{
				if (typeof(Events.UnityEvent).IsAssignableFrom(declared)) return false;
				return true;
			}
			Type t = v.GetType();
			if (t.IsValueType || v is string) return true;
			if (v is Object o)
			{
				copy = map.TryGetValue(o, out Object mapped) ? mapped : o;
				return true;
			}
			if (v is Events.UnityEvent)
			{
				copy = Activator.CreateInstance(t, true);
				return true;
			}
			if (depth > 10) return false;
			if (v is Array arr && arr.Rank == 1)
			{
				Type et = t.GetElementType();
				Array a = Array.CreateInstance(et, arr.Length);
				for (int i = 0; i < arr.Length; i++)
					if (TryCopyValue(arr.GetValue(i), et, map, depth + 1, out object e)) a.SetValue(e, i);
				copy = a;
				return true;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				Type et = t.GetGenericArguments()[0];
				var list = (IList)Activator.CreateInstance(t);
				foreach (object item in (IList)v)
					list.Add(TryCopyValue(item, et, map, depth + 1, out object e) ? e : null);
				copy = list;
				return true;
			}
			if (IsUserSerializable(t))
			{
				object c = RuntimeHelpers.GetUninitializedObject(t);
				CopyFields(v, c, t, map, depth + 1);
				copy = c;
				return true;
			}
			return false;
		}

		private static bool IsUserSerializable(Type t)
		{
			return t.IsClass && t.IsDefined(typeof(SerializableAttribute), false) && !(t.Namespace ?? "").StartsWith("System")
				&& !typeof(Delegate).IsAssignableFrom(t);
		}

		// As Unity's serializer does for a new component: serialized UnityEvent, List and array
		// fields left null get an empty value.
		internal static void InitSerializedFields(Component c)
		{
			for (Type t = c.GetType(); t is not null && !IsStandInBase(t); t = t.BaseType)
			{
				if (t.Assembly == typeof(Object).Assembly) break;
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.GetValue(c) is not null || f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
					if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), true)) continue;
					Type ft = f.FieldType;
					if (typeof(Events.UnityEvent).IsAssignableFrom(ft) && !ft.IsAbstract) f.SetValue(c, Activator.CreateInstance(ft, true));
					else if (ft.IsArray && ft.GetArrayRank() == 1) f.SetValue(c, Array.CreateInstance(ft.GetElementType(), 0));
					else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(c, Activator.CreateInstance(ft));
				}
			}
		}
	}
}
