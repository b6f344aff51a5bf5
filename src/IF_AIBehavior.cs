/*
 * Runs one AI spaceship from a behavior script. In Awake it binds to the player's algorithm,
 * parameter and condition lists, may refill them from loaded behavior data, sets stats from
 * Spaceship_1, and parses each entry into a delegate, an argument list and a command index, filed
 * under either the start phase or the update phase. Start runs the start commands once, one after
 * another as coroutines, then loops the update commands. Each frame Update sets velocity from
 * moveSpeed and drives the laser and its power, while UpdateHealth applies hits and destroys the
 * ship at zero. For each phase, the delegate, parameter and index lists must stay the same length
 * and aligned by position.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class IF_AIBehavior : MonoBehaviour 
{
	/// <summary>
	/// Chooses which player's shared lists and behavior data Awake binds to.
	/// </summary>
	public IF_AIProperties.PlayerNumber playerNumber;

	public LineRenderer laserGun;
	public GameObject laserEffect;
	public GameObject laserCollider;
	public GameObject effectExplosion;
	public GameObject damageSoundObject;
	public GameObject damageEffect;
	public GameObject explosionSound;

	/// <summary>
	/// Reset to 0 before the start pass; a start command runs only when its index equals this value
	/// at the moment it is checked.
	/// </summary>
	[HideInInspector] public int 						currentStartIndex;
	/// <summary>
	/// Reset to 0 at the top of every update pass and compared the same way as currentStartIndex.
	/// </summary>
	[HideInInspector] public int						currentUpdateIndex;
	/// <summary>
	/// Scaled by 5 in Update to give the rigidbody's velocity, so 0 holds the ship still.
	/// </summary>
	[HideInInspector] public float						moveSpeed;
	[HideInInspector] public float 						turningSpeed 	= 10f;
	/// <summary>
	/// While true, Update shows the laser and drains power; Update clears it when power reaches 0.
	/// </summary>
	[HideInInspector] public bool						onFiring;
	[HideInInspector] public Vector3 					detectOpponentLocation = new Vector3(0f, 1000, 0f);
	/// <summary>
	/// Parallel to startActionCommand and startParameterList: entry i holds the index of command i.
	/// </summary>
	[HideInInspector] public List<int> 					startCommandIndex 	= new List<int>();
	[HideInInspector] public List<int> 					updateCommandIndex 	= new List<int>();

	/// <summary>
	/// Each entry is called with the argument list at the same position in the matching parameter
	/// list.
	/// </summary>
	public List<Delegate_Action>						startActionCommand 	= new List<Delegate_Action>();
	public List<Delegate_Action>						updateActionCommand = new List<Delegate_Action>();

	/// <summary>
	/// Each element is itself an ArrayList of arguments, cast back with "as ArrayList" when the
	/// command runs.
	/// </summary>
	public ArrayList									startParameterList 	= new ArrayList();
	public ArrayList									updateParameterList = new ArrayList();

	public GameObject									healthPointBar;
	public GameObject									powerPointBar;
	
	/// <summary>
	/// Starting values only; AI_SetupProperties replaces all four in Awake.
	/// </summary>
	private int 										healthPoint 		= 1000;
	private int 										maxHealthPoint 		= 1000;
	private int 										powerPoint 			= 1000;
	private int 										maxPowerPoint 		= 1000;

	/// <summary>
	/// When true, UpdateHealth ignores every change, healing included.
	/// </summary>
	private bool										isImmortal;
	private List<string> 								interestAlgorithm;
	private List<string>								interestParameter;
	private List<string>								interestConditionIndex;
	private IF_BehaviorXML 								interestBehavior;

	/// <summary>
	/// A command builds a coroutine from its arguments, and the caller runs it with StartCoroutine.
	/// </summary>
	public delegate IEnumerator Delegate_Action(ArrayList parameter);

	//========================================================================================================================

	private void Awake()
	{
		// Damage feedback stays hidden until UpdateHealth reports a hit.
		damageSoundObject.SetActive(false);
		damageEffect.SetActive(false);

		if(playerNumber == IF_AIProperties.PlayerNumber.Player1)
		{
			interestBehavior 		= IF_ReadWriteXML.instance.behaviorData;
			interestAlgorithm 		= IF_AlgorithmInformation.algorithm_1;
			interestParameter 		= IF_AlgorithmInformation.parameter_1;
			interestConditionIndex 	= IF_AlgorithmInformation.conditionIndex_1;

			// Player 1 reloads only when its algorithm list is empty and behavior data exists, so
			// a list that is already filled is kept; Player 2 reloads every time.
			if(IF_AlgorithmInformation.algorithm_1.Count == 0 && IF_ReadWriteXML.instance.behaviorData.BehaviorDataList.Count > 0)
			{
				AI_LoadBehavior();
			}
		}
		else 
		if(playerNumber == IF_AIProperties.PlayerNumber.Player2)
		{
			interestBehavior 		= IF_ReadWriteXML.instance.behaviorData_2;
			interestAlgorithm 		= IF_AlgorithmInformation.algorithm_2;
			interestParameter 		= IF_AlgorithmInformation.parameter_2;
			interestConditionIndex 	= IF_AlgorithmInformation.conditionIndex_2;

			AI_LoadBehavior();
		}

		// Properties must come first: AI_SetupBehavior copies turningSpeed into command arguments,
		// so reversing the calls would pass the field default of 10.
		AI_SetupProperties();
		AI_SetupBehavior();
	}

	//========================================================================================================================

	private void AI_LoadBehavior()
	{
		// Cleared first so a reload replaces earlier entries instead of appending to them.
		interestAlgorithm.Clear();
		interestParameter.Clear();
		interestConditionIndex.Clear();

		// Only the first behavior entry is read; if it has no algorithm data, all three lists stay
		// empty and no commands are built.
		if(interestBehavior.BehaviorDataList.Count > 0 && interestBehavior.BehaviorDataList[0].AlgorithmData != null)
		{
			// The three strings split on '#' in step: piece i of each describes command i, e.g.
			// "A#B" yields two commands.
			string[] 	algorithm_tmp 	= interestBehavior.BehaviorDataList[0].AlgorithmData  .Split('#');
			string[] 	parameter_tmp	= interestBehavior.BehaviorDataList[0].ParameterData  .Split('#');
			string[] 	conditionIndex 	= interestBehavior.BehaviorDataList[0].ConditionData  .Split('#');

			for(int i = 0; i < algorithm_tmp.Length; i++)
			{
				interestAlgorithm.Add(algorithm_tmp[i]);
			}
			for(int i = 0; i < parameter_tmp.Length; i++)
			{
				interestParameter.Add(parameter_tmp[i]);
			}
			for(int i = 0; i < conditionIndex.Length; i++)
			{
				interestConditionIndex.Add(conditionIndex[i]);
			}
		}
	}

	//========================================================================================================================

	//Determine the properties of spaceship
	private void AI_SetupProperties()
	{
		turningSpeed 		= IF_AIProperties.Spaceship_1.turningSpeed;
		// With health 10 this gives 1000 points; max equals start, so the bar begins full.
		healthPoint 		= IF_AIProperties.Spaceship_1.health * 100;
		maxHealthPoint 		= healthPoint;
		powerPoint 			= IF_AIProperties.Spaceship_1.power  * 100; 
		maxPowerPoint 		= powerPoint;
	}

	//========================================================================================================================

	//Let character start to actiive in the scene
	private IEnumerator Start() 
	{
		// Start waits for every start command to finish before the endless update loop begins.
		yield return StartCoroutine(AI_StartActivities());
		StartCoroutine(AI_UpdateActivities());
	}
	
	//========================================================================================================================

	private void Update()
	{
		// Velocity is overwritten every frame along the ship's facing, so other forces do not
		// build up between frames.
		gameObject.rigidbody.velocity = transform.forward * moveSpeed * 5f;

		if(onFiring)
		{
			laserGun.SetWidth(30f, 30f);
			laserGun.SetPosition(0, laserGun.gameObject.transform.position);
			// Beam runs from the gun along its forward axis for fireRange * 10 units, 100 with the
			// default of 10.
			laserGun.SetPosition(1, laserGun.gameObject.transform.position + laserGun.gameObject.transform.forward * IF_AIProperties.Spaceship_1.fireRange * 10f);

			laserGun.gameObject.SetActive(true);
			laserEffect.SetActive(true);
			laserCollider.SetActive(true);

			// Firing drains 2 power per frame, clamped at 0; full power of 1000 lasts 500 frames.
			if(powerPoint - 2 <= 0)
			{
				powerPoint = 0;
			}
			else
			{
				powerPoint = powerPoint - 2;
			}

			if(powerPointBar != null)
				powerPointBar.transform.localScale = new Vector3(powerPoint * 1.0f / maxPowerPoint, 1f, 1f);

			if(powerPoint == 0)
				onFiring = false;
		}
		else
		{
			laserGun.gameObject.SetActive(false);
			laserEffect.SetActive(false);
			laserCollider.SetActive(false);

			// Not firing restores 1 power per frame up to the maximum, so refilling from 0 takes
			// 1000 frames; both rates depend on frame rate.
			if(powerPoint < maxPowerPoint)
			{
				powerPoint = powerPoint + 1;
				if(powerPointBar != null)
					powerPointBar.transform.localScale = new Vector3(powerPoint * 1.0f / maxPowerPoint, 1f, 1f);
			}
		}
	}

	//========================================================================================================================

	//Executed all Activities (Action & Condition) followed the triggered at the start event by index order
	private IEnumerator AI_StartActivities()
	{
		// Entries are checked in list order, and each matching command finishes before the next is
		// checked; because the comparison reads the field on every iteration, a command that
		// changes it affects which later entries run.
		currentStartIndex = 0;
		for(int i = 0; i < startActionCommand.Count; i++)
		{
			if(startCommandIndex[i] == currentStartIndex)
			{
				yield return StartCoroutine(startActionCommand[i].Invoke(startParameterList[i] as ArrayList));
			}
		}
	}
	
	//========================================================================================================================

	//Sequenced AI behavior repeated for as long as the game runs
	private IEnumerator AI_UpdateActivities()
	{
		while(true)
		{
			// Reset on each pass, so every pass begins again with the index-0 commands.
			currentUpdateIndex = 0;
			for(int i = 0; i < updateActionCommand.Count; i++)
			{
				if(updateCommandIndex[i] == currentUpdateIndex)
				{
					yield return StartCoroutine(updateActionCommand[i].Invoke(updateParameterList[i] as ArrayList));
				}
			}
			// Waits a frame between passes so that a list with no matching or instant commands
			// cannot spin forever inside a single frame.
			yield return null;
		}
	}
	
	//========================================================================================================================

	//Loop this funcion to verify behavior behind every time
	private IEnumerator AI_RestartUpdateActivites()
	{
		// Waits one frame, then starts a fresh update loop that runs alongside any loop already
		// running.
		yield return null;
		StartCoroutine(AI_UpdateActivities());
	}
	
	//========================================================================================================================

	//Handle with other opponent's laser gun
	public void UpdateHealth(int amount)
	{
		if(isImmortal == false)
		{
			// Healing is capped at the maximum; damage is not clamped until the zero check below.
			if(healthPoint + amount >= maxHealthPoint)
			{
				healthPoint = maxHealthPoint;
			}
			else
			{
				healthPoint = healthPoint + amount;
			}


			if(amount < 0)
			{
				// Stopping by name ends any earlier fade, so the feedback stays on for a full 0.25
				// s after the latest hit; this works because the fade is started by name.
				StopCoroutine("DamageSoundFading"); 
				damageSoundObject.SetActive(true);
				damageEffect.SetActive(true);

				StartCoroutine("DamageSoundFading", 0.25f);
			}

			// E.g. health 3 and amount -5 give -2, which is clamped to 0 and destroys the ship;
			// Destroy takes effect at the end of the frame, so the bar update below still runs.
			if(healthPoint <= 0)
			{
				healthPoint = 0;

				Instantiate(effectExplosion, transform.position, Quaternion.identity);
				GameObject	explosionTmp = Instantiate(explosionSound) as GameObject;
				// Only the sound instance is removed after 3 s; the explosion effect is left in
				// the scene.
				Destroy(explosionTmp, 3f);

				Destroy(gameObject);
			}


			if(healthPointBar != null)
				healthPointBar.transform.localScale = new Vector3(healthPoint * 1.0f / maxHealthPoint, 1f, 1f);
		}
	}
	
	//========================================================================================================================
	
	private IEnumerator DamageSoundFading(float fadingTime)
	{
		yield return new WaitForSeconds(fadingTime);
		damageSoundObject.SetActive(false);
		damageEffect.SetActive(false);
	}
	
	private void OnCollisionEnter(Collision collision)
	{}

	//========================================================================================================================

	private void AI_SetupBehavior()
	{
		for(int i = 0; i < interestAlgorithm.Count; i++)
		{
			// An entry reads "<request type>@<index>_<command>", e.g. "Event - All The
			// Time@0_Action - Set Speed" gives the update phase, index 0 and Set Speed; text after
			// a second '_' is dropped.
			string[]	fullCommand	= interestAlgorithm[i].Split('@');
			string		requestType	= fullCommand[0];

			string[]	behaviour 	= fullCommand[1].Split('_');
			int 		commandIndex = int.Parse(behaviour[0]);
			string 		command 	= behaviour[1];
			
			List<Delegate_Action>	requestDelegate 	= null;
			ArrayList				requestParameter 	= null;
			List<int>				requestCommandIndex = null;
			string 					requestTypeCode 	= string.Empty;

			// Any other request type leaves these null, so adding a recognized command then
			// throws.
			if(requestType == "Event - At The Start")
			{
				requestDelegate 	= startActionCommand;
				requestParameter 	= startParameterList;
				requestCommandIndex = startCommandIndex;
				// This code is passed to condition commands as their last argument and names the
				// phase list the command belongs to.
				requestTypeCode		= "Start";
			}
			else if(requestType == "Event - All The Time")
			{	
				requestDelegate 	= updateActionCommand;
				requestParameter 	= updateParameterList;
				requestCommandIndex = updateCommandIndex;
				requestTypeCode		= "Update";
			}

			string[] parameter 	 = null;
			// Parameters are split on '@'; an empty string leaves this null, so only commands that
			// read no parameters (Turn To Opponent, Start and Stop Firing) can have empty entries.
			if(interestParameter[i] != string.Empty)
			{
				parameter 	= interestParameter[i].Split('@');
			}

			string[] conditionindex = null;
			// Condition entries give two '@'-separated integers, which the two condition commands
			// use.
			if(interestConditionIndex[i] != string.Empty)
			{
				conditionindex = interestConditionIndex[i].Split('@');
			}

			/////////////////////////////////////////////////////////////
			if(command == "Action - Set Speed")
			{
				requestDelegate.Add(IF_AlgorithmInformation.Action_SetSpeed);
				
				ArrayList 	tmp 	= new ArrayList();
				tmp.Add(gameObject);
				// "?" marks an unset value and is stored as -1.0f.
				if(parameter[0] != "?")
				{
					tmp.Add(float.Parse(parameter[0]));
				}
				else
				{
					tmp.Add(-1.0f);
				}
				
				requestParameter.Add(tmp);
				requestCommandIndex.Add(commandIndex);
			}
			else if(command == "Action - Turning")
			{
				requestDelegate.Add(IF_AlgorithmInformation.Action_Turning);	
				
				ArrayList	tmp = new ArrayList();
				tmp.Add(gameObject);
				tmp.Add(turningSpeed);
				if(parameter[0] != "?")
				{
					tmp.Add(float.Parse(parameter[0]));
				}
				else
				{
					tmp.Add(-1.0f);
				}
				// Turning arguments, in order: ship, turningSpeed, first parameter as float,
				// second parameter as text; the delegate reads them by position.
				tmp.Add(parameter[1]);
				
				requestParameter.Add(tmp);
				requestCommandIndex.Add(commandIndex);
			}
			else if(command == "Condition - Border In Range")
			{
				requestDelegate.Add(IF_AlgorithmInformation.Condition_BorderInRange);	
				
				ArrayList	tmp = new ArrayList();
				tmp.Add(gameObject);
				if(parameter[0] != "?")
				{
					tmp.Add(float.Parse(parameter[0]));
				}
				else
				{
					tmp.Add(-1.0f);
				}
				// Border arguments, in order: ship, value, text parameter, two condition integers,
				// phase code.
				tmp.Add(parameter[1]);
				tmp.Add(int.Parse(conditionindex[0]));
				tmp.Add(int.Parse(conditionindex[1]));
				tmp.Add(requestTypeCode);
				
				requestParameter.Add(tmp);
				requestCommandIndex.Add(commandIndex);
			}
			else if(command == "Condition - Scan For Opponent")
			{
				requestDelegate.Add(IF_AlgorithmInformation.Condition_ScanForOpponent);

				ArrayList	tmp = new ArrayList();
				tmp.Add(gameObject);
				if(parameter[0] != "?")
				{
					tmp.Add(float.Parse(parameter[0]));
				}
				else
				{
					tmp.Add(-1.0f);
				}
				// Scan takes no text parameter, so the condition integers follow the value
				// directly.
				tmp.Add(int.Parse(conditionindex[0]));
				tmp.Add(int.Parse(conditionindex[1]));
				tmp.Add(requestTypeCode);

				requestParameter.Add(tmp);
				requestCommandIndex.Add(commandIndex);
			}
			else if(command == "Action - Turn To Opponent")
			{
				requestDelegate.Add(IF_AlgorithmInformation.Action_TurnToOpponent);
				
				ArrayList	tmp = new ArrayList();
				tmp.Add(gameObject);
				// No parameters are read; the ship's own turning speed is the only setting passed.
				tmp.Add(turningSpeed);				
				
				requestParameter.Add(tmp);
				requestCommandIndex.Add(commandIndex);
			}
			else if(command == "Action - Start Firing")
			{
				requestDelegate.Add(IF_AlgorithmInformation.Action_StartFiring);
				
				ArrayList	tmp = new ArrayList();
				tmp.Add(gameObject);		
				
				requestParameter.Add(tmp);
				requestCommandIndex.Add(commandIndex);
			}
			else if(command == "Action - Stop Firing")
			{
				requestDelegate.Add(IF_AlgorithmInformation.Action_StopFiring);
				
				ArrayList	tmp = new ArrayList();
				tmp.Add(gameObject);		
				
				requestParameter.Add(tmp);
				requestCommandIndex.Add(commandIndex);
			}
			else if(command == "Action - Hold All Actions")
			{
				requestDelegate.Add(IF_AlgorithmInformation.Action_HoldAllActions);
				
				ArrayList	tmp = new ArrayList();
				tmp.Add(gameObject);		
				if(parameter[0] != "?")
				{
					tmp.Add(float.Parse(parameter[0]));
				}
				else
				{
					tmp.Add(-1.0f);
				}
				requestParameter.Add(tmp);
				requestCommandIndex.Add(commandIndex);
			}
		}
	}
}
