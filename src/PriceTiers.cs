/// <summary>
/// Store price tier of a business item; reported as its int value. No tier is named in the code.
/// </summary>
public enum PriceTiers
{
}
