using UnityEngine;

//On a node's out-connection: the in-connection of the next node, null when unconnected
public class IF_NodeConnectionProperties : MonoBehaviour 
{
	public GameObject connectTo;
}
