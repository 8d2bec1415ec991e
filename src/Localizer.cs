using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using UnityEngine;
using System.Xml;

/**
 * Localizer handles your localization automatically.
 * 
 * To have easier access to the current selected language use the static instance (e.g. Localizer.Instance)
 * 
 * Localizer will automatically choose the first language from Platform.Language that it find from the db structure
 * wich in this case is StringDBEnglish.
 * 
 * To use localizer in the code:
 * 
 * 		private string l = Localizer.Instance.Localize("ouch");
 * 
 * The call will try to look up the string from the static string db Localize.Instance -> Override the Instance.Initialise()
 * for poviding your own string DB or extend it from static string db. Do the most customer localization before using the Localized Instance.
 * 
 * Although you should avoid using the strings directly as much as possible. Look for examples for localizing strings in Text editor. 
 * 
 */
public class Localizer : MonoBehaviour,ILocalizer {
	/// <summary>
	/// Loads XML string tables into one lookup. English files load first, and files for the device
	/// language then override those keys.
	/// </summary>
	internal static Localizer	Instance;

	/// <summary>
	/// Localization files to handle.
	/// As a default aproach place all your localizations for each language in "master" files for each language (i.e. C:/Localization/StringDBEnglish)
	/// 
	/// You can also place additional files to include in the localization. Just prepend Assets/Resources/ with the defined prefix and
	/// add the additional prefix to otherLocalizationFilePrefixes below.
	/// (i.e. "CustomLocalizationFiles/Differences/StringDBEnglish" -> "Assets/Resources/CustomLocalizationFiles/Differences/StringDBEnglish")
	/// </summary>
	[SerializeField] protected TextAsset [] localizationFiles;

	/// <summary>
	/// You can define additional external files to include in localization.
	/// Additional files will be added to those string that are not found in localized files.
	/// Extra care must be taken to avoid including faulty localization defaults.
	/// </summary>
	[SerializeField] protected string [] otherLocalizationFilePrefixes;  // set the directory inside Resource to autoload all localized files: set to Empty for not using other localization files.
	/// <summary>
	/// Current language uses static instance (Localizer.Instance.languageID;)
	/// </summary>
	public string languageID{get;set;}

	// this is to force to load these languages from the localisation file
	public static string[] supportedLanguages = "English,Chinese,Portuguese,French,Spanish,German,Finnish,Italian".Split(',');

	// Dynamic lookup database for strings
	protected Dictionary<string,string> localizationStrings = new Dictionary<string,string>();
	
	/// <summary>
	/// Converts the Asset object to TextAsset to be consumed in ConvertAll<TextAsset> method.
	/// </summary>
	/// <returns>
	/// The text asset converted from the Asset object.
	/// </returns>
	/// <param name='item'>
	/// Item.
	/// </param>
	static Converter<UnityEngine.Object, TextAsset> ConvertObjectToTextAsset = delegate(UnityEngine.Object item) {
		return (TextAsset)item;
	};

	#region Current Language
	/**
	 * Gets Current Language.
	 */
	public string GetCurrentLanguage()
	{
		return languageID;
	}
	
	#endregion

	/// <summary>
	/// Initialise Localizer
	/// </summary>
	public void Initialise ()
	{
		// Set systemLanguage as default language ID
		languageID = Application.systemLanguage.ToString().ToLower();
		
		// Initialise des from default files
		if(localizationFiles == null)
		{
			return;
		}else{
			InitialiseTranslations(true);
		}
	}
	
	public void InitialiseTranslations(bool debugOverwrites = false)
	{
		Debug.Log("Localizer: " + languageID);
		
		// A reload starts from empty, so strings from a previous language do not survive.
		localizationStrings.Clear();
		
		// Load all translations always from English
		foreach(TextAsset asset in localizationFiles) {
			// When files share an ID, the later file overwrites the earlier one.
			LoadStringDatabase(asset, true, debugOverwrites);
		}
		
		// Not English? -> load other language strings from selected directories
		if(languageID != "english")
		{
			// Load all strings from given locale
			Dictionary<string, bool> _englishStringLocaleStatus = new Dictionary<string, bool>();
			List<string> _unknownStrings = new List<string>();
			// Holds every English key. A key is removed when a translation for it loads, so
			// whatever remains was not translated.
			foreach(string key in localizationStrings.Keys){
				_englishStringLocaleStatus.Add(key, false);
			}
			
			// Check if external files are included (anything in internal designer culture extend th default localization)
			bool _isLocalized = false;
			foreach(string _directory in otherLocalizationFilePrefixes)
			{
				
				// Include localization from all subdirectories of "Other localizations/Resources/CustomLocalizationFiles"
				var loadedResources = Resources.LoadAll(_directory + languageID, typeof(TextAsset));
				// now cast to TextAsset[]
				List<TextAsset> _additionalLocalizationFiles = loadedResources.ToList().ConvertAll<TextAsset>(ConvertObjectToTextAsset);

				// Load additional localization files only for those string that are not found in primary localization file
				foreach(TextAsset _asset in _additionalLocalizationFiles) {
					Debug.Log("Found file: " + _asset.name);
					// Set only when at least one file exists for the current language. Without
					// one, only the "unknown language" warning is logged.
					_isLocalized = true; // this happens only when we find additional files for current locale language
					LoadStringDatabase(_asset, false, false, _englishStringLocaleStatus, _unknownStrings);
				}
			}
			
			// Extras 
			if(_isLocalized && _unknownStrings.Count > 0){
				Debug.LogWarning("Localizer: added unknown strings: " + string.Join(", ", _unknownStrings.ToArray()));
			}
			if(_isLocalized && _englishStringLocaleStatus.Count > 0) {
				string _unlocalized = string.Empty;
				foreach(string _str in _englishStringLocaleStatus.Keys)
				{
					_unlocalized += _str + ", ";
				}
				Debug.LogWarning("Localizer: Failed to localize all string for language: " + languageID + ", unlocalized strings: " + _unlocalized);
			}
			
			if(!_isLocalized){
				Debug.LogWarning("Localizer: unknown language: " + languageID);
			}
		}
	}
	
