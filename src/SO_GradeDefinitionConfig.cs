using UnityEngine;

/// <summary>
/// Configuration file for the grade definitions
/// </summary>
public class SO_GradeDefinitionConfig : ScriptableObject {
	/// <summary>
	/// LocID of the grade letter for class Excellent
	/// </summary>
	public string gradeLetterExcellentLocID;
	
	/// <summary>
	/// LocID of the grade letter for class Good
	/// </summary>
	public string gradeLetterGoodLocID;
	
	/// <summary>
	/// LocID of the grade letter for class Satisfactory
	/// </summary>
	public string gradeLetterSatisfactoryLocID;
	
	/// <summary>
	/// LocID of the grade letter for class Poor
	/// </summary>
	public string gradeLetterPoorLocID;
	
	/// <summary>
	/// LocID of the grade letter for class Very Poor
	/// </summary>
	public string gradeLetterVeryPoorLocID;
	
	
	/// <summary>
	/// LocID of the grade text for class Excellent
	/// </summary>
	public string gradeTextExcellentLocID;
	
	/// <summary>
	/// LocID of the grade text for class Good
	/// </summary>
	public string gradeTextGoodLocID;
	
	/// <summary>
	/// LocID of the grade text for class Satisfactory
	/// </summary>
	public string gradeTextSatisfactoryLocID;
	
	/// <summary>
	/// LocID of the grade text for class Poor
	/// </summary>
	public string gradeTextPoorLocID;
	
	/// <summary>
	/// LocID of the grade text for class Very Poor
	/// </summary>
	public string gradeTextVeryPoorLocID;
	
	/// <summary>
	/// Color of the grade (letter/text) for class Excellent
	/// </summary>
	public GradeColor excellentColor;
	
	/// <summary>
	/// Color of the grade letter/text for class Good
	/// </summary>
	public GradeColor goodColor;
	
	/// <summary>
	/// Color of the grade letter/text for class Satisfactory
	/// </summary>
	public GradeColor satisfactoryColor;
	
	/// <summary>
	/// Color of the grade letter/text for class Poor
	/// </summary>
	public GradeColor poorColor;
	
	/// <summary>
	/// Color of the grade letter/text for class Very Poor
	/// </summary>
	public GradeColor veryPoorColor;
	
	/// <summary>
	/// Minimum skill value (percent) for class Excellent
	/// </summary>
	public int excellentMinSkillValue;
	
	/// <summary>
	/// Minimum skill value (percent) for class Good
	/// </summary>
	public int goodMinSkillValue;
	
	/// <summary>
	/// Minimum skill value (percent) for class Satisfactory
	/// </summary>
	public int satisfactoryMinSkillValue;
	
	/// <summary>
	/// Minimum skill value (percent) for class Poor
	/// </summary>
	public int poorMinSkillValue;
	
	/// <summary>
	/// Minimum skill value (percent) for class Very Poor
	/// </summary>
	public int veryPoorMinSkillValue;
	
	
	/// <summary>
	/// Maximum skill value (percent) for class Excellent
	/// </summary>
	public int excellentMaxSkillValue;
	
	/// <summary>
	/// Maximum skill value (percent) for class Good
	/// </summary>
	public int goodMaxSkillValue;
	
	/// <summary>
	/// Maximum skill value (percent) for class Satisfactory
	/// </summary>
	public int satisfactoryMaxSkillValue;
	
	/// <summary>
	/// Maximum skill value (percent) for class Poor
	/// </summary>
	public int poorMaxSkillValue;
	
	/// <summary>
	/// Maximum skill value (percent) for class Very Poor
	/// </summary>
	public int veryPoorMaxSkillValue;

	/// <summary>
	/// Minimum skill value for the player to have mastered a skill.
	/// </summary>
	public int masteredSkillTresholdPercentage;
}
