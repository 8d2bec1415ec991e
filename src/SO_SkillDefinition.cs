using UnityEngine;


/// <summary>
/// Configuration file for the Skills.
/// </summary>
public class SO_SkillDefinition : ScriptableObject
{
	/// <summary>
	/// Skill names are localisation IDs, not display text.
	/// </summary>
	public string	SkillNameID; // LOC ID for the skill; see localization of prefab "_GAME/Prefabs/GAME_ParentManagement/GAME_ParentSkillProgress/SkillBlock"
	public OperatorType	OperatorGroup; // List of things which should be reported on in the specific skill
	
	/// <summary>
	/// Levels counted toward this skill.
	/// </summary>
	public System.Collections.Generic.List<int> Levels;
	
	/// <summary>
	/// Sorting is by this string, so "10" sorts before "9".
	/// </summary>
	public string sortID;
}	
