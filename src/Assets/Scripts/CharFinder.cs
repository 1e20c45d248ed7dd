/*
 * Reads up to 100000 UTF-16 code units from file and writes each distinct character once, in
 * first-seen order, to chineseChars.txt in the working directory. It logs each character and then
 * the total count.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;

public class CharFinder : MonoBehaviour {

	public TextAsset file;
	public TextAsset fileOut;

	static Dictionary<int, int> chars;

	// Use this for initialization
	void Start () {
		// Without an assigned file, nothing is read and no output file is created.
		if(file == null)
		{
			return;
		}
		chars = new Dictionary<int, int>();
		StringReader text = new StringReader(file.text);
		Stream fileOut = new FileStream("chineseChars.txt", FileMode.Create);
		StreamWriter writer = new StreamWriter(fileOut);
		for(int n = 0; n < 100000; ++n)
		{
			int charCode = text.Read();
			if(charCode == -1)
			{
				break;
			}
			if(chars.ContainsKey(charCode) == false)
			{
				chars.Add(charCode, 1);
				char character = (char)charCode;
				writer.Write(character);
				Debug.Log( character);
			}
		}
		writer.Close();
		Debug.Log("------------");
		Debug.Log(chars.Count);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
