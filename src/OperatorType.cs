/// <summary>
/// The operations of this edition; map numbers 0..4 are cast to it, so the order is fixed.
/// </summary>
public enum OperatorType
{
	PlusAndMinus,
	Multiplication,
	Division,
	Fraction,
	Equation,
	ClockGame,
	MoneyGame
}
