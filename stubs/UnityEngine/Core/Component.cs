// Stand-in for the Unity engine: UnityEngine.Component and Behaviour.
using System;
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }

		public Transform transform { get { return gameObject.transform; } }

		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }

		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }

		public Component GetComponent(Type type) { return gameObject.GetComponent(type); }

		public T[] GetComponents<T>() { return gameObject.GetComponents<T>(); }

		public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }

		public T[] GetComponentsInChildren<T>() { return gameObject.GetComponentsInChildren<T>(); }

		public T[] GetComponentsInChildren<T>(bool includeInactive) { return gameObject.GetComponentsInChildren<T>(includeInactive); }

		// Called when the component is added to its GameObject (colliders fit the mesh here, as in Unity).
		internal virtual void OnAdded() { }

		// Instantiate: the stand-in's own components copy their whole state; the project's copy what Unity
		// serializes (public fields that are not [NonSerialized]), lists and [Serializable] objects as copies, the rest from the field initializers.
		static readonly MethodInfo memberwiseClone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

		internal virtual Component CloneComponent()
		{
			if (GetType().Assembly == typeof(Component).Assembly) return (Component)FreshCopy();
			var copy = (Component)System.Activator.CreateInstance(GetType(), true);
			// Only public fields are read, so private fields marked [SerializeField] keep their
			// initializer values in the copy, unlike Unity's Instantiate, which copies them.
			for (Type t = GetType(); t != typeof(MonoBehaviour) && t != typeof(Component) && t != null; t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
				{
					if (f.IsNotSerialized || f.IsInitOnly) continue;
					object v = f.GetValue(this);
					if (v is IList list && !(v is Array) && v.GetType().IsGenericType) v = System.Activator.CreateInstance(v.GetType(), list);
					else if (v is Array a) v = a.Clone();
					else if (v != null && !(v is Object) && !(v is string) && v.GetType().IsClass && v.GetType().IsSerializable) v = memberwiseClone.Invoke(v, null);
					f.SetValue(copy, v);
				}
			return copy;
		}
	}

	public class Behaviour : Component
	{
		bool enabledValue = true;

		public bool enabled
		{
			get { return enabledValue; }
			set
			{
				if (enabledValue == value) return;
				enabledValue = value;
				if (this is MonoBehaviour mb && gameObject != null && gameObject.activeInHierarchy)
				{
					if (value) mb.OnBecameActive(); else mb.OnBecameInactive();
				}
			}
		}

		public bool isActiveAndEnabled { get { return enabledValue && gameObject.activeInHierarchy; } }
	}
}
