// Stand-in for NGUI's inventory example InvDatabase: item templates; an item ID is (databaseID << 16) | id16.
using System.Collections.Generic;
using UnityEngine;

public class InvDatabase : MonoBehaviour
{
    static readonly List<InvDatabase> all = new List<InvDatabase>();

    public int databaseID;
    public List<InvBaseItem> items = new List<InvBaseItem>();

    public static InvDatabase[] list
    {
        get
        {
            all.RemoveAll(d => d == null);
            if (all.Count == 0) foreach (InvDatabase d in FindObjectsOfType<InvDatabase>()) all.Add(d);
            return all.ToArray();
        }
    }

    void OnEnable() { if (!all.Contains(this)) all.Add(this); }
    void OnDisable() => all.Remove(this);

    public static InvBaseItem FindByID(int id32)
    {
        int dbID = id32 >> 16, id16 = id32 & 0xFFFF;
        foreach (InvDatabase db in list)
            if (db.databaseID == dbID) return db.items.Find(i => i.id16 == id16);
        return null;
    }
}
