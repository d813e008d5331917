// Stand-in for the Unity engine: UnityEngine.GameObject (components, hierarchy, active state, Find, cloning for Instantiate).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public sealed partial class GameObject : Object
	{
		internal static readonly List<GameObject> all = new List<GameObject>();
		internal readonly List<Component> components = new List<Component>();
		bool activeSelfValue = true;
		internal bool isAsset;

		public Transform transform { get; private set; }
		public int layer;
		public string tag = "Untagged";

		public GameObject() : this("New Game Object") { }

		public GameObject(string name, params Type[] componentTypes)
		{
			this.name = name;
			transform = new Transform();
			transform.gameObject = this;
			components.Add(transform);
			all.Add(this);
			foreach (Type t in componentTypes) AddComponent(t);
		}

		public GameObject gameObject { get { return this; } }

		public bool activeSelf { get { return activeSelfValue; } }

		public bool activeInHierarchy
		{
			// A destroyed object just reports inactive here; in Unity, reading a property of a
			// destroyed GameObject throws MissingReferenceException.
			get { return !destroyed && !isAsset && activeSelfValue && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value)
		{
			if (activeSelfValue == value) return;
			bool wasActive = activeInHierarchy;
			activeSelfValue = value;
			if (wasActive != activeInHierarchy) HierarchyActiveChanged(activeInHierarchy);
		}

		// Runs Awake/OnEnable (or OnDisable) on the behaviours below an object whose active state in the hierarchy changed.
		internal void HierarchyActiveChanged(bool nowActive)
		{
			foreach (Component c in components.ToArray())
				if (c is MonoBehaviour mb) { if (nowActive) mb.OnBecameActive(); else mb.OnBecameInactive(); }
			foreach (Transform child in transform.children.ToArray())
				if (child.gameObject.activeSelf) child.gameObject.HierarchyActiveChanged(nowActive);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type type)
		{
			var c = (Component)System.Activator.CreateInstance(type, true);
			c.gameObject = this;
			components.Add(c);
			c.OnAdded();
			if (c is MonoBehaviour mb && activeInHierarchy) mb.OnBecameActive();
			return c;
		}

		internal void RemoveComponent(Component c)
		{
			if (c is MonoBehaviour mb) mb.OnRemoved();
			c.destroyed = true;
			components.Remove(c);
		}

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

		public Component GetComponent(Type type)
		{
			foreach (Component c in components) if (type.IsInstanceOfType(c)) return c;
			return null;
		}

		public T[] GetComponents<T>()
		{
			var list = new List<T>();
			foreach (Component c in components) if (c is T t) list.Add(t);
			return list.ToArray();
		}

		public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }

		public T GetComponentInChildren<T>(bool includeInactive)
		{
			T[] found = GetComponentsInChildren<T>(includeInactive);
			return found.Length > 0 ? found[0] : default(T);
		}

		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			var list = new List<T>();
			CollectInChildren(list, includeInactive);
			return list.ToArray();
		}

		void CollectInChildren<T>(List<T> list, bool includeInactive)
		{
			if (!includeInactive && !activeInHierarchy) return;
			foreach (Component c in components) if (c is T t) list.Add(t);
			foreach (Transform child in transform.children) child.gameObject.CollectInChildren(list, includeInactive);
		}

		public static GameObject Find(string name)
		{
			// Matches the name only, in order of creation; Unity's Find also takes slash-separated
			// hierarchy paths such as "Parent/Child".
			foreach (GameObject go in all) if (go.name == name && go.activeInHierarchy) return go;
			return null;
		}

		internal void DestroyTree()
		{
			if (destroyed) return;
			foreach (Transform child in transform.children.ToArray()) child.gameObject.DestroyTree();
			bool wasActive = activeInHierarchy;
			foreach (Component c in components.ToArray())
				if (c is MonoBehaviour mb) { if (wasActive) mb.OnBecameInactive(); mb.OnRemoved(); }
			foreach (Component c in components) c.destroyed = true;
			if (transform.parent != null) transform.parent.children.Remove(transform);
			destroyed = true;
			all.Remove(this);
		}

		// Instantiate: clones the tree with its components; references inside the tree point at the clones.
		internal static GameObject CloneTree(GameObject source)
		{
			var map = new Dictionary<Object, Object>();
			GameObject clone = CloneNode(source, null, map);
			clone.name = source.name + "(Clone)";
			foreach (var pair in map)
				if (pair.Value is Component c && !(c is Transform)) RemapFields(c, map);
			if (clone.activeSelf) clone.HierarchyActiveChanged(true);
			return clone;
		}

		static GameObject CloneNode(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			var go = new GameObject(source.name);
			go.layer = source.layer;
			go.tag = source.tag;
			go.activeSelfValue = source.activeSelfValue;
			map[source] = go;
			map[source.transform] = go.transform;
			go.transform.CopyLocalFrom(source.transform);
			if (parent != null) go.transform.AttachTo(parent);
			foreach (Component c in source.components)
			{
				if (c is Transform) continue;
				Component copy = c.CloneComponent();
				copy.gameObject = go;
				go.components.Add(copy);
				map[c] = copy;
			}
			foreach (Transform child in source.transform.children) CloneNode(child.gameObject, go.transform, map);
			return go;
		}

		static void RemapFields(Component c, Dictionary<Object, Object> map)
		{
			for (Type t = c.GetType(); t != null && t != typeof(Component); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					object v = f.GetValue(c);
					if (v is Object o && map.TryGetValue(o, out Object mapped)) f.SetValue(c, mapped);
					else if (v is IList list && !(v is string)) f.SetValue(c, RemapList(list, map));
				}
		}

		static object RemapList(IList list, Dictionary<Object, Object> map)
		{
			bool any = false;
			foreach (object item in list) if (item is Object o && map.ContainsKey(o)) { any = true; break; }
			if (!any) return list;
			IList copy = list is Array a ? (IList)a.Clone() : (IList)System.Activator.CreateInstance(list.GetType(), list);
			for (int i = 0; i < copy.Count; i++)
				if (copy[i] is Object o && map.TryGetValue(o, out Object mapped)) copy[i] = mapped;
			return copy;
		}
	}
}
