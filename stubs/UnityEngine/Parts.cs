// Stand-in for the Unity engine: only what the game's scripts, the start and the tests call.
// Nothing here is drawn or heard; the values are kept.
using System;
using System.IO;

namespace UnityEngine
{
	public class Material : Object
	{
		public Color color = new Color (1, 1, 1, 1);
	}

	public class Renderer : Component
	{
		public Material material = new Material ();
	}

	public class LineRenderer : Renderer
	{
		internal float startWidth, endWidth;
		internal Vector3[] positions = new Vector3[2];

		public void SetWidth (float start, float end) { startWidth = start; endWidth = end; }
		public void SetPosition (int index, Vector3 position) { positions[index] = position; }
	}

	public class AudioSource : Behaviour
	{
		public void Play () {}
	}

	//========================================================================================================================
	// Alive while emission is on within its duration after the last Play; plays when it awakes or is enabled.
	public class ParticleSystem : Component
	{
		public float duration = 5f;
		public bool enableEmission = true;

		private float playEnd;

		private void OnEnable () { Play (false); }

		public void Play (bool withChildren)
		{
			foreach (ParticleSystem system in withChildren ? GetComponentsInChildren<ParticleSystem> () : new[] { this })
			{
				system.playEnd = Time.time + system.duration;
			}
		}

		public bool IsAlive (bool withChildren)
		{
			foreach (ParticleSystem system in withChildren ? GetComponentsInChildren<ParticleSystem> () : new[] { this })
			{
				if (system.enableEmission && Time.time < system.playEnd)
					return true;
			}
			return false;
		}
	}

	//========================================================================================================================
	public class TextAsset : Object
	{
		public string text;
	}

	public static class Resources
	{
		// A text file under dataPath/Resources, with the ending .xml or .txt.
		public static Object Load (string path)
		{
			foreach (string ending in new[] { ".xml", ".txt" })
			{
				string file = Path.Combine (Application.dataPath, "Resources", path + ending);
				if (File.Exists (file))
					return new TextAsset { text = File.ReadAllText (file) };
			}
			return null;
		}
	}

	public static class Application
	{
		public static string dataPath;

		// The scene is built at the end of the frame.
		public static void LoadLevel (string name) { Engine.levelToLoad = name; }
	}

	public enum KeyCode
	{
		P
	}

	public static class Input
	{
		public static bool GetKeyDown (KeyCode key) { return Engine.keysDown.Contains (key); }
	}

	[AttributeUsage (AttributeTargets.Class)]
	public class RequireComponent : Attribute
	{
		public RequireComponent (Type requiredComponent) {}
	}

	[AttributeUsage (AttributeTargets.Field)]
	public class HideInInspector : Attribute
	{}
}

namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		public string text;
	}
}
