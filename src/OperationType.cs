/// <summary>
/// Kind of arithmetic in a question; the names are also the keys of the saved statistics.
/// </summary>
public enum OperationType
{
	Plus,
	Minus,
	Multiply,
	Divide,
	Fraction,
	Equation,
	Decimal,
	MultiOperator,
	UnitConversion,
	Other
}
