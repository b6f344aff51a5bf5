// Stand-in for the Unity engine: only what the game's scripts, the start and the tests call.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	//========================================================================================================================
	// Base of engine objects: a destroyed object compares equal to null, as in Unity.
	public class Object
	{
		public string name;

		internal virtual bool destroyed { get { return false; } }

		public static bool operator == (Object a, Object b)
		{
			bool aNull = ReferenceEquals (a, null) || a.destroyed;
			bool bNull = ReferenceEquals (b, null) || b.destroyed;
			return aNull || bNull ? aNull && bNull : ReferenceEquals (a, b);
		}

		public static bool operator != (Object a, Object b) { return !(a == b); }
		public override bool Equals (object other) { return ReferenceEquals (this, other); }
		public override int GetHashCode () { return base.GetHashCode (); }

		//========================================================================================================================
		// A copy of a GameObject with its children and components; references inside the copied tree point at the copies.
		public static Object Instantiate (Object original)
		{
			Dictionary<Object, Object> copies = new Dictionary<Object, Object> ();
			GameObject copy = ((GameObject)original).CopyTree (null, copies);

			foreach (Component component in copies.Values.OfType<Component> ())
			{
				for (System.Type type = component.GetType (); type != typeof (Component); type = type.BaseType)
				{
					foreach (FieldInfo field in type.GetFields (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						Object value = field.GetValue (component) as Object;
						if (!ReferenceEquals (value, null) && copies.ContainsKey (value))
							field.SetValue (component, copies[value]);
					}
				}
			}
			return copy;
		}

		public static Object Instantiate (Object original, Vector3 position, Quaternion rotation)
		{
			GameObject copy = (GameObject)Instantiate (original);
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			return copy;
		}

		public static void Destroy (Object obj) { Destroy (obj, 0f); }

		// The object goes at the end of the frame in which its time is up.
		public static void Destroy (Object obj, float t)
		{
			Engine.destroyQueue.Add (new KeyValuePair<GameObject, float> ((GameObject)obj, Time.time + t));
		}

		public static void DontDestroyOnLoad (Object target)
		{
			GameObject gameObject = target as GameObject ?? ((Component)target).gameObject;
			gameObject.transform.root.gameObject.keep = true;
		}
	}
}
