using UnityEngine;

/// <summary>
/// Settings asset for the FSM. Allows per FSM instance configuration.
/// </summary>
public class SO_FSMSettings : ScriptableObject
{
	/// <summary>
	/// Type of the FSM. This is used to filter the states used by this FSM instance.
	/// </summary>
	public FSMType FsmType;
	/// <summary>
	/// Full type name of the starting state, including the base state prefix.
	/// </summary>
	public string DefaultStateName;
}
