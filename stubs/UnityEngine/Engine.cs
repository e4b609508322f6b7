// Stand-in for the Unity engine (not the engine): the frame loop on simulated time, coroutines,
// scene loading and input, driven by the start.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		public const float frameTime = 1 / 60f;
		public static int frame;
		// Scene builders by name, registered by the start.
		public static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		// What the renderer and audio device would show: the last frame's labels and the clips
		// played since the start last took them.
		public static List<KeyValuePair<Rect, string>> labels = new List<KeyValuePair<Rect, string>>();
		public static List<string> played = new List<string>();
		internal static List<GameObject> objects = new List<GameObject>();
		internal static string pendingLevel;
		static List<Coroutine> coroutines = new List<Coroutine>();
		static List<Component> awaking;
		static Dictionary<Tuple<Type, string>, MethodInfo> methods = new Dictionary<Tuple<Type, string>, MethodInfo>();

		public static float time
		{
			get { return frame * frameTime; }
		}

		internal static MethodInfo Method(Type type, string name)
		{
			var key = Tuple.Create(type, name);
			MethodInfo method;
			if (!methods.TryGetValue(key, out method))
			{
				methods[key] = method = type.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			}
			return method;
		}

		// Calls a message by name, whatever its access, on a component that has it.
		internal static void Send(Component c, string message, params object[] args)
		{
			MethodInfo method = Method(c.GetType(), message);
			if (method != null && !c.destroyed)
			{
				method.Invoke(c, BindingFlags.DoNotWrapExceptions, null, args, null);
			}
		}

		internal static IEnumerable<Component> Components(Type type)
		{
			return objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).Where(type.IsInstanceOfType).ToList();
		}

		static void SendAll(string message)
		{
			foreach (MonoBehaviour b in Components(typeof(MonoBehaviour)))
			{
				if (b.enabled && b.gameObject.activeInHierarchy)
				{
					Send(b, message);
				}
			}
		}

		public static void Frame()
		{
			Input.NextFrame();
			foreach (MonoBehaviour b in Components(typeof(MonoBehaviour)))
			{
				if (b.enabled && !b.started)
				{
					b.started = true;
					Send(b, "Start");
				}
			}
			SendAll("FixedUpdate");
			Physics2D.Step();
			SendAll("Update");
			foreach (Coroutine c in coroutines.ToList())
			{
				c.Resume();
			}
			coroutines.RemoveAll(c => c.done);
			labels.Clear();
			SendAll("OnGUI");
			frame++;
			if (pendingLevel != null)
			{
				Load(pendingLevel);
			}
		}

		static void Destroy(GameObject obj)
		{
			obj.destroyed = true;
			obj.components.ForEach(c => c.destroyed = true);
			objects.Remove(obj);
		}

		// Destroys all but the objects kept by DontDestroyOnLoad, builds the scene, then wakes its
		// components, so that the fields the builder set are in place for Awake.
		public static void Load(string level)
		{
			pendingLevel = null;
			Application.loadedLevelName = level;
			objects.Where(o => !o.keep).ToList().ForEach(Destroy);
			awaking = new List<Component>();
			scenes[level]();
			List<Component> built = awaking;
			awaking = null;
			built.ForEach(c => Send(c, "Awake"));
		}

		internal static void Added(Component c)
		{
			if (awaking != null)
			{
				awaking.Add(c);
			}
			else
			{
				Send(c, "Awake");
			}
		}

		// Sends OnApplicationQuit and destroys every object, kept or not.
		public static void Quit()
		{
			SendAll("OnApplicationQuit");
			objects.ToList().ForEach(Destroy);
			coroutines.Clear();
			labels.Clear();
			played.Clear();
			Input.held.Clear();
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
		{
			Coroutine c = new Coroutine { owner = owner, routine = routine, name = name };
			c.Step();
			if (!c.done)
			{
				coroutines.Add(c);
			}
			return c;
		}

		internal static void StopCoroutine(MonoBehaviour owner, string name)
		{
			coroutines.Where(c => c.owner == owner && c.name == name).ToList().ForEach(c => c.done = true);
		}
	}

	public class Coroutine
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal string name;
		internal bool done;
		int wake;
		Coroutine waitFor;

		// Runs the routine up to its next yield and notes what that yield waits for.
		internal void Step()
		{
			if (owner.destroyed || !routine.MoveNext())
			{
				done = true;
				return;
			}
			waitFor = routine.Current as Coroutine;
			WaitForSeconds wait = routine.Current as WaitForSeconds;
			wake = Engine.frame + (wait == null ? 1 : Math.Max(1, (int) Math.Ceiling(wait.seconds / Engine.frameTime - 0.001f)));
		}

		internal void Resume()
		{
			if (owner.destroyed)
			{
				done = true;
			}
			else if (!done && Engine.frame >= wake && (waitFor == null || waitFor.done))
			{
				Step();
			}
		}
	}

	public class WaitForSeconds
	{
		internal float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public static class Application
	{
		public static string loadedLevelName;

		// Takes effect at the end of the frame.
		public static void LoadLevel(string name)
		{
			Engine.pendingLevel = name;
		}
	}

	public enum KeyCode
	{
		UpArrow,
		DownArrow
	}

	public static class Input
	{
		// The keys the start holds, by the engine's key names; read once at the start of a frame.
		public static HashSet<string> held = new HashSet<string>();
		static HashSet<string> now = new HashSet<string>();
		static HashSet<string> before = new HashSet<string>();

		internal static void NextFrame()
		{
			before = now;
			now = new HashSet<string>(held);
		}

		public static bool GetKeyDown(string name)
		{
			return now.Contains(name) && !before.Contains(name);
		}

		public static bool GetKeyDown(KeyCode key)
		{
			return GetKeyDown(key == KeyCode.UpArrow ? "up" : "down");
		}

		// "Action", the one button the game uses, is space.
		public static bool GetButtonDown(string button)
		{
			return GetKeyDown("space");
		}

		public static float GetAxisRaw(string axis)
		{
			string[] keys = axis == "Horizontal" ? new[] { "right", "d", "left", "a" } : new[] { "up", "w", "down", "s" };
			return (now.Contains(keys[0]) || now.Contains(keys[1]) ? 1 : 0) - (now.Contains(keys[2]) || now.Contains(keys[3]) ? 1 : 0);
		}
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Console.WriteLine(message);
		}
	}

	public static class Mathf
	{
		public static int Max(params int[] values)
		{
			return values.Max();
		}
	}
}
