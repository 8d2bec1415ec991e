/// <summary>
/// Stores int values under string IDs, read back through an out argument.
/// </summary>
public interface IRuntimeDataStorage
{
	void Save(string p_id, int p_value);
	void Retrieve(string p_id, out int p_value);
	void Remove(string p_id);
	bool HasSavedValue(string p_id);
}
