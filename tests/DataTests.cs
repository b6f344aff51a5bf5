/*
 * Round-trips the saved data through IF_ReadWriteXML and feeds node graphs to
 * IF_AlgorithmInterpreter, then checks the strings left in IF_AlgorithmInformation's lists and in
 * the saved behavior. The Data folder is deleted before each test, so the first ReadWrite finds no
 * saved files.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class DataTests : Fixture 
{
	[Fact]
	public void SavedDataLoadsBackAndTheTemplateStandsInForTheSecondBehavior()
	{
		// With no saved files, the second behavior holds the template, whose first entry scans for
		// the opponent.
		IF_ReadWriteXML readWrite = ReadWrite();
		Assert.True(readWrite.fightWithAI);
		Assert.True(checkLoaded);
		Assert.Contains("Condition - Scan For Opponent", readWrite.behaviorData_2.BehaviorDataList[0].AlgorithmData);

		// Each name passed to Save_XMLData writes its own file under Data.
		readWrite.algorithmData.AlgorithmDataList.Add(new AlgorithmData { ID = "0", NodeName = "Action - Set Speed", NodeVariable1 = "5" });
		readWrite.behaviorData.BehaviorDataList.Add(new BehaviorData { ID = "1", AlgorithmData = "A#B", ParameterData = "5#", ConditionData = "" });
		readWrite.behaviorData_2.BehaviorDataList[0].ID = "2";
		readWrite.Save_XMLData("Algorithm");
		readWrite.Save_XMLData("Behavior");
		readWrite.Save_XMLData("Behavior_2");
		Assert.True(File.Exists(DataFile("AlgorithmData.xml")) && File.Exists(DataFile("BehaviorData.xml")) && File.Exists(DataFile("BehaviorData_2.xml")));

		// A new data object after Reset reads the three saved files, and with them present
		// fightWithAI comes back false.
		Engine.Reset();
		IF_ReadWriteXML loaded = ReadWrite();
		Assert.False(loaded.fightWithAI);
		Assert.Equal("5", loaded.algorithmData.AlgorithmDataList[0].NodeVariable1);
		// Unset fields come back null, but an empty ConditionData comes back as an empty string.
		Assert.Null(loaded.algorithmData.AlgorithmDataList[0].NodeVariable2);
		BehaviorData behavior = loaded.behaviorData.BehaviorDataList[0];
		Assert.Equal(new[] { "A#B", "5#", "" }, new[] { behavior.AlgorithmData, behavior.ParameterData, behavior.ConditionData });
		Assert.Equal("2", loaded.behaviorData_2.BehaviorDataList[0].ID);
	}

	[Fact]
	public void InterpreterTurnsTheNodeGraphIntoTheBehaviorAndLoadsTheArena()
	{
		// Replacing the arena scene with a hook lets the test see the interpreter's load without
		// building the arena.
		Engine.scenes["Battle Arena"] = () => checkLoaded = true;
		IF_ReadWriteXML readWrite = ReadWrite();
		checkLoaded = false;

		IF_AlgorithmInterpreter interpreter = new GameObject("Editor").AddComponent<IF_AlgorithmInterpreter>();
		GameObject group = interpreter.algorithmNodeGroup = new GameObject("Group");
		// The graph is an event, then Set Speed 7, then Border In Range with ? and L. Its true
		// branch turns 90 to L and its false branch stops firing; a Start Firing node is left
		// unconnected.
		GameObject border = Scenes.Node(group, "Condition Node", "Condition - Border In Range", "?", "L");
		Scenes.Chain(Scenes.Node(group, "Event Node", "Event - All The Time"), Scenes.Node(group, "Action Node", "Action - Set Speed", "7"), 
		             border, Scenes.Node(group, "Action Node", "Action - Turning", "90", "L"));
		Scenes.Connect(border, "Node Out Connection - False", Scenes.Node(group, "Action Node", "Action - Stop Firing"));
		Scenes.Node(group, "Action Node", "Action - Start Firing");
		Engine.Frame();
		interpreter.Interpreter_Algorithm();
		Engine.Frame();

		string e = "Event - All The Time@";
		// Each entry is prefixed by its event and a branch number after @: 0 for the main chain, 1
		// for the true branch and 2 for the false one. The condition's index entry "1@2" names
		// those two branches, and a node's parameters are joined by @.
		Assert.Equal(new[] { e + "0_Event - All The Time", e + "0_Action - Set Speed", e + "0_Condition - Border In Range", e + "1_Action - Turning", e + "2_Action - Stop Firing" }, 
		             IF_AlgorithmInformation.algorithm_1);
		Assert.Equal(new[] { "", "7", "?@L", "90@L", "", "" }, IF_AlgorithmInformation.parameter_1);
		Assert.Equal(new[] { "", "", "1@2", "", "" }, IF_AlgorithmInformation.conditionIndex_1);

		// Connections read as name@ID, with the true branch first and the two branches joined by
		// |.
		Assert.Equal(new[] { "0 Event - All The Time: Action - Set Speed@1", "1 Action - Set Speed: Condition - Border In Range@2", "3 Action - Turning: ", 
		                     "2 Condition - Border In Range: Action - Turning@3|Action - Stop Firing@5", "5 Action - Stop Firing: ", "6 Action - Start Firing: " }, 
		             readWrite.algorithmData.AlgorithmDataList.ConvertAll(data => data.ID + " " + data.NodeName + ": " + data.NodeConnection));
		Assert.Equal("L", readWrite.algorithmData.AlgorithmDataList[3].NodeVariable2);
		Assert.True(File.Exists(DataFile("AlgorithmData.xml")));
		IF_BehaviorXML saved = new IF_BehaviorXML();
		saved.Init(File.ReadAllText(DataFile("BehaviorData.xml")));
		// The five entries are joined by #, and only the condition's entry is filled.
		Assert.Equal("##1@2##", saved.BehaviorDataList[0].ConditionData);
		Assert.True(checkLoaded);

		//Two events that lead into one condition each get its entries
		interpreter = new GameObject("Editor").AddComponent<IF_AlgorithmInterpreter>();
		group = interpreter.algorithmNodeGroup = new GameObject("Group");
		border = Scenes.Node(group, "Condition Node", "Condition - Border In Range", "50", "F");
		Scenes.Chain(Scenes.Node(group, "Event Node", "Event - At The Start"), border);
		Scenes.Chain(Scenes.Node(group, "Event Node", "Event - All The Time"), border);
		Engine.Frame();
		interpreter.Interpreter_Algorithm();
		Assert.Equal(new[] { "Event - At The Start@0_Event - At The Start", "Event - At The Start@0_Condition - Border In Range", 
		                     e + "0_Event - All The Time", e + "0_Condition - Border In Range" }, IF_AlgorithmInformation.algorithm_1);
		Assert.Equal(new[] { "", "1@2", "", "1@2" }, IF_AlgorithmInformation.conditionIndex_1);
	}
}
