/*
 * Attaches one skill definition asset reference to a GameObject.
 */
using UnityEngine;

public class SkillData : MonoBehaviour {

    public SO_SkillDefinition skillSO;

}
