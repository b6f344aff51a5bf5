using System;
using UnityEngine;

//The start: does the engine host's part with the stand-in engine, then plays the game.
//Usage: Example [first scene after loading the data: "Algorithm Editor" (default) or "Battle Arena"]
public static class Program 
{
	public static void Main(string[] args)
	{
		Application.dataPath = AppContext.BaseDirectory;
		Play(args.Length > 0 ? args[0] : "Algorithm Editor", 120f, true);
	}

	//========================================================================================================================

	//Loads the first scene, presses the editor's run button once its scene is up, and runs the battle 
	//until a ship is destroyed or the time is up
	public static void Play(string loadSceneName, float seconds, bool realTime)
	{
		Scenes.Register(loadSceneName);
		Application.LoadLevel("Start");

		while(Scenes.player1 == null)
		{
			bool editorUp = Scenes.editor != null;
			Engine.Frame();
			if(editorUp && Scenes.editor != null)
			{
				Scenes.editor.Interpreter_Algorithm();
			}
		}

		while(Time.time < seconds && Scenes.player1 != null && Scenes.player2 != null)
		{
			Console.WriteLine(Status());
			Engine.Run(1f, realTime);
		}
		Console.WriteLine(Scenes.player1 == null ? "Player1 destroyed" : Scenes.player2 == null ? "Player2 destroyed" : "Time is up");
	}

	static string Status()
	{
		string line = string.Format("{0,5:F1}s  camera {1}", Time.time, Scenes.cameraOver.activeSelf ? "Over" : "Back");
		foreach(GameObject ship in new[] { Scenes.player1, Scenes.player2 })
		{
			IF_AIBehavior ai = ship.GetComponent<IF_AIBehavior>();
			line += string.Format("  |  {0} at {1} heading {2:F0} health {3:P0} power {4:P0}", ship.name, ship.transform.position, 
			                      ship.transform.eulerAngles.y, ai.healthPointBar.transform.localScale.x, ai.powerPointBar.transform.localScale.x);
		}
		return line;
	}
}
