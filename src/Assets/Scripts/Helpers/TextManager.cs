/*
 * Loads a language text asset from Resources into a static key-to-text table and serves lookups
 * from it. LoadLanguage first creates the singleton GameObject if needed and then refills the
 * table. GetText only reads the table, so it returns empty strings until a load has succeeded.
 */
using UnityEngine;
using System.Collections;
using System.IO;

public class TextManager : MonoBehaviour
{
	public static bool isStarted = false;
	private static TextManager instance;
	private static Hashtable textTable;
	public static string language = "";
	
	private TextManager() {}
	
	/// <summary>
	/// Created lazily: the first access builds a new GameObject and adds this component to it.
	/// </summary>
	private static TextManager Instance
	{
		get
		{
			if (instance == null)
			{
				GameObject textManagerDefaultObject = new GameObject("Default TextManager");
				instance = (TextManager)textManagerDefaultObject.AddComponent(typeof(TextManager));
			}
			return instance;
		}
	}
	
	public static TextManager GetInstance()
	{
		return Instance;
	}
	
	public static bool LoadLanguage(string filename)
	{
		GetInstance();
		// The name is stored before the asset check, so after a failed load it holds the missing
		// file's name while the table keeps its earlier contents.
		language = filename;
		string resourcePath = "Languages/" + filename;
		TextAsset data = (TextAsset)Resources.Load(resourcePath, typeof(TextAsset));
		
		if (data == null)
		{
			Debug.Log(resourcePath + " file not found.");
			return false;
		}
		
		if (textTable == null) {
			textTable = new Hashtable();
		}
		textTable.Clear();
		
		StringReader myStringReader = new StringReader(data.text);
		// Lines are read in pairs, key then value, and a trailing key with no value line ends the
		// loop and is dropped. A repeated key does not grow the count, so it logs an error and the
		// later value wins: Title, Hi, Title, Hello leaves Title as Hello.
		while (true)
		{
			string key = myStringReader.ReadLine();
			string value = myStringReader.ReadLine();
			
			if (key != null && value != null)
			{
				int oldTableCount = textTable.Count;
				textTable[key] = value;
				if (oldTableCount == textTable.Count) {
					Debug.LogError("TextManager, key: " + key + " was entered twice!!!");
				}
			}
			else
			{
				break;
			}
		}
		myStringReader.Close();
		
		isStarted = true;
		return true;
	}
	
	public static string GetText(string key)
	{
		// A null table means no load has succeeded yet; that case returns an empty string without
		// logging.
		if (textTable != null && textTable.ContainsKey(key))
		{
			return (string)textTable[key];
		}
		else if (textTable != null && !textTable.ContainsKey(key))
		{
			Debug.LogError("TextManager, key: " + key + " doesn't exist!!!");
		}
		
		return "";
	}
}
