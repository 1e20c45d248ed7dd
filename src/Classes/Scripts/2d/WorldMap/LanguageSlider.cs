/*
 * Switches the game language and slides the language panel. Each Language method stores the file
 * name in the profile, saves profiles only once they are initialised, loads that language's texts,
 * then reloads the current scene.
 */
using UnityEngine;

public class LanguageSlider : MonoBehaviour
{
	public GameObject sliderBg;
	private static readonly string englishFile = "English";
	private static readonly string frenchFile = "French";
	private static readonly string germanFile = "German";
	private static readonly string italianFile = "Italian";
	private static readonly string spanishFile = "Spanish";
	private static readonly string chineseFile = "Chinese";
	
	bool isVisibleNow = false;

	void Start ()
	{
	}
	
	void Update ()
	{
	}

	private void ChangeLanguage(string newLanguage)
	{
		ProfileCore.setLanguage(newLanguage);
		if (ProfileCore.hasBeenInited())
			SaveSystem.SaveProfiles();
		TextManager.LoadLanguage(newLanguage);

		Application.LoadLevel(Application.loadedLevel);
	}

	public void LanguageChina()
	{
		ChangeLanguage(chineseFile);
	}

	public void LanguageEnglish()
	{
		ChangeLanguage(englishFile);
	}
	
	public void LanguageFrench()
	{
		ChangeLanguage(frenchFile);
	}
	
	public void LanguageGerman()
	{
		ChangeLanguage(germanFile);
	}
	
	public void LanguageItaly()
	{
		ChangeLanguage(italianFile);
	}
	
	public void LanguageSpanish()
	{
		ChangeLanguage(spanishFile);
	}

	/// <summary>
	/// The panel starts hidden. When it is visible, it moves to local x -150 over 1 s and the
	/// background fades out in 0.1 s; otherwise it moves to x 5 and the background fades in over 4
	/// s. The flag flips at once, not when the tween ends.
	/// </summary>
	public void Slide()
	{
		if (isVisibleNow)
		{
			iTween.MoveTo(gameObject, iTween.Hash("x",-150,"time",1,"easetype",iTween.EaseType.easeInBack,"islocal",true));
			iTween.FadeTo(sliderBg, iTween.Hash("alpha", 0.0f,"time",0.1f,"easetype",iTween.EaseType.easeInBack));
		}
		else
		{
			iTween.MoveTo(gameObject, iTween.Hash("x",5,"time",1,"easetype",iTween.EaseType.easeInBack,"islocal",true));
			iTween.FadeTo(sliderBg, iTween.Hash("alpha", 1f,"time",4,"easetype",iTween.EaseType.easeInBack));
		}
		isVisibleNow = !isVisibleNow;
	}
}
