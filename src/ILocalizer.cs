/// <summary>
/// Looks up localized text by ID and reports the current language.
/// </summary>
public interface ILocalizer
{
	string Localize(string p_Id);
	string GetCurrentLanguage();
	bool HasLocalization(string p_Id);
}
