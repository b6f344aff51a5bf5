// Stand-in for the Unity engine: only what the game's scripts, the start and the tests call.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class GameObject : Object
	{
		public string tag = "Untagged";
		public Transform transform;

		internal List<Component> components = new List<Component> ();
		internal bool isDestroyed, keep, prefab;

		internal override bool destroyed { get { return isDestroyed; } }

		public GameObject (string name)
		{
			this.name = name;
			transform = AddComponent<Transform> ();
			Engine.objects.Add (this);
		}

		public bool activeSelf { get; private set; } = true;

		public bool activeInHierarchy
		{
			get { return activeSelf && (ReferenceEquals (transform.parent, null) || transform.parent.gameObject.activeInHierarchy); }
		}

		// Active, not destroyed and not part of a prefab: only such an object gets messages, physics and is found.
		internal bool live
		{
			get { return !isDestroyed && activeInHierarchy && !transform.root.gameObject.prefab; }
		}

		//========================================================================================================================
		// Components that have woken get OnEnable again; those that have not wake at the start of the next frame.
		public void SetActive (bool value)
		{
			if (activeSelf == value)
				return;

			activeSelf = value;
			if (value)
			{
				foreach (Component component in GetComponentsInChildren<Component> ())
				{
					if (component.awoken)
						Engine.Send (component, "OnEnable");
				}
			}
			else
			{
				// Unity sends OnDisable to the components here; this stub sends none and only
				// stops coroutines whose owners are no longer live.
				Engine.StopCoroutinesOfInactive ();
			}
		}

		/// <summary>
		/// Unity runs Awake and OnEnable inside AddComponent on an active object; this stub only
		/// registers the component, which wakes at the next Engine.Frame.
		/// </summary>
		public T AddComponent<T> () where T : Component, new()
		{
			T component = new T ();
			component.gameObject = this;
			components.Add (component);
			Engine.components.Add (component);
			return component;
		}

		public T GetComponent<T> () where T : Component
		{
			return components.OfType<T> ().FirstOrDefault ();
		}

		// This object's and its active children's components.
		public T[] GetComponentsInChildren<T> () where T : Component
		{
			List<T> found = new List<T> (components.OfType<T> ());
			foreach (Transform child in transform)
			{
				if (child.gameObject.activeSelf)
					found.AddRange (child.gameObject.GetComponentsInChildren<T> ());
			}
			return found.ToArray ();
		}

		public Rigidbody rigidbody { get { return GetComponent<Rigidbody> (); } }
		public Renderer renderer { get { return GetComponent<Renderer> (); } }
		public AudioSource audio { get { return GetComponent<AudioSource> (); } }

		public static GameObject[] FindGameObjectsWithTag (string tag)
		{
			// An undefined tag gives an empty array here, where Unity throws.
			return Engine.objects.Where (gameObject => gameObject.live && gameObject.tag == tag).ToArray ();
		}

		//========================================================================================================================
		internal GameObject CopyTree (Transform parent, Dictionary<Object, Object> copies)
		{
			GameObject copy = new GameObject (name);
			copy.tag = tag;
			copy.activeSelf = activeSelf;
			copy.transform.localPosition = transform.localPosition;
			copy.transform.localRotation = transform.localRotation;
			copy.transform.localScale = transform.localScale;
			copy.transform.SetParent (parent);
			copies[this] = copy;
			copies[transform] = copy.transform;

			foreach (Component component in components.Where (component => !(component is Transform)))
			{
				Component componentCopy = component.Copy ();
				componentCopy.gameObject = copy;
				copy.components.Add (componentCopy);
				Engine.components.Add (componentCopy);
				copies[component] = componentCopy;
			}
			foreach (Transform child in transform)
			{
				child.gameObject.CopyTree (copy.transform, copies);
			}
			return copy;
		}
	}
}
