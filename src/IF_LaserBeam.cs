/*
 * Deals damage to any other tagged ship that stays inside the beam's trigger, caching the hit
 * ship's behavior component.
 */
using UnityEngine;

public class IF_LaserBeam : MonoBehaviour 
{
	IF_AIBehavior hitWithCharacter;

	GameObject ourself;

	//========================================================================================================================
	
	// Use this for initialization
	void Start () 
	{
		// The hierarchy root is the ship carrying the beam, so the ship never damages itself.
		ourself = gameObject.transform.root.gameObject;
	}
	
	// Update is called once per frame
	void Update () 
	{}

	//========================================================================================================================

	void OnTriggerStay(Collider col)
	{
		if(col.gameObject != ourself)
		{
			if(col.gameObject.tag == "Player")
			{	
				// The component is fetched again only when a different object is hit.
				if(hitWithCharacter == null)
				{
					hitWithCharacter = col.gameObject.GetComponent<IF_AIBehavior>();
				}
				else if(hitWithCharacter.gameObject != col.gameObject)
				{
					hitWithCharacter = col.gameObject.GetComponent<IF_AIBehavior>();
				}

				// Runs on every physics step of overlap, so 1000 health lasts 200 steps inside the
				// beam.
				hitWithCharacter.UpdateHealth(-5);
			}
		}
	}
}
