/*
 * Declares a seven-member enum that names kinds of variable values.
 */
using UnityEngine;
using System.Xml.Serialization;

public enum VariableType
{
	Speed,
	TurningSpeed,
	Range,
	Degree,
	Direction2D,
	Direction3D,
	State
}
