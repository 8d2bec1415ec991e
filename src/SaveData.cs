/*
 * Base for persisted data: subclasses load, save and upgrade their fields, and the default key
 * prefix is the runtime type's full name.
 */
using UnityEngine;

public abstract class SaveData
{
    public bool HasBeenUpgraded = false;

    public abstract void Load(string p_Prefix);
    public abstract void Save(string p_keyPrefix);
    public abstract void Upgrade(int p_fromVersion, string p_keyPrefix);
    public virtual string GetSaveDataKeyPrefix()
    {
        return this.GetType().ToString();
    }
}
