/*
 * Records the last tagged object other than its parent ship that enters the radar trigger.
 */
using UnityEngine;

public class IF_Radar : MonoBehaviour 
{
	public GameObject detectOpponent;

	GameObject ourself;

	void Start () 
	{
		// The parent is the ship carrying the radar, which is excluded from detection.
		ourself = transform.parent.gameObject;
	}
	
	void Update () 
	{}

	//========================================================================================================================

	void OnTriggerEnter(Collider col)
	{
		if(col.gameObject != ourself)
		{
			if(col.gameObject.tag == "Player")
			{	
				// Replaced on each new entry; this class never clears it when the object leaves.
				detectOpponent = col.gameObject;
			}
		}
	}
}
