/// <summary>
/// Question types of the money game; all of them are drawn at random.
/// </summary>
public enum MoneyGameQuestionType
{
	CalculateTotal,
	CalculateTotalSimilarItems,
	HowManyItems,
	HowManyItemsHowMuchMoneyLeft,
	HowMuchMoneyLeft
}
