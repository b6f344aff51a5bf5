/*
 * Holds the player enum that selects a ship's behavior data, and the static stats for one ship
 * type that IF_AIBehavior reads on setup.
 */
using UnityEngine;

public class IF_AIProperties : MonoBehaviour 
{
	public enum PlayerNumber
	{
		Player1,
		Player2
	}

	//========================================================================================================================
	
	public struct Spaceship_1
	{
		public static float	moveSpeed			= 10f;
		public static float turningSpeed 		= 10f;
		public static float radarRange 			= 10f;
		public static float fireRange 			= 10f;
		/// <summary>
		/// Health and power are multiplied by 100 in IF_AIBehavior, so 10 means 1000 points.
		/// </summary>
		public static int	health				= 10;
		public static int	power				= 10;
	}
}