	/**
	 * Localize gets SINGULAR string from static string database.
	 * You can overload this function or add additional language string databases.
	 * 
	 * @param p_Id id of the string.
	 * @return localized string if found or p_Id plain text if not.
	 */
	public string Localize(string p_Id)
	{
		// A missing ID returns the ID itself, so an untranslated key shows as its raw name.
		if(localizationStrings.ContainsKey(p_Id))
			return localizationStrings[p_Id];
		else
			return p_Id;
	}
	
	/**
	 * SomeLocalizationExist 
	 * Tells if Some key word are localized
	 * 
	 * @param p_Id id of the localization key word
	 * @return true is found; false if not
	 */
	public bool HasLocalization(string p_Id)
	{
		return localizationStrings.ContainsKey(p_Id);
	}
	
	/**
	 * Loads string database from TextAsset.
	 * 
	 * @param asset	where to load the db from.
	 * @param loadingEnglish	is English the language being loaded. Used to set logical tag for debugging printout.
	 * note! This modifies both localizationStrings and localizedToOtherLanguage in place.
	 */
	private void LoadStringDatabase(TextAsset asset, bool loadingEnglish, bool debugOverwrites, Dictionary<string,bool> localizedToOtherLanguage = null, List<string> unknownStrings = null)
	{
		// Used to read XML db file
		XmlReader xmlReader = null;
					
		if(asset == null)
			return;
		
		// Every translation file uses the enUS attribute name for its text, so the language comes
		// from which file is loaded, not from the attribute.
		var memoryStream = new System.IO.MemoryStream(asset.bytes);
		
		// XML reades stream automatically
		xmlReader = XmlReader.Create(memoryStream);
		
		// read XML document
		while(xmlReader.Read()){
			xmlReader.MoveToContent();

			if(xmlReader.LocalName == "s" && xmlReader.NodeType == XmlNodeType.Element) {
				string _id = xmlReader.GetAttribute("id");
				string _str = xmlReader.GetAttribute(Language.enUS.ToString());
				// An element missing either attribute is logged and skipped, and the rest of the
				// file is still read.
				if(_id == null || _str == null){
					Debug.LogError("Syntax error in xml! "+asset.name);
					continue;
				}
				if(localizationStrings.ContainsKey(_id)){
					localizationStrings[_id] = _str;
					if(loadingEnglish && debugOverwrites){
						Debug.Log("Localizer: overwriting string "+_id+" with: "+_str);
					}
				}else{
					localizationStrings.Add(_id,_str);
					// IDs that no English file defines are recorded as unknown strings for the
					// warning.
					if(!loadingEnglish){ unknownStrings.Add(_id+"="+_str); }
				}
				if(localizedToOtherLanguage != null && localizedToOtherLanguage.ContainsKey(_id)){
					localizedToOtherLanguage.Remove(_id);
				}
			}else if(xmlReader.LocalName == "S" && xmlReader.NodeType == XmlNodeType.Element){
				Debug.LogError("Syntax error in xml!");
			}
		}
	}
	
	public string GetDot()
	{
		// Chinese uses full-width punctuation. The comparison relies on the lowercased language
		// ID.
		return (Framework.Localizer.GetCurrentLanguage()==SystemLanguage.Chinese.ToString().ToLower()) ? "。" : ".";
	}

	public string GetComma()
	{
		return (Framework.Localizer.GetCurrentLanguage()==SystemLanguage.Chinese.ToString().ToLower()) ? "，" : ", ";
	}
}
