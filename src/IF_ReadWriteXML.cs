/*
 * Keeps a single object that survives scene loads and holds three XML-backed data objects. Awake
 * sets the static instance, fills each object from files in a Data folder under the application
 * data path, and Start then loads the scene named by loadSceneName. Save_XMLData writes one object
 * back by its type key, while Load_XMLData reads through Read_XMLData and skips Init when the text
 * comes back empty.
 */
using UnityEngine;
using System.IO;

public class IF_ReadWriteXML : MonoBehaviour 
{
	public string loadSceneName;

	public static IF_ReadWriteXML instance;

	public bool fightWithAI;

	[HideInInspector]
	public IF_AlgorithmXML algorithmData;
	[HideInInspector]
	public IF_BehaviorXML behaviorData;
	[HideInInspector]
	public IF_BehaviorXML behaviorData_2;

	private string dataPath;

	// Use this for initialization
	void Awake ()
	{
		instance = this;
		DontDestroyOnLoad (this);

		// Both saving and loading build their file paths from this, so it must be set before the
		// Load_XMLData calls below.
		dataPath = Path.Combine (Application.dataPath, "Data");

		algorithmData = new IF_AlgorithmXML ();
		behaviorData = new IF_BehaviorXML ();
		behaviorData_2 = new IF_BehaviorXML ();

		Load_XMLData ("Algorithm");
		Load_XMLData ("Behavior");
		Load_XMLData ("Behavior_2");
	}

	void Start ()
	{
		Application.LoadLevel (loadSceneName);
	}

	// Update is called once per frame
	void Update ()
	{
	
	}

	public void Save_XMLData (string type)
	{
		if (!Directory.Exists (dataPath))
		{
			Directory.CreateDirectory (dataPath);
		}

		// A key other than the three listed writes no file, though the folder is still created.
		if (type == "Algorithm")
		{
			StreamWriter sw = new StreamWriter (Path.Combine (dataPath, "AlgorithmData.xml"));
			sw.Write (algorithmData.GetXML ());
			sw.Close ();
		}
		else if (type == "Behavior")
		{
			StreamWriter sw = new StreamWriter (Path.Combine (dataPath, "BehaviorData.xml"));
			sw.Write (behaviorData.GetXML ());
			sw.Close ();
		}
		else if (type == "Behavior_2")
		{
			StreamWriter sw = new StreamWriter (Path.Combine (dataPath, "BehaviorData_2.xml"));
			sw.Write (behaviorData_2.GetXML ());
			sw.Close ();
		}
	}

	void Load_XMLData (string type)
	{
		string xml = string.Empty;

		if (type == "Algorithm")
		{
			xml = Read_XMLData ("AlgorithmData.xml");

			// An empty result leaves the object as constructed in Awake.
			if (xml != string.Empty)
			{
				algorithmData.Init (xml);
			}
		}
		else if (type == "Behavior")
		{
			xml = Read_XMLData ("BehaviorData.xml");

			if (xml != string.Empty)
			{
				behaviorData.Init (xml);
			}
		}
		else if (type == "Behavior_2")
		{
			xml = Read_XMLData ("BehaviorData_2.xml");

			if (xml != string.Empty)
			{
				behaviorData_2.Init (xml);
			}
		}
	}

	string Read_XMLData (string fileName)
	{
		if (File.Exists (Path.Combine (dataPath, fileName)))
		{
			StreamReader sr = new StreamReader (Path.Combine (dataPath, fileName));
			string result = sr.ReadToEnd ();

			sr.Close ();

			return result;
		}
		else
		{
			// Only the second behavior file falls back to a template, loaded by its name without
			// the extension ("BehaviorData_2"), and this path also turns on fightWithAI.
			if (fileName == "BehaviorData_2.xml")
			{
				string name = fileName.Substring (0, fileName.LastIndexOf ("."));
				TextAsset xml = Resources.Load ("Data Templates/" + name) as TextAsset;

				fightWithAI = true;
				
				return xml.text;
			}
		}

		return string.Empty;
	}
}
