using UnityEngine;

public class MenuSocial : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	private bool swapServices;
	private string tText = "empty";
	private string fText = "empty";
	private string sshot = "not taken";
	
	// Update is called once per frame
	// Inefficient per frame check of social services state.
	void Update () {
		if (swapServices)
		{
			tText = SocialNetworking.GetTwitterState();
		}
		else
		{
			fText = SocialNetworking.GetFacebookState();
		}
		swapServices = !swapServices;
	}
	
	void OnGUI()
	{
		GUI.TextArea(new Rect(Screen.width * 0.25f, 0.3f * Screen.height, 0.5f * Screen.width, 0.2f* Screen.height),
				"Twitter state: "
				+ tText
				+ " Facebook state: "
				+ fText
		);
		if(GUI.Button(new Rect(Screen.width - 0.2f * Screen.width, Screen.height - (0.2f * Screen.height), 
			0.1f * Screen.width, 0.1f* Screen.height ), "Back"))
		{
			MenuProperties.popMenu();
		}
		
		// Twiitter test controls. Note the strings, they are just used to pass data to events.
		if(GUI.Button(new Rect(0.2f * Screen.width, 0.1f * Screen.height, 
			0.1f * Screen.width, 0.1f* Screen.height ), "Login T"))
		{
			SocialNetworking.LoginTwitter();
		}
		if(GUI.Button(new Rect(0.45f * Screen.width, 0.1f * Screen.height, 
			0.1f * Screen.width, 0.1f* Screen.height ), "Tweet"))
		{
			SocialNetworking.PostMessageTwitter("testiviesti");
		}
		if(GUI.Button(new Rect(0.6f * Screen.width, 0.1f * Screen.height, 
			0.1f * Screen.width, 0.1f* Screen.height ), "Logout"))
		{
			SocialNetworking.LogoutTwitter();
		}

		// Facescook test controls. Note the strings, they are just used to pass data to events.
		if(GUI.Button(new Rect(0.2f * Screen.width, 0.8f * Screen.height, 
			0.1f * Screen.width, 0.1f* Screen.height ), "LoginF"))
		{
			SocialNetworking.LoginFacebook();
		}
		if(GUI.Button(new Rect(0.45f * Screen.width, 0.8f * Screen.height, 
			0.1f * Screen.width, 0.1f* Screen.height ), "Fabo it"))
		{
			SocialNetworking.PostMessageFacebook("testiviesti");
		}
		
		if(GUI.Button(new Rect(0.2f * Screen.width, 0.6f * Screen.height, 
			0.15f * Screen.width, 0.1f* Screen.height ), "Take shot"))
		{
			#if (UNITY_IPHONE || UNITY_ANDROID)
			SocialNetworking.TakeScreenShot();
			#else			
			Application.CaptureScreenshot(Application.persistentDataPath + "/faboshot.png");
			#endif
		}
		if(GUI.Button(new Rect(0.45f * Screen.width, 0.6f * Screen.height, 
			0.15f * Screen.width, 0.1f* Screen.height ), "Fabo fancy"))
		{
			#if (UNITY_IPHONE || UNITY_ANDROID)
			// We need screen shot to be finished befre this can be used in mobile.
			#else
			SocialNetworking.PostMessageWithLinkAndLinkToImageFacebook("testiviesti", "http://www.jalvovik.example/", "Jalvovik",
				"http://www.jalvovik.example/images/soldiers_shot_1_s.jpg", "screenshot"  );
			#endif
		}
		
		if (GUI.Button(new Rect(0.65f * Screen.width, 0.6f * Screen.height,
			0.1f * Screen.width, 0.1f * Screen.height), "Fabo shot")) {
			#if (UNITY_IPHONE || UNITY_ANDROID)
			// We need screen shot to be finished befre this can be used in mobile.
			#else
			SocialNetworking.PostImageFacebook( Application.persistentDataPath + "/faboshot.png", "shot1");
			#endif
		}
		
		if(GUI.Button(new Rect(0.6f * Screen.width, 0.8f * Screen.height, 
			0.1f * Screen.width, 0.1f* Screen.height ), "Logout"))
		{
			SocialNetworking.LogoutFacebook();
		}
		
	}
}
