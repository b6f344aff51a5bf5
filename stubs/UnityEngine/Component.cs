// Stand-in for the Unity engine: only what the game's scripts, the start and the tests call.
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
	public class Component : Object
	{
		/// <summary>
		/// A settable field in this stub, where Unity exposes gameObject as a read-only property;
		/// AddComponent and CopyTree set it.
		/// </summary>
		public GameObject gameObject;

		internal bool awoken, started;

		internal override bool destroyed { get { return gameObject.isDestroyed; } }

		public Transform transform { get { return gameObject.transform; } }

		public T GetComponent<T> () where T : Component { return gameObject.GetComponent<T> (); }
		public T[] GetComponentsInChildren<T> () where T : Component { return gameObject.GetComponentsInChildren<T> (); }

		internal Component Copy ()
		{
			Component copy = (Component)MemberwiseClone ();
			copy.awoken = copy.started = false;
			return copy;
		}
	}

	public class Behaviour : Component
	{}

	//========================================================================================================================
	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine (IEnumerator routine)
		{
			return Engine.StartCoroutine (this, routine, null);
		}

		public Coroutine StartCoroutine (string methodName)
		{
			return StartCoroutine (methodName, null);
		}

		public Coroutine StartCoroutine (string methodName, object value)
		{
			MethodInfo method = Engine.Method (GetType (), methodName);
			object[] arguments = method.GetParameters ().Length == 0 ? null : new object[] { value };
			return Engine.StartCoroutine (this, (IEnumerator)method.Invoke (this, arguments), methodName);
		}

		public void StopCoroutine (string methodName)
		{
			foreach (Coroutine coroutine in Engine.coroutines)
			{
				if (coroutine.owner == this && coroutine.methodName == methodName)
					coroutine.done = true;
			}
		}
	}

	//========================================================================================================================
	public class Coroutine
	{
		internal IEnumerator routine;
		internal MonoBehaviour owner;
		internal string methodName;
		internal bool done;
		internal Coroutine waitFor;
		internal float wakeAt;
		internal int frame;
	}

	public class WaitForSeconds
	{
		internal float seconds;

		public WaitForSeconds (float seconds) { this.seconds = seconds; }
	}
}
