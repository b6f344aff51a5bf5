/*
 * A ship reads its commands from IF_AlgorithmInformation's three lists when they are filled, and
 * from the saved behavior data when they are not; player 2 takes the second behavior. The tests
 * fill the lists directly, run single command coroutines through Fixture.Run to measure their game
 * time, and check positions, headings, flags and bars.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class ShipTests : Fixture 
{
	const IF_AIProperties.PlayerNumber Player1 = IF_AIProperties.PlayerNumber.Player1;
	const IF_AIProperties.PlayerNumber Player2 = IF_AIProperties.PlayerNumber.Player2;

	//What the interpreter leaves in IF_AlgorithmInformation: "algorithm|parameter|condition index" a command
	static void Interpreted(params string[] commands)
	{
		IF_AlgorithmInformation.algorithm_1.Clear();
		IF_AlgorithmInformation.parameter_1.Clear();
		IF_AlgorithmInformation.conditionIndex_1.Clear();
		foreach(string command in commands)
		{
			// A command with fewer than two | separators fails at parts[1] or parts[2]; empty
			// parts, as in "x||", give empty strings.
			string[] parts = command.Split('|');
			IF_AlgorithmInformation.algorithm_1.Add(parts[0]);
			IF_AlgorithmInformation.parameter_1.Add(parts[1]);
			IF_AlgorithmInformation.conditionIndex_1.Add(parts[2]);
		}
	}

	[Fact]
	public void SetupTakesTheInterpretedOrSavedBehaviorAndTheTemplateForPlayer2()
	{
		IF_ReadWriteXML readWrite = ReadWrite();
		// With the lists empty, saved entries joined by # are used: "At The Start" entries become
		// start commands and "All The Time" entries become update commands. Each parameter list
		// begins with the ship, and "?" is read as -1.
		readWrite.behaviorData.BehaviorDataList.Add(new BehaviorData { AlgorithmData = "Event - At The Start@0_Action - Set Speed#Event - All The Time@0_Action - Hold All Actions", 
		                                                               ParameterData = "?#2", ConditionData = "#" });
		IF_AIBehavior saved = Ship("Saved", Player1, Vector3.zero, 0);
		Assert.Equal(new IF_AIBehavior.Delegate_Action[] { IF_AlgorithmInformation.Action_SetSpeed }, saved.startActionCommand);
		Assert.Equal(new object[] { saved.gameObject, -1f }, ((ArrayList)saved.startParameterList[0]).ToArray());
		Assert.Equal(new IF_AIBehavior.Delegate_Action[] { IF_AlgorithmInformation.Action_HoldAllActions }, saved.updateActionCommand);
		Assert.Equal(new object[] { saved.gameObject, 2f }, ((ArrayList)saved.updateParameterList[0]).ToArray());

		// Filled lists take the place of the saved data, which here leaves no start commands.
		Interpreted("Event - All The Time@0_Action - Start Firing||");
		IF_AIBehavior interpreted = Ship("Interpreted", Player1, Vector3.zero, 0);
		Assert.Empty(interpreted.startActionCommand);
		Assert.Equal(new IF_AIBehavior.Delegate_Action[] { IF_AlgorithmInformation.Action_StartFiring }, interpreted.updateActionCommand);

		// In the player 2 template, a condition's parameters end with its true and false command
		// indexes and the event it runs in.
		IF_AIBehavior second = Ship("Second", Player2, Vector3.zero, 0);
		Assert.Equal(new[] { 0, 1, 1, 1, 1, 2, 3 }, second.updateCommandIndex);
		Assert.Equal(new object[] { second.gameObject, 100f, "F", 3, 4, "Update" }, ((ArrayList)second.updateParameterList[5]).ToArray());
		Assert.Equal(new object[] { second.gameObject, 10f, -1f, "?" }, ((ArrayList)second.updateParameterList[6]).ToArray());

		readWrite.behaviorData_2.BehaviorDataList.Clear();
		Assert.Empty(Ship("Without Behavior", Player2, Vector3.zero, 0).updateActionCommand);
	}

	[Fact]
	public void StartCommandsRunOnceUpdateCommandsRepeatAndConditionsPickTheBranch()
	{
		// Speed 4 at the start, then on every update Border In Range 50 on side F: true sets speed
		// 0, false holds for 0.5 s.
		Interpreted("Event - At The Start@0_Action - Set Speed|4|", 
		            "Event - All The Time@0_Condition - Border In Range|50@F|1@2", 
		            "Event - All The Time@1_Action - Set Speed|0|", 
		            "Event - All The Time@2_Action - Hold All Actions|0.5|");
		ReadWrite();
		IF_AIBehavior ai = Ship("Runner", Player1, Vector3.zero, 90);
		// The wall's near face is at x 90, so a range of 50 reaches it once the ship, heading
		// along +x, passes about x 40. The ship stops between 30 and 45.
		Wall(new Vector3(100, 0, 0));

		Engine.Run(1f, false);
		Near(new Vector3(18, 0, 0), ai.transform.position, 2f);
		Engine.Run(4f, false);
		Vector3 stopped = ai.transform.position;
		Engine.Run(2f, false);
		Near(stopped, ai.transform.position, 0.01f);
		Assert.InRange(stopped.x, 30f, 45f);
	}

	[Fact]
	public void CommandsActOnTheShip()
	{
		ReadWrite();
		IF_AIBehavior ai = Ship("Ship", Player1, Vector3.zero, 90);
		GameObject ship = ai.gameObject;

		// -1, the value "?" is read as, must give a speed between 0 and the ship type's top speed
		// on each of twenty tries.
		Run(ai, IF_AlgorithmInformation.Action_SetSpeed(new ArrayList { ship, 3f }));
		Assert.Equal(3f, ai.moveSpeed);
		for(int i = 0; i < 20; i++)
		{
			Run(ai, IF_AlgorithmInformation.Action_SetSpeed(new ArrayList { ship, -1f }));
			Assert.InRange(ai.moveSpeed, 0f, IF_AIProperties.Spaceship_1.moveSpeed);
		}
		ai.moveSpeed = 0;
		Near(0.5f, Run(ai, IF_AlgorithmInformation.Action_HoldAllActions(new ArrayList { ship, 0.5f })), 0.05f);
		ship.transform.position = Vector3.zero;

		// From heading 90, turning 90 right gives 180, and turning 45 left then gives 135.
		Run(ai, IF_AlgorithmInformation.Action_Turning(new ArrayList { ship, 10f, 90f, "R" }));
		Near(180, ship.transform.eulerAngles.y);
		Run(ai, IF_AlgorithmInformation.Action_Turning(new ArrayList { ship, 10f, 45f, "L" }));
		Near(135, ship.transform.eulerAngles.y);

		ai.detectOpponentLocation = new Vector3(0, 0, 50);
		Run(ai, IF_AlgorithmInformation.Action_TurnToOpponent(new ArrayList { ship, 10f }));
		Near(0, ship.transform.forward.x, 0.01f);
		Near(1, ship.transform.forward.z, 0.01f);
		//The time goes with the size of the turn: 20 degrees across yaw 0 at 90 degrees each 0.5 s
		ship.transform.eulerAngles = new Vector3(0, 10, 0);
		// (-8.68, 0, 49.24) lies 50 away at heading -10, so the turn must cross 0 and end at 350.
		ai.detectOpponentLocation = new Vector3(-8.68f, 0, 49.24f);
		Near(0.11f, Run(ai, IF_AlgorithmInformation.Action_TurnToOpponent(new ArrayList { ship, 10f })), 0.05f);
		Near(350, ship.transform.eulerAngles.y, 0.1f);
		// (0, 1000, 0) is what a failed scan leaves, and turning toward it leaves the heading
		// unchanged.
		ai.detectOpponentLocation = new Vector3(0, 1000, 0);
		Run(ai, IF_AlgorithmInformation.Action_TurnToOpponent(new ArrayList { ship, 10f }));
		Near(350, ship.transform.eulerAngles.y, 0.1f);

		// The wall's near face at x 30 lies to the right of a ship facing roughly +z: R gives the
		// true index 5 and L the false index 6.
		Wall(new Vector3(40, 0, 0));
		Run(ai, IF_AlgorithmInformation.Condition_BorderInRange(new ArrayList { ship, 50f, "R", 5, 6, "Start" }));
		Assert.Equal(5, ai.currentStartIndex);
		Run(ai, IF_AlgorithmInformation.Condition_BorderInRange(new ArrayList { ship, 50f, "L", 5, 6, "Start" }));
		Assert.Equal(6, ai.currentStartIndex);

		// When the opponent is found, the scan gives index 1 and records its position; when it is
		// out of range, the scan gives index 2, sets the (0, 1000, 0) marker, shrinks the radar to
		// zero and clears its opponent.
		IF_AIBehavior opponent = Ship("Opponent", Player1, new Vector3(-60, 0, 0), 0);
		IF_Radar radar = ship.transform.FindChild("Radar Circle").GetComponent<IF_Radar>();
		Run(ai, IF_AlgorithmInformation.Condition_ScanForOpponent(new ArrayList { ship, 50f, 1, 2, "Start" }));
		Assert.Equal(1, ai.currentStartIndex);
		Near(opponent.transform.position, ai.detectOpponentLocation, 0.01f);
		opponent.transform.position = new Vector3(-500, 0, 0);
		Run(ai, IF_AlgorithmInformation.Condition_ScanForOpponent(new ArrayList { ship, 50f, 1, 2, "Start" }));
		Assert.Equal(2, ai.currentStartIndex);
		Assert.Equal(new Vector3(0, 1000, 0), ai.detectOpponentLocation);
		Assert.Equal(Vector3.zero, radar.transform.localScale);
		Assert.Null(radar.detectOpponent);

		Run(ai, IF_AlgorithmInformation.Action_StartFiring(new ArrayList { ship }));
		Assert.True(ai.onFiring);
		Run(ai, IF_AlgorithmInformation.Action_StopFiring(new ArrayList { ship }));
		Assert.False(ai.onFiring);
	}

	[Fact]
	public void FiringTurnsTheLaserOnAndDrainsPowerUntilItStops()
	{
		ReadWrite();
		IF_AIBehavior ai = Ship("Ship", Player1, Vector3.zero, 0);
		Transform powerBar = ai.powerPointBar.transform;

		// Firing drains the power bar by 0.1 a second, to 0.9 after 1 s. By 10 s the bar is empty
		// and firing stops; a second later the laser parts are off and the bar has regained 0.05.
		ai.onFiring = true;
		Engine.Run(1f, false);
		Assert.True(ai.laserGun.gameObject.activeSelf && ai.laserEffect.activeSelf && ai.laserCollider.activeSelf);
		Near(0.9f, powerBar.localScale.x, 0.01f);

		Engine.Run(9f, false);
		Assert.False(ai.onFiring);
		Assert.Equal(0f, powerBar.localScale.x);
		Engine.Run(1f, false);
		Assert.False(ai.laserGun.gameObject.activeSelf || ai.laserEffect.activeSelf || ai.laserCollider.activeSelf);
		Near(0.05f, powerBar.localScale.x, 0.01f);
	}

	[Fact]
	public void TheLaserDamagesTheOtherShipUntilItExplodes()
	{
		ReadWrite();
		IF_AIBehavior shooter = Ship("Shooter", Player1, Vector3.zero, 0);
		IF_AIBehavior target = Ship("Target", Player1, new Vector3(0, 0, 50), 0);

		shooter.onFiring = true;
		//Each step in the beam costs 5 of the 1000 health
		Engine.Run(0.5f, false);
		// The target, 50 ahead along +z, loses 0.125 of its bar in 0.5 s: 125 of its 1000 health,
		// or 25 steps. The shooter keeps its full bar.
		Assert.Equal(1f, shooter.healthPointBar.transform.localScale.x);
		Near(0.875f, target.healthPointBar.transform.localScale.x, 0.01f);
		Assert.True(target.damageEffect.activeSelf && target.damageSoundObject.activeSelf);

		shooter.onFiring = false;
		Engine.Run(0.3f, false);
		Assert.False(target.damageEffect.activeSelf || target.damageSoundObject.activeSelf);

		// Four more seconds destroy the target, leaving one explosion near its spot and one
		// explosion sound, which is gone three seconds later.
		shooter.onFiring = true;
		Engine.Run(4f, false);
		Assert.True(target == null);
		GameObject explosion = Assert.Single(GameObject.FindGameObjectsWithTag("Untagged"), gameObject => gameObject.name == "Explosion");
		Near(new Vector3(0, 0, 50), explosion.transform.position, 1f);
		Assert.Single(GameObject.FindGameObjectsWithTag("Untagged"), gameObject => gameObject.name == "Explosion Sound");
		Engine.Run(3f, false);
		Assert.DoesNotContain(GameObject.FindGameObjectsWithTag("Untagged"), gameObject => gameObject.name == "Explosion Sound");
	}

	/// <summary>
	/// A border-tagged solid box, 20 wide in x and 200 long in z, with no Rigidbody.
	/// </summary>
	static void Wall(Vector3 position)
	{
		GameObject wall = new GameObject("Wall");
		wall.tag = "Arena Border";
		wall.transform.position = position;
		wall.AddComponent<Collider>().size = new Vector3(20, 20, 200);
	}
}
