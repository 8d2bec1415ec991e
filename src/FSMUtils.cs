/*
 * Collects state types by reflection from the two game assemblies, either by full-name prefix for
 * one FSM type or as every FSMState subclass.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

public static class FSMUtils
{
    public static List<System.Type> GetFSMStateTypes(System.Enum p_fsmType)
    {
        List<Type> types = new List<Type>();
        types.AddRange(Assembly.Load("Assembly-CSharp").GetTypes());
        types.AddRange(Assembly.Load("Assembly-CSharp-firstpass").GetTypes());

        // get subtypes of states
        string name = p_fsmType.ToString()+"State";

        // Walks backwards so that RemoveAt does not shift entries not yet visited. Kept types only
        // need to start with the enum name plus "State"; they do not have to inherit FSMState.
        for (int i = types.Count - 1; i >= 0; i--)
        {
            if (!types[i].FullName.StartsWith(name) || types[i].FullName == name)
            {
                types.RemoveAt(i);
            }
        }
        return types;
    }

	public static List<System.Type> GetAllFSMStateTypes()
	{
        List<Type> types = new List<Type>();
        types.AddRange(Assembly.Load("Assembly-CSharp").GetTypes());
        types.AddRange(Assembly.Load("Assembly-CSharp-firstpass").GetTypes());

        // get subtypes of states
        for (int i = types.Count - 1; i >= 0; i--)
        {
            // IsSubclassOf is false for FSMState itself, so the abstract base is dropped.
            if (!types[i].IsSubclassOf(typeof(FSMState)))
            {
                types.RemoveAt(i);
            }
        }
        return types;
	}
}
