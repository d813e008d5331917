// Stand-in for the Unity engine: UnityEngine.Object (identity, destroyed-equals-null, Instantiate, Destroy, Find).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		static int lastId;
		int instanceId = ++lastId;
		internal bool destroyed;
		string objectName = "";

		public virtual string name { get { return objectName; } set { objectName = value; } }

		public int GetInstanceID() { return instanceId; }

		public static implicit operator bool(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = !a, bNull = !b;
			// Two different destroyed objects compare equal here, since both count as null; Unity
			// compares such objects by instance ID, so only the same object equals itself.
			if (aNull || bNull) return aNull && bNull;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public override bool Equals(object other) { return other is Object o ? this == o : (other == null && !this); }

		public override int GetHashCode() { return instanceId; }

		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		// Copies an asset (Mesh, Material, Texture2D ...) field by field; GameObjects and Components clone their tree.
		internal virtual Object CloneObject() { return FreshCopy(); }

		internal Object FreshCopy()
		{
			var copy = (Object)MemberwiseClone();
			copy.instanceId = ++lastId;
			return copy;
		}

		public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }

		public static T Instantiate<T>(T original, Transform parent) where T : Object
		{
			T clone = Instantiate(original);
			GameObject go = GameObjectOf(clone);
			if (go != null) go.transform.SetParent(parent, false);
			return clone;
		}

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			T clone = Instantiate(original);
			GameObject go = GameObjectOf(clone);
			if (go != null) { go.transform.position = position; go.transform.rotation = rotation; }
			return clone;
		}

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
		{
			T clone = Instantiate(original, position, rotation);
			GameObject go = GameObjectOf(clone);
			if (go != null) go.transform.SetParent(parent, true);
			return clone;
		}

		public static Object Instantiate(Object original)
		{
			if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject go = GameObjectOf(original);
			if (go == null)
			{
				Object copy = original.CloneObject();
				copy.name = original.name + "(Clone)";
				return copy;
			}
			GameObject cloneGo = GameObject.CloneTree(go);
			if (original is GameObject) return cloneGo;
			int index = go.components.IndexOf((Component)original);
			return cloneGo.components[index];
		}

		static GameObject GameObjectOf(Object o)
		{
			if (o is GameObject g) return g;
			if (o is Component c) return c.gameObject;
			return null;
		}

		// Unity destroys at the end of the frame; the player loop calls ProcessDestroyQueue.
		static readonly List<Object> destroyQueue = new List<Object>();

		public static void Destroy(Object o) { Destroy(o, 0f); }

		public static void Destroy(Object o, float t)
		{
			if (!o) return;
			if (t > 0f) { MonoBehaviour.Scheduler.After(t, () => DestroyImmediate(o)); return; }
			if (!destroyQueue.Contains(o)) destroyQueue.Add(o);
		}

		internal static void ProcessDestroyQueue()
		{
			while (destroyQueue.Count > 0)
			{
				Object o = destroyQueue[0];
				destroyQueue.RemoveAt(0);
				DestroyImmediate(o);
			}
		}

		public static void DestroyImmediate(Object o) { DestroyImmediate(o, false); }

		/// <summary>
		/// allowDestroyingAssets is ignored in this stub, and any object is destroyed; Unity
		/// refuses to destroy an asset unless it is true.
		/// </summary>
		public static void DestroyImmediate(Object o, bool allowDestroyingAssets)
		{
			if (!o) return;
			if (o is GameObject go) go.DestroyTree();
			else if (o is Component c) c.gameObject.RemoveComponent(c);
			else o.destroyed = true;
		}

		public static T FindObjectOfType<T>() where T : Object { return FindObjectsOfType<T>().FirstOrDefault(); }

		public static T[] FindObjectsOfType<T>() where T : Object
		{
			var found = new List<T>();
			foreach (GameObject go in GameObject.all.ToArray())
			{
				if (!go.activeInHierarchy) continue;
				if (go is T g) found.Add(g);
				foreach (Component c in go.components) if (c is T t && (!(c is Behaviour b) || b.enabled)) found.Add(t);
			}
			return found.ToArray();
		}
	}
}
