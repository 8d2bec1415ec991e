/// <summary>
/// Question tables; this edition's first table is 3 (table = 3 + map number).
/// </summary>
public enum QuestionTables
{
	BMR2_THIRDGRADE = 3
}
