// Stand-in for the Unity engine: UnityEngine.MonoBehaviour (life-cycle messages found by name, coroutines, print).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started, enableCalled;

		public bool useGUILayout = true;

		public static void print(object message) { Debug.Log(message); }

		public Coroutine StartCoroutine(IEnumerator routine) { return Scheduler.Start(this, routine); }

		public void StopCoroutine(Coroutine routine) { if (routine != null) routine.done = true; }

		public void StopCoroutine(IEnumerator routine) { Scheduler.Stop(this, routine); }

		public void StopAllCoroutines() { Scheduler.Stop(this, null); }

		internal void OnBecameActive()
		{
			if (!awoken)
			{
				awoken = true;
				Scheduler.behaviours.Add(this);
				Message("Awake");
				if (destroyed) return;
			}
			if (enabled && !enableCalled)
			{
				enableCalled = true;
				Message("OnEnable");
			}
		}

		internal void OnBecameInactive()
		{
			if (enableCalled)
			{
				enableCalled = false;
				Message("OnDisable");
			}
			if (gameObject != null && !gameObject.activeInHierarchy) StopAllCoroutines();
		}

		internal void OnRemoved()
		{
			OnBecameInactive();
			StopAllCoroutines();
			if (awoken) Message("OnDestroy");
			Scheduler.behaviours.Remove(this);
		}

		static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

		internal static MethodInfo FindMessage(Type type, string name)
		{
			if (messages.TryGetValue((type, name), out MethodInfo found)) return found;
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				// Only parameterless methods are found, so messages that Unity sends with an
				// argument, such as OnApplicationPause(bool), are never matched here.
				found = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
				if (found != null) break;
			}
			messages[(type, name)] = found;
			return found;
		}

		// Calls a message such as Update; an exception is printed and the program goes on, as in Unity.
		internal void Message(string name)
		{
			MethodInfo m = FindMessage(GetType(), name);
			if (m == null) return;
			try
			{
				object result = m.Invoke(this, null);
				// Any message that returns IEnumerator is run as a coroutine; Unity does so only
				// for Start and some event messages, not for Awake or Update.
				if (result is IEnumerator routine) StartCoroutine(routine);
			}
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
		}

		// Runs coroutines and keeps the list of live behaviours for the player loop.
		internal static class Scheduler
		{
			internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
			static readonly List<Coroutine> running = new List<Coroutine>();
			static readonly List<(float time, Action action)> timed = new List<(float, Action)>();

			internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
			{
				var c = new Coroutine { owner = owner };
				c.stack.Push(routine);
				running.Add(c);
				Step(c);
				return c;
			}

			internal static void Stop(MonoBehaviour owner, IEnumerator routine)
			{
				foreach (Coroutine c in running)
					if (c.owner == (object)owner && (routine == null || c.stack.Contains(routine))) c.done = true;
			}

			internal static void After(float seconds, Action action) { timed.Add((Time.time + seconds, action)); }

			static void Step(Coroutine c)
			{
				while (!c.done)
				{
					IEnumerator top = c.stack.Peek();
					bool moved;
					try { moved = top.MoveNext(); }
					catch (Exception e) { Debug.LogException(e); c.done = true; return; }
					if (!moved)
					{
						c.stack.Pop();
						if (c.stack.Count == 0) c.done = true;
						continue;
					}
					object y = top.Current;
					if (y is IEnumerator nested) { c.stack.Push(nested); continue; }
					c.waitingFor = y;
					c.waitFrame = Time.frameCount;
					c.resumeTime = y is WaitForSeconds w ? Time.time + w.seconds : 0f;
					return;
				}
			}

			// endOfFrame: the pass after OnGUI, where WaitForEndOfFrame resumes; else the pass after Update.
			internal static void Resume(bool endOfFrame)
			{
				foreach (Coroutine c in running.ToArray())
				{
					if (c.done) continue;
					object w = c.waitingFor;
					bool ready;
					if (w is WaitForEndOfFrame) ready = endOfFrame;
					else if (endOfFrame) ready = false;
					else if (w is WaitForSeconds) ready = Time.time >= c.resumeTime;
					else if (w is Coroutine other) ready = other.done;
					else if (w is WWW www) ready = www.isDone;
					else ready = c.waitFrame < Time.frameCount;
					if (ready) Step(c);
				}
				running.RemoveAll(c => c.done);
				if (!endOfFrame)
					foreach (var t in timed.ToArray())
						if (Time.time >= t.time) { timed.Remove(t); t.action(); }
			}

			// A coroutine waits for a web request that has not come back yet.
			internal static bool WaitingForWeb
			{
				get { foreach (Coroutine c in running) if (!c.done && c.waitingFor is WWW www && !www.isDone) return true; return false; }
			}

			internal static void Clear()
			{
				behaviours.Clear();
				running.Clear();
				timed.Clear();
			}
		}
	}

	public class YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal object waitingFor;
		internal int waitFrame;
		internal float resumeTime;
		internal bool done;
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }
}
