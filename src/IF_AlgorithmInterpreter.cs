/*
 * Turns the node graph built in the scene into saved algorithm and behavior data, then loads the
 * battle scene. Interpreter_AlgorithmIndex walks each chain that starts at an "Event Node". It
 * follows out connections, and for condition nodes it takes the true branch first and the false
 * branch on a later revisit. Each node yields one AlgorithmData, plus matching entries in the
 * static IF_AlgorithmInformation lists. A second pass walks the nodes under algorithmNodeGroup
 * that no event chain reached, and Save_XMLData writes both XML sets before Load_Scene switches
 * scenes.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System;

public class IF_AlgorithmInterpreter : MonoBehaviour {
	/// <summary>
	/// Parent whose direct children are scanned in the second pass for nodes that no event chain
	/// reached.
	/// </summary>
	public GameObject algorithmNodeGroup;
	/// <summary>
	/// Every node object visited during a walk; the second pass uses it to skip nodes already
	/// covered.
	/// </summary>
	public ArrayList savedNodes = new ArrayList ();

	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	/// <summary>
	/// Entry point that always interprets into the first algorithm slot.
	/// </summary>
	public void Interpreter_Algorithm () {
		Interpreter_AlgorithmIndex (1);
	}
	public void Interpreter_AlgorithmIndex (int algorithmIndex) {
		//Clean the algorithm information
		IF_AlgorithmInformation.algorithm_1.Clear ();
		IF_AlgorithmInformation.parameter_1.Clear ();
		IF_AlgorithmInformation.conditionIndex_1.Clear ();

		// IDs are handed out in the order this array returns the event nodes.
		GameObject[] eventNodeList = GameObject.FindGameObjectsWithTag ("Event Node");
		
		Hashtable conditionTable = new Hashtable ();

		IF_ReadWriteXML.instance.algorithmData.AlgorithmDataList.Clear ();
		// Shared by both passes, so IDs are unique across every chain written in one call.
		int algorithmIDCounter = 0;
		for (int i = 0; i < eventNodeList.Length; i++) {
			GameObject startNode = eventNodeList[i];
			string nodeTitle = eventNodeList[i].name;
			
			int conditionIndexCount = 0;
			
			// Condition nodes whose false branch has not been followed yet, with their partly
			// filled data at the same positions in the second list.
			List<GameObject> conditionalNodeStack = new List<GameObject> ();
			List<AlgorithmData> conditionalNodeDataStack = new List<AlgorithmData> ();

			while (startNode != null) {
				AlgorithmData startData = new AlgorithmData ();
				startData.NodeName = startNode.name;
				startData.NodePosition = startNode.transform.position.x + "|" + startNode.transform.position.y + "|" + startNode.transform.position.z;
				// The counter is bumped before the link is followed, so afterwards it equals the
				// ID the next node will get, which NodeConnection records after the "@".
				startData.ID = "" + algorithmIDCounter;
				algorithmIDCounter++;
				
				savedNodes.Add (startNode);
				
				if (startNode.tag == "Event Node" || startNode.tag == "Action Node") {
					Interpreter_NodeVariable (startNode, startData);
					GameObject outNode = startNode.transform.FindChild ("Node Out Connection").gameObject;
					
					IF_NodeConnectionProperties outNodeCP = outNode.GetComponent<IF_NodeConnectionProperties>();
					
					// Prefix is the number of condition branches passed so far in this chain, e.g.
					// "0_Move" before any condition.
					string conditionIndex = conditionIndexCount + "_" + startNode.name;
					IF_AlgorithmInformation.algorithm_1.Add(nodeTitle + "@" + conditionIndex);
					// An empty entry keeps conditionIndex_1 aligned index-for-index with
					// algorithm_1.
					IF_AlgorithmInformation.conditionIndex_1.Add("");
					
					if(outNodeCP.connectTo != null){
						startNode = outNodeCP.connectTo.transform.parent.gameObject;
						
						startData.NodeConnection = startNode.name + "@" + algorithmIDCounter;
					}else{
						startNode = null;
						startData.NodeConnection = string.Empty;
						// When a chain ends, the walk resumes at the first pending condition node
						// in the list, whose revisit takes the false-branch path below; with none
						// pending, the loop ends.
						if(conditionalNodeStack.Count > 0){
							startNode = conditionalNodeStack[0];
						}
					}
					startData.Set = "1";
					IF_ReadWriteXML.instance.algorithmData.AlgorithmDataList.Add(startData);
					
				}else if(startNode.tag == "Condition Node"){
					// The first visit takes the true branch; reaching a node already in the list
					// means its false branch is due.
					if(!conditionalNodeStack.Contains(startNode)){
						Interpreter_NodeVariable (startNode, startData);
						conditionalNodeStack.Add(startNode);
						// The data is not added to AlgorithmDataList yet; it is finished and added
						// on the revisit, once the false target is known.
						conditionalNodeDataStack.Add(startData);
						
						GameObject trueNode = startNode.transform.FindChild("Node Out Connection - True").gameObject;
						IF_NodeConnectionProperties trueNodeCP = trueNode.GetComponent<IF_NodeConnectionProperties>();
						
						string conditionIndex = conditionIndexCount + "_" + startNode.name;
						IF_AlgorithmInformation.algorithm_1.Add(nodeTitle + "@" + conditionIndex);
						
						// Records where this node's entry sits, which is also its position in
						// conditionIndex_1 because both lists grow together.
						conditionTable[startNode] = IF_AlgorithmInformation.algorithm_1.Count - 1;
						
						if(trueNodeCP.connectTo != null){
							startNode = trueNodeCP.connectTo.transform.parent.gameObject;
							startData.NodeConnection = startNode.name + "@" + algorithmIDCounter;
						}else{
							startNode = null;
							startData.NodeConnection = string.Empty;
							// If no earlier condition is pending, index 0 is this node itself, so
							// an unconnected true output leads straight to its false branch.
							if(conditionalNodeStack.Count > 0){
								startNode = conditionalNodeStack[0];
							}
						}
						conditionIndexCount++;
						// Stores the group number after incrementing, so the first condition in a
						// chain gets "1".
						IF_AlgorithmInformation.conditionIndex_1.Add("" + conditionIndexCount);
					}else{
					// Deal with the false node
						conditionIndexCount++;
						// The node was added once while pending, so the search finds a single
						// position, matching the data list.
						int indexCount = 0;
						for(int j = 0; j < conditionalNodeStack.Count; j++){
							if(conditionalNodeStack[j] == startNode){
								indexCount = j;
							}
						}
						
						conditionalNodeStack.Remove(startNode);
						AlgorithmData candiateData = conditionalNodeDataStack[indexCount];
						conditionalNodeDataStack.RemoveAt(indexCount);
						
						GameObject falseNode = startNode.transform.FindChild("Node Out Connection - False").gameObject;
						IF_NodeConnectionProperties falseNodeCP = falseNode.GetComponent<IF_NodeConnectionProperties>();
						
						//// Add group no
						int offset = (int)conditionTable[startNode];
						// Worked case: E → C, C true → A1, C false → A2. E gets ID 0 and C gets ID
						// 1, with conditionTable[C]=1 and conditionIndex_1[1]="1". A1 gets ID 2
						// and ends, so C is revisited, using ID 3 and raising the count to 2. That
						// makes conditionIndex_1[1] "1@2", and A2 gets ID 4.
						IF_AlgorithmInformation.conditionIndex_1[offset] = IF_AlgorithmInformation.conditionIndex_1[offset] + "@" + conditionIndexCount;
						
						if(falseNodeCP.connectTo != null){
							startNode = falseNodeCP.connectTo.transform.parent.gameObject;
							// The result has the form "trueName@id|falseName@id"; an unconnected
							// false output leaves a trailing "|".
							candiateData.NodeConnection = candiateData.NodeConnection + "|" + startNode.name + "@" + algorithmIDCounter;
						}else{
							startNode = null;
							candiateData.NodeConnection = candiateData.NodeConnection + "|";
							if(conditionalNodeStack.Count > 0){
								startNode = conditionalNodeStack[0];
							}
						}
						
						candiateData.Set = "1";
						// The condition node's record is added only now, so it follows the records
						// of its true branch in AlgorithmDataList.
						IF_ReadWriteXML.instance.algorithmData.AlgorithmDataList.Add(candiateData);				
					}		
				}
				
			}// End of while, for each branch
		}// End of for
		
		
		// Add the node who has not parents
		foreach(Transform child in algorithmNodeGroup.transform){
			// Untagged children are skipped. Nodes reached inside one of these walks join
			// savedNodes, so later siblings already covered are skipped too.
			if(!savedNodes.Contains(child.gameObject) && child.gameObject.tag != "Untagged"){
				GameObject startNode = child.gameObject;
				
				List<GameObject> conditionalNodeStack = new List<GameObject> ();
				List<AlgorithmData> conditionalNodeDataStack = new List<AlgorithmData> ();
				
				while (startNode != null) {
					AlgorithmData startData = new AlgorithmData ();
					startData.NodeName = startNode.name;
					startData.NodePosition = startNode.transform.position.x + "|" + startNode.transform.position.y + "|" + startNode.transform.position.z;
					startData.ID = "" + algorithmIDCounter;
					algorithmIDCounter++;
					
					savedNodes.Add (startNode);
					
					// Unlike the event pass, this walk adds no algorithm_1 or conditionIndex_1
					// entries, though Interpreter_NodeVariable still adds one parameter_1 entry
					// per node.
					if (startNode.tag == "Event Node" || startNode.tag == "Action Node") {
						Interpreter_NodeVariable (startNode, startData);
						GameObject outNode = startNode.transform.FindChild ("Node Out Connection").gameObject;
						
						IF_NodeConnectionProperties outNodeCP = outNode.GetComponent<IF_NodeConnectionProperties>();
						if(outNodeCP.connectTo != null){
							startNode = outNodeCP.connectTo.transform.parent.gameObject;
							startData.NodeConnection = startNode.name + "@" + algorithmIDCounter;
						}else{
							startNode = null;
							startData.NodeConnection = string.Empty;
							if(conditionalNodeStack.Count > 0){
								startNode = conditionalNodeStack[0];
							}
						}
						startData.Set = "1";
						IF_ReadWriteXML.instance.algorithmData.AlgorithmDataList.Add(startData);
						
					}else if(startNode.tag == "Condition Node"){
						if(!conditionalNodeStack.Contains(startNode)){
							Interpreter_NodeVariable (startNode, startData);
							
							conditionalNodeStack.Add(startNode);
							conditionalNodeDataStack.Add(startData);
							
							GameObject trueNode = startNode.transform.FindChild("Node Out Connection - True").gameObject;
							IF_NodeConnectionProperties trueNodeCP = trueNode.GetComponent<IF_NodeConnectionProperties>();
							if(trueNodeCP.connectTo != null){
								startNode = trueNodeCP.connectTo.transform.parent.gameObject;
								startData.NodeConnection = startNode.name + "@" + algorithmIDCounter;
							}else{
								startNode = null;
								startData.NodeConnection = string.Empty;
								if(conditionalNodeStack.Count > 0){
									startNode = conditionalNodeStack[0];
								}
							}
						}else{
							int indexCount = 0;
							for(int j = 0; j < conditionalNodeStack.Count; j++){
								if(conditionalNodeStack[j] == startNode){
									indexCount = j;
								}
							}
							
							conditionalNodeStack.Remove(startNode);
							AlgorithmData candiateData = conditionalNodeDataStack[indexCount];
							conditionalNodeDataStack.RemoveAt(indexCount);
							
							GameObject falseNode = startNode.transform.FindChild("Node Out Connection - False").gameObject;
							IF_NodeConnectionProperties falseNodeCP = falseNode.GetComponent<IF_NodeConnectionProperties>();
							if(falseNodeCP.connectTo != null){
								startNode = falseNodeCP.connectTo.transform.parent.gameObject;
								candiateData.NodeConnection = candiateData.NodeConnection + "|" + startNode.name + "@" + algorithmIDCounter;
							}else{
								startNode = null;
								candiateData.NodeConnection = candiateData.NodeConnection + "|";
								if(conditionalNodeStack.Count > 0){
									startNode = conditionalNodeStack[0];
								}
							}
							
							candiateData.Set = "1";
							
							IF_ReadWriteXML.instance.algorithmData.AlgorithmDataList.Add(candiateData);								
						}	
					}
					
				}// End of while, for each branch
			}
		}
		
		// Both XML sets are written before the scene changes.
		Save_XMLData ();
		
		Load_Scene ("Battle Arena");
	}
	//////////////////////////////////////////////////////////////////////
	/// 
	/// 	extraction variable
	/// 
	//////////////////////////////////////////////////////////////////////
	void Interpreter_NodeVariable (GameObject currentInterestNode, AlgorithmData algoData) {
		// FindChild yields null when the node has no such slot, which selects the else branch
		// below.
		Transform nodeVariable1 = currentInterestNode.transform.FindChild ("Node Variable 1");
		Transform nodeVariable2 = currentInterestNode.transform.FindChild ("Node Variable 2");
		Transform nodeVariable3 = currentInterestNode.transform.FindChild ("Node Variable 3");

		string parameterValue = string.Empty;
		
		if (nodeVariable1 != null) {
			IF_VariableSlotProperties vslot1 = nodeVariable1.GetComponent<IF_VariableSlotProperties>();
			// Only a literal typed into the slot is recorded; a slot bound to a variable leaves
			// NodeVariable1 unset and adds nothing to the parameter string.
			if(vslot1.useVariable == null){
				Text value = nodeVariable1.transform.FindChild("Value").GetComponent<Text>();
				parameterValue = parameterValue + value.text + "@";
				algoData.NodeVariable1 = value.text;
			}
		} else {
			algoData.NodeVariable1 = string.Empty;
		}
		
		if (nodeVariable2 != null) {
			IF_VariableSlotProperties vslot2 = nodeVariable2.GetComponent<IF_VariableSlotProperties>();
			if(vslot2.useVariable == null){
				Text value = nodeVariable2.transform.FindChild("Value").GetComponent<Text>();
				parameterValue = parameterValue + value.text + "@";
				algoData.NodeVariable2 = value.text;
			}
		} else {
			algoData.NodeVariable2 = string.Empty;
		}
		
		if (nodeVariable3 != null) {
			IF_VariableSlotProperties vslot3 = nodeVariable3.GetComponent<IF_VariableSlotProperties>();
			if(vslot3.useVariable == null){
				Text value = nodeVariable3.transform.FindChild("Value").GetComponent<Text>();
				parameterValue = parameterValue + value.text + "@";
				algoData.NodeVariable3 = value.text;
			}
		} else {
			algoData.NodeVariable3 = string.Empty;
		}
		// Drops the trailing separator, e.g. "5@left@" becomes "5@left"; an empty string is left
		// as is.
		if(parameterValue != string.Empty){
			parameterValue = parameterValue.Substring(0, parameterValue.Length - 1);
		}
		// Adds exactly one entry per call, empty when no slot held a literal.
		IF_AlgorithmInformation.parameter_1.Add (parameterValue);
	}
	
	void Save_XMLData(){
		// Writes the AlgorithmDataList built during the walk.
		IF_ReadWriteXML.instance.Save_XMLData ("Algorithm");
		
		// Save behavior data
		IF_ReadWriteXML.instance.behaviorData.BehaviorDataList.Clear ();
		
		// All chains go into a single behavior record with ID "1".
		BehaviorData behavior = new BehaviorData ();
		behavior.ID = "1";
		behavior.Set = "1";
		// Joins entries with "#", e.g. "E@0_E" and "E@0_C" become "E@0_E#E@0_C".
		for (int i = 0; i < IF_AlgorithmInformation.algorithm_1.Count; i++) {
			behavior.AlgorithmData = behavior.AlgorithmData + IF_AlgorithmInformation.algorithm_1[i];
			if(i < IF_AlgorithmInformation.algorithm_1.Count - 1){
				behavior.AlgorithmData = behavior.AlgorithmData + "#";
			}
		}
		
		for (int i = 0; i < IF_AlgorithmInformation.parameter_1.Count; i++) {
			behavior.ParameterData = behavior.ParameterData + IF_AlgorithmInformation.parameter_1[i];
			if(i < IF_AlgorithmInformation.parameter_1.Count - 1){
				behavior.ParameterData = behavior.ParameterData + "#";
			}
		}
		
		// Empty group entries still take a position, e.g. "", "1@2", "" becomes "#1@2#".
		for (int i = 0; i < IF_AlgorithmInformation.conditionIndex_1.Count; i++) {
			behavior.ConditionData = behavior.ConditionData + IF_AlgorithmInformation.conditionIndex_1[i];
			if(i < IF_AlgorithmInformation.conditionIndex_1.Count - 1){
				behavior.ConditionData = behavior.ConditionData + "#";
			}
		}
		
		IF_ReadWriteXML.instance.behaviorData.BehaviorDataList.Add (behavior);
		
		IF_ReadWriteXML.instance.Save_XMLData("Behavior");
	}
	public void Load_Scene (string sceneName) {
		// Loads the named scene by name, replacing the current one.
		Application.LoadLevel (sceneName);
	}
}
