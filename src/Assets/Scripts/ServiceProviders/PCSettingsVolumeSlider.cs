using UnityEngine;

public class PCSettingsVolumeSlider : MonoBehaviour {
	
	
	private UISlider slider;
	
	
	// Use this for initialization
	void Start () {
		slider = GetComponent<UISlider>();
		
		// Linking this with function inside script
		slider.AddValueChangedDelegate(MySlideDelegate);
		  
		// Starts from the stored masterVolume; the delegate then copies each change to
		// AudioListener.volume.
		slider.Value = GameSettings.masterVolume;
		
	}
	
	// Update is called once per frame
	void Update () {
	}

	// The function that is linked with IUIObject
	private void MySlideDelegate(IUIObject obj)
	{
		AudioListener.volume = slider.Value;
	}
	
	//Has to be Destroy insted of Disable muose behaviour or we leak memory.
	void OnDestroy()
	{
		
		// The live volume is kept for the next Start, and written to disk only when destroyed
		// while MenuMain is loaded.
		GameSettings.masterVolume = AudioListener.volume;
		
		
		
		//Disable MySlideDelegate
		slider.RemoveValueChangedDelegate(MySlideDelegate);
		
		if(Application.loadedLevelName == "MenuMain")
		{
			SaveSystem.Save();
		}
	}
	
	
}
