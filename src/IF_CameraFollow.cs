/*
 * Each physics step, eases the camera toward a point behind and above the target and eases its
 * rotation to match the target's, tilted by followAngle; it does nothing once the target is gone.
 */
using UnityEngine;

public class IF_CameraFollow : MonoBehaviour 
{
	public GameObject followTarget;
	
	public float followSpeed 		= 10f;
	public float followTurningSpeed = 5f;
	public float followDistance 	= 20f;
	public float followHeight 		= 7f;
	public float followAngle 		= 15f;
	
	private Vector3 currentCameraPosition;
	
	//========================================================================================================================
	// Use this for initialization
	private void Start () 
	{}
	
	//========================================================================================================================
	
	private void FixedUpdate()
	{
		if(followTarget != null)
		{
			// The goal is followDistance behind the target along its forward axis, raised by
			// followHeight: a target at the origin facing +z gives (0, 7, -20) with the defaults.
			currentCameraPosition = - followTarget.transform.forward * followDistance + followTarget.transform.position;
			currentCameraPosition = currentCameraPosition + (new Vector3(0f, followHeight, 0f));
			
			// Each step covers the fraction deltaTime * followSpeed of the gap, e.g. 0.02 * 10 =
			// 0.2; a product of 1 or more snaps straight to the goal.
			transform.position = Vector3.Lerp(transform.position, currentCameraPosition, Time.deltaTime * followSpeed);
			transform.rotation = Quaternion.Lerp(transform.rotation, 
			                                     followTarget.transform.rotation * Quaternion.Euler(new Vector3(followAngle, 0f, 0f)), 
			                                     Time.deltaTime * followTurningSpeed);
		}
	}
}
