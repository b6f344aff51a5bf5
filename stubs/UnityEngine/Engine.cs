// Stand-in for the Unity engine: the host's frame loop, which exists only in the stand-in.
// A frame is one fixed step of 0.02 s: Awake and OnEnable of new components, Start, FixedUpdate, physics, Update,
// coroutines, due Destroy calls, then a scene asked for by Application.LoadLevel.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
	public static class Engine
	{
		// The scenes that Application.LoadLevel builds, by name: code that creates a scene's objects.
		public static Dictionary<string, Action> scenes = new Dictionary<string, Action> ();

		internal const float step = 0.02f;
		internal static int frameCount;
		internal static List<GameObject> objects = new List<GameObject> ();
		internal static List<Component> components = new List<Component> ();
		internal static List<Coroutine> coroutines = new List<Coroutine> ();
		internal static List<KeyValuePair<GameObject, float>> destroyQueue = new List<KeyValuePair<GameObject, float>> ();
		internal static string levelToLoad;
		internal static HashSet<KeyCode> keysDown = new HashSet<KeyCode> ();

		private static HashSet<KeyCode> keysNext = new HashSet<KeyCode> ();
		private static Dictionary<Tuple<Type, string>, MethodInfo> methods = new Dictionary<Tuple<Type, string>, MethodInfo> ();

		// A prefab: an object kept out of the running scene, so it gets no messages and is not found; Instantiate makes live copies.
		public static GameObject Prefab (string name)
		{
			GameObject prefab = new GameObject (name);
			prefab.prefab = true;
			return prefab;
		}

		// The key reads as pressed during the next frame.
		public static void PressKey (KeyCode key) { keysNext.Add (key); }

		//========================================================================================================================
		public static void Frame ()
		{
			frameCount++;
			keysDown = keysNext;
			keysNext = new HashSet<KeyCode> ();

			foreach (Component component in components.ToArray ())
			{
				if (!component.awoken && component.gameObject.live)
				{
					component.awoken = true;
					Send (component, "Awake");
					if (component.gameObject.live)
						Send (component, "OnEnable");
				}
			}
			foreach (Component component in components.ToArray ())
			{
				if (component.awoken && !component.started && component.gameObject.live)
				{
					component.started = true;
					IEnumerator routine = Send (component, "Start") as IEnumerator;
					if (routine != null)
						((MonoBehaviour)component).StartCoroutine (routine);
				}
			}
			Broadcast ("FixedUpdate");
			Physics.Step ();
			Broadcast ("Update");

			foreach (Coroutine coroutine in coroutines.ToArray ())
			{
				if (!coroutine.done && coroutine.frame != frameCount && (coroutine.waitFor == null || coroutine.waitFor.done) && Time.time >= coroutine.wakeAt - 1e-4f)
					Advance (coroutine);
			}
			coroutines.RemoveAll (coroutine => coroutine.done);

			KeyValuePair<GameObject, float>[] due = destroyQueue.Where (entry => entry.Value <= Time.time + 1e-4f).ToArray ();
			destroyQueue.RemoveAll (due.Contains);
			DestroyNow (due.Select (entry => entry.Key));

			if (levelToLoad != null)
			{
				string level = levelToLoad;
				levelToLoad = null;
				DestroyNow (objects.Where (gameObject => ReferenceEquals (gameObject.transform.parent, null) && !gameObject.keep).ToArray ());
				scenes[level] ();
			}
		}

		// Frames for that much game time; paced in real time, a key typed on the terminal is pressed for the next frame.
		public static void Run (float seconds, bool realTime)
		{
			int frames = (int)Math.Round (seconds / step);
			Stopwatch watch = Stopwatch.StartNew ();
			for (int i = 1; i <= frames; i++)
			{
				Frame ();
				if (realTime)
				{
					KeyCode key;
					while (!Console.IsInputRedirected && Console.KeyAvailable)
					{
						if (Enum.TryParse (Console.ReadKey (true).Key.ToString (), out key))
							PressKey (key);
					}
					int wait = (int)(i * step * 1000 - watch.ElapsedMilliseconds);
					if (wait > 0)
						Thread.Sleep (wait);
				}
			}
		}

		// Destroys every object, forgets coroutines and keys, and sets game time back to zero.
		public static void Reset ()
		{
			DestroyNow (objects.ToArray ());
			frameCount = 0;
			coroutines.Clear ();
			destroyQueue.Clear ();
			levelToLoad = null;
			keysNext.Clear ();
		}

		//========================================================================================================================
		private static void Broadcast (string message)
		{
			foreach (Component component in components.ToArray ())
			{
				if (component.awoken && component.gameObject.live)
					Send (component, message);
			}
		}

		internal static MethodInfo Method (Type type, string name)
		{
			Tuple<Type, string> key = Tuple.Create (type, name);
			MethodInfo method;
			if (!methods.TryGetValue (key, out method))
				methods[key] = method = type.GetMethod (name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			return method;
		}

		internal static object Send (Component component, string message, params object[] arguments)
		{
			MethodInfo method = Method (component.GetType (), message);
			if (method == null)
				return null;
			return method.Invoke (component, BindingFlags.DoNotWrapExceptions, null, method.GetParameters ().Length == 0 ? null : arguments, null);
		}

		//========================================================================================================================
		internal static Coroutine StartCoroutine (MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			Coroutine coroutine = new Coroutine { owner = owner, routine = routine, methodName = methodName };
			coroutines.Add (coroutine);
			Advance (coroutine);
			return coroutine;
		}

		// Runs to the next yield: null waits a frame, WaitForSeconds that much game time, a Coroutine until it ends.
		private static void Advance (Coroutine coroutine)
		{
			coroutine.frame = frameCount;
			coroutine.waitFor = null;
			if (!coroutine.routine.MoveNext ())
			{
				coroutine.done = true;
				foreach (Coroutine waiting in coroutines.Where (waiting => waiting.waitFor == coroutine && !waiting.done).ToArray ())
				{
					Advance (waiting);
				}
				return;
			}
			WaitForSeconds wait = coroutine.routine.Current as WaitForSeconds;
			coroutine.wakeAt = wait == null ? 0f : Time.time + wait.seconds;
			coroutine.waitFor = coroutine.routine.Current as Coroutine;
		}

		internal static void StopCoroutinesOfInactive ()
		{
			foreach (Coroutine coroutine in coroutines)
			{
				if (!coroutine.owner.gameObject.live)
					coroutine.done = true;
			}
		}

		// Marks the objects and their children destroyed, then drops their components and coroutines once.
		private static void DestroyNow (IEnumerable<GameObject> gameObjects)
		{
			foreach (GameObject gameObject in gameObjects)
			{
				MarkDestroyed (gameObject);
			}
			components.RemoveAll (component => component.gameObject == null);
			StopCoroutinesOfInactive ();
		}

		private static void MarkDestroyed (GameObject gameObject)
		{
			foreach (Transform child in gameObject.transform)
			{
				MarkDestroyed (child.gameObject);
			}
			gameObject.isDestroyed = true;
			gameObject.transform.SetParent (null);
			objects.Remove (gameObject);
		}
	}
}
