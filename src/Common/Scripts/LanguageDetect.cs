/*
 * Maps a chosen or system SystemLanguage to a language file name and remembers it as the current
 * selection. English, French, German, Italian, Spanish and Chinese map to their own names, and
 * every other language falls back to English.
 */
using UnityEngine;

public static class LanguageDetect {

	private static readonly string englishFile = "English";
	private static readonly string frenchFile = "French";
	private static readonly string germanFile = "German";
	private static readonly string italianFile = "Italian";
	private static readonly string spanishFile = "Spanish"; 
	private static readonly string chineseFile = "Chinese";

	/// <summary>
	/// This is null until changeLanguage or getLanguageFileFromAutoDetect has run, and
	/// getCurrentLanguageFile returns it as is.
	/// </summary>
	private static string selectedLanguage;

	private static string systemLanguageToFileString(SystemLanguage newLanguage)
	{
		// This is the default when no case matches, so SystemLanguage.Japanese yields the English
		// file.
		string lang = englishFile;
		switch(newLanguage)
		{
		case SystemLanguage.English:
			lang = englishFile;     
			break;                  
		case SystemLanguage.French: 
			lang = frenchFile;      
			break;                  
		case SystemLanguage.German: 
			lang = germanFile;      
			break;                  
		case SystemLanguage.Italian:
			lang = italianFile;     
			break;                  
		case SystemLanguage.Spanish:   
			lang = spanishFile; 
			break;
		case SystemLanguage.Chinese:
			lang = chineseFile;
			break;
		}
		return lang;
	}
	
	public static string getCurrentLanguageFile() {
		return selectedLanguage;
	} 
	
	public static string changeLanguage(SystemLanguage newLanguage) {
		selectedLanguage = systemLanguageToFileString(newLanguage);
		return selectedLanguage;
	}
	
	public static string getLanguageFileFromAutoDetect() {
		selectedLanguage = systemLanguageToFileString(Application.systemLanguage);
		return selectedLanguage;
	}
}
