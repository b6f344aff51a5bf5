using System;
using System.Collections;
using System.IO;
using UnityEngine;
using Xunit;

//The engine's state is global: the tests run one at a time, each from a fresh engine and no saved data
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class Fixture 
{
	protected bool checkLoaded;

	protected Fixture()
	{
		Engine.Reset();
		Engine.scenes.Clear();
		Engine.scenes["Check"] = () => checkLoaded = true;
		Application.dataPath = AppContext.BaseDirectory;
		if(Directory.Exists(DataFile("")))
		{
			Directory.Delete(DataFile(""), true);
		}
		IF_AlgorithmInformation.algorithm_1.Clear();
		IF_AlgorithmInformation.parameter_1.Clear();
		IF_AlgorithmInformation.conditionIndex_1.Clear();
		CFX_Demo_RotateCamera.rotating = true;
	}

	protected static string DataFile(string name)
	{
		return Path.Combine(Application.dataPath, "Data", name);
	}

	//The first scene's data object, awake, with the "Check" scene loaded after it
	protected static IF_ReadWriteXML ReadWrite()
	{
		IF_ReadWriteXML readWrite = Scenes.FirstScene("Check");
		Engine.Frame();
		return readWrite;
	}

	protected static IF_AIBehavior Ship(string name, IF_AIProperties.PlayerNumber playerNumber, Vector3 position, float heading)
	{
		IF_AIBehavior ai = Scenes.Ship(name, playerNumber, position, heading).GetComponent<IF_AIBehavior>();
		Engine.Frame();
		return ai;
	}

	//Runs a command on its ship until it ends; returns the game time it took
	protected static float Run(MonoBehaviour owner, IEnumerator command)
	{
		bool done = false;
		float start = Time.time;
		owner.StartCoroutine(Wait(owner, command, () => done = true));
		for(int i = 0; i < 5000 && !done; i++)
		{
			Engine.Frame();
		}
		Assert.True(done);
		return Time.time - start;
	}

	static IEnumerator Wait(MonoBehaviour owner, IEnumerator command, Action finished)
	{
		yield return owner.StartCoroutine(command);
		finished();
	}

	protected static void Near(float expected, float actual, float tolerance = 0.5f)
	{
		Assert.InRange(actual, expected - tolerance, expected + tolerance);
	}

	protected static void Near(Vector3 expected, Vector3 actual, float tolerance = 0.5f)
	{
		Near(expected.x, actual.x, tolerance);
		Near(expected.y, actual.y, tolerance);
		Near(expected.z, actual.z, tolerance);
	}
}
