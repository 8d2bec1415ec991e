/// <summary>
/// Why an e-mail address was collected.
/// </summary>
public enum EmailCollectionType
{
	Newsletter,
	TryOut
}
