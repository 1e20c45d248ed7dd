using UnityEngine;

// On a SpriteText: shows the text of its key in the current language (TextManager), again whenever the language changes.
// Without a key, the text the SpriteText was given is the key. Items whose text is set in code remove this component.
public class SpriteTextLocalization : MonoBehaviour {
	public string key;
	
	private SpriteText spriteText;
	private string shownLanguage;
	
	void Start () {
		spriteText = GetComponent<SpriteText>();
		if (string.IsNullOrEmpty(key) && spriteText != null) {
			key = spriteText.Text;
		}
		Localize();
	}
	
	void Update () {
		if (shownLanguage != TextManager.language) {
			Localize();
		}
	}
	
	private void Localize () {
		if (spriteText == null || string.IsNullOrEmpty(key) || !TextManager.isStarted) {
			return;
		}
		
		shownLanguage = TextManager.language;
		spriteText.Text = TextManager.GetText(key);
	}
}
