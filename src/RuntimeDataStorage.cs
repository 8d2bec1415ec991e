/*
 * Keeps integer values in memory only, keyed by string id; nothing here reads or writes disk.
 */
using System;
using System.Collections;
using UnityEngine;

public class RuntimeDataStorage : MonoBehaviour, IRuntimeDataStorage
{
    internal static RuntimeDataStorage Instance;

    Hashtable m_Integers = new Hashtable();

    public void Initialise()
    {
    }

    public void Save(string p_id, int p_value)
    {
        // Removing first lets Add overwrite an existing id, since Hashtable.Add throws on a
        // duplicate key.
        if (m_Integers.Contains(p_id))
        {
            m_Integers.Remove(p_id);
        }
        m_Integers.Add(p_id, p_value);
    }

    public void Retrieve(string p_id, out int p_value)
    {
        if (m_Integers.Contains(p_id))
        {
            p_value = (int)m_Integers[p_id];
        }
        else
        {
            // A missing id reads as 0; HasSavedValue tells it apart from a stored 0.
            p_value = 0;
        }
    }

    public void Remove(string p_id)
    {
        if (m_Integers.Contains(p_id))
        {
            m_Integers.Remove(p_id);
        }
    }

    public bool HasSavedValue(string p_id)
    {
        return m_Integers.ContainsKey(p_id);
    }
}
