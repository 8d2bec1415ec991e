/*
 * Runs one FSMState at a time, found by reflection. Awake finds the base state named after the
 * settings' FsmType plus "State", collects the non-enum types in the two game assemblies whose
 * full names extend that name, and enters the default state. ChangeState exits the current state
 * and enters a newly created one; Update, LateUpdate and FixedUpdate are passed on to it unless
 * Paused is set.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Reflection;

/// <summary>
/// Implements finite state machine
/// </summary>
public class FSM : MonoBehaviour
{
    /// <summary>
    /// Settings asset for this FSM instance.
    /// </summary>
    public SO_FSMSettings FsmSettings;
	
	public bool Debugging ;
	
	/// <summary>
	/// Currently running state.
	/// </summary>
	private FSMState currentState;
	
    public bool Paused {get; set;}
    string stateNamePrefix;
    List<System.Type> fsmStates = new List<System.Type>();

    /// <summary>
    /// Perform class initialisation.
    /// </summary>
    void Awake()
    {
        // Without settings nothing can be discovered, so the object destroys itself and skips
        // setup.
        if (FsmSettings == null)
        {
            Debug.LogError("FSM (" + name + "): FsmSettings is not set, unable to start!");
            Destroy(gameObject);
            return;
        }

        List<System.Type> allFsmStates = FSMUtils.GetAllFSMStateTypes();
        string baseStateTypeName = FsmSettings.FsmType.ToString() + "State";
        // Only FSMState subclasses are searched and the match is on FullName, so the base state
        // must derive from FSMState and any namespace must be part of FsmType.
        System.Type baseStateType = allFsmStates.Find(t => t.FullName == baseStateTypeName);
        if (baseStateType == null)
        {
            Debug.LogError("Base state type for " + FsmSettings.FsmType.ToString() + " FSM not found!");
            Destroy(gameObject);
            return;
        }

        stateNamePrefix = baseStateType.FullName;

        List<Type> assemblyTypes = new List<Type>();
        assemblyTypes.AddRange(Assembly.Load("Assembly-CSharp").GetTypes());
        assemblyTypes.AddRange(Assembly.Load("Assembly-CSharp-firstpass").GetTypes());

        foreach (System.Type t in assemblyTypes)
        {
            // Matching is by name prefix, not inheritance: with base "MenuState", "MenuStateIdle"
            // qualifies while "MenuState" itself and enums are skipped.
            if (t.FullName.StartsWith(stateNamePrefix) && t.FullName != stateNamePrefix && !t.IsEnum)
            {
                fsmStates.Add(t);
            }
        }

	    // DefaultStateName is compared with the full type name, so it must include the prefix, as
	    // in "MenuStateIdle".
	    System.Type defaultState = fsmStates.Find(t => t.FullName == FsmSettings.DefaultStateName);
	    if (defaultState != null)
	    {
	        ChangeState(defaultState);
	    }
	    else
	    {
            Debug.LogError("Could not find FSM state " + FsmSettings.DefaultStateName);
            Destroy(gameObject);	    
            return;
	    }
    }

    public void ChangeState(System.Type p_nextState)
    {
	    if (currentState != null) 
		{
		    currentState.Exit();
		    PrintDebug(currentState + ".Exit()");
		}

        // Each change builds a new instance through the parameterless constructor, so no state
        // object keeps data across visits; Fsm is set before Enter, so Enter can use it.
        currentState = (FSMState)Activator.CreateInstance(p_nextState);
        currentState.Fsm = this;

        currentState.Enter();
        PrintDebug(currentState + ".Enter()");
    }

    public void ChangeState(System.Enum p_nextState)
    {
        // The enum value is appended to the prefix: Idle with prefix "MenuState" looks up
        // "MenuStateIdle". An unknown name only logs and leaves the current state running.
        string stateName = stateNamePrefix + p_nextState.ToString();
        System.Type state = fsmStates.Find(t => t.FullName == stateName);

        if (state != null)
        {
            ChangeState(state);
        }
        else
        {
            Debug.LogError("FSM error: State " + p_nextState.GetType().ToString() + "." + p_nextState + " does not exist!");
        }
    }

    void Update()
    {
        if (currentState != null && !Paused)
        {
            currentState.Update();
            PrintDebug(currentState + ".Update()");
        }
    }

    void LateUpdate()
    {
        if (currentState != null && !Paused)
        {
            currentState.LateUpdate();
            PrintDebug(currentState + ".LateUpdate()");
        }
    }

    void FixedUpdate()
    {
        if (currentState != null && !Paused)
        {
            currentState.FixedUpdate();
            PrintDebug(currentState + ".FixedUpdate()");
        }
    }

    void PrintDebug(string message)
    {
        if (Debugging)
        {
            Debug.Log("FSM: " + message);
        }
    }
}
