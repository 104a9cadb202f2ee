// Stand-in for the Unity engine: the frame loop that the host and the tests call, the scene's
// objects, the registered scenes and the messages sent to scripts. One frame runs the pending
// Starts, the fixed steps (each followed by the destroys it asked for), the Updates, the
// animations, then the end-of-frame destroys and scene load. An error in a script is printed and
// the frame goes on, as in Unity.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		internal static readonly List<GameObject> scene = new List<GameObject>();
		internal static readonly List<Object> destroyQueue = new List<Object>();
		static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		static readonly List<MonoBehaviour> startQueue = new List<MonoBehaviour>();
		static readonly List<Animation> animations = new List<Animation>();
		static readonly Stack<List<MonoBehaviour>> awakeQueues = new Stack<List<MonoBehaviour>>();
		static readonly Dictionary<int, Action> levels = new Dictionary<int, Action>();
		static readonly Dictionary<(Type, string), (MethodInfo method, bool takesArg)> methods = new Dictionary<(Type, string), (MethodInfo, bool)>();
		internal static int pendingLevel = -1;
		static double fixedTime;

		// Objects made while this is set are prefabs: kept out of the scene.
		public static bool buildingPrefabs;
		public static bool quitRequested;
		public static readonly List<string> errors = new List<string>();

		public static void AddLevel(int index, Action build) => levels[index] = build;

		public static void BuildPrefabs(Action build)
		{
			buildingPrefabs = true;
			try { build(); } finally { buildingPrefabs = false; }
		}

		internal static void Added(Component c)
		{
			if (c is Animation a) animations.Add(a);
			if (!(c is MonoBehaviour m)) return;
			behaviours.Add(m);
			startQueue.Add(m);
			if (awakeQueues.Count > 0) awakeQueues.Peek().Add(m);
			else Call(m, "Awake", null);
		}

		// Objects made inside build get their Awake once all of them exist.
		internal static void DeferAwake(Action build)
		{
			awakeQueues.Push(new List<MonoBehaviour>());
			List<MonoBehaviour> woken;
			try { build(); }
			finally { woken = awakeQueues.Pop(); }
			foreach (MonoBehaviour m in woken) if (m) Call(m, "Awake", null);
		}

		static (MethodInfo method, bool takesArg) Method(Type type, string name)
		{
			if (methods.TryGetValue((type, name), out var found)) return found;
			for (Type t = type; t != null && found.method == null; t = t.BaseType)
				foreach (MethodInfo mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (mi.Name == name && mi.GetParameters().Length <= 1) { found = (mi, mi.GetParameters().Length == 1); break; }
			return methods[(type, name)] = found;
		}

		internal static void Call(Component c, string name, object arg)
		{
			var (mi, takesArg) = Method(c.GetType(), name);
			if (mi == null) return;
			try { mi.Invoke(c, takesArg ? new[] { arg } : null); }
			catch (TargetInvocationException e)
			{
				string text = c.GetType().Name + "." + name + ": " + e.InnerException;
				errors.Add(text);
				Console.Error.WriteLine(text);
			}
		}

		// Sends a message to every script in the scene, as Unity does with OnLevelWasLoaded and
		// OnApplicationPause.
		public static void SendToAll(string name, object arg)
		{
			foreach (MonoBehaviour m in behaviours.ToArray()) if (m) Call(m, name, arg);
		}

		public static void Frame(float dt)
		{
			for (;;)
			{
				List<MonoBehaviour> starting = startQueue.FindAll(m => m && m.enabled);
				if (starting.Count == 0) break;
				startQueue.RemoveAll(m => !m || m.enabled);
				foreach (MonoBehaviour m in starting) Call(m, "Start", null);
			}

			fixedTime += dt * Time.timeScale;
			Time.inFixed = true;
			while (fixedTime >= Time.fixedDeltaTime)
			{
				fixedTime -= Time.fixedDeltaTime;
				foreach (MonoBehaviour m in behaviours.ToArray()) if (m && m.enabled) Call(m, "FixedUpdate", null);
				Destroys();
			}
			Time.inFixed = false;

			Time.frameDelta = dt * Time.timeScale;
			Time.time += Time.frameDelta;
			foreach (MonoBehaviour m in behaviours.ToArray()) if (m && m.enabled) Call(m, "Update", null);
			foreach (Animation a in animations.ToArray()) if (a) a.Step(Time.deltaTime);

			EndOfFrame();
		}

		static void Destroys()
		{
			if (destroyQueue.Count == 0) return;
			Object[] dead = destroyQueue.ToArray();
			destroyQueue.Clear();
			foreach (Object o in dead)
			{
				if (o is GameObject g) Kill(g);
				else if (o is Component c) { c.destroyed = true; c.gameObject.components.Remove(c); }
			}
			Sweep();
		}

		static void EndOfFrame()
		{
			Destroys();
			if (pendingLevel >= 0)
			{
				int index = pendingLevel;
				pendingLevel = -1;
				foreach (GameObject g in scene.ToArray()) if (!g.transform.root.gameObject.keep) Kill(g);
				Sweep();
				Application.loadedLevel = index;
				DeferAwake(levels[index]);
				SendToAll("OnLevelWasLoaded", index);
			}
		}

		static void Kill(GameObject g)
		{
			if (g.destroyed) return;
			g.destroyed = true;
			foreach (Component c in g.components) c.destroyed = true;
			foreach (Transform child in g.transform.children.ToArray()) Kill(child.gameObject);
			if (g.transform.parent && !g.transform.parent.gameObject.destroyed) g.transform.parent.children.Remove(g.transform);
		}

		static void Sweep()
		{
			scene.RemoveAll(g => g.destroyed);
			behaviours.RemoveAll(m => m.destroyed);
			startQueue.RemoveAll(m => m.destroyed);
			animations.RemoveAll(a => a.destroyed);
		}

		// Empties the scene and the clock, for a fresh start in the same process.
		public static void Reset()
		{
			foreach (GameObject g in scene) Kill(g);
			Sweep();
			destroyQueue.Clear();
			errors.Clear();
			pendingLevel = -1;
			fixedTime = 0;
			quitRequested = false;
			Time.timeScale = 1;
			Time.time = 0;
			Application.loadedLevel = -1;
		}
	}
}
