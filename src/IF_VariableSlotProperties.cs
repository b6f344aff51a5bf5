using UnityEngine;

//On a node's "Node Variable N": the variable it uses, null when the slot holds a typed value
public class IF_VariableSlotProperties : MonoBehaviour 
{
	public GameObject useVariable;
}
