// Stand-in for the Facebook and Twitter services behind SocialNetworking: sign-in and posting are outside services that
// are not part of this build: this stand-in is never signed in and posts nothing; each call says so in the log.
using UnityEngine;

public static class SocialNetworking {

	private const string notSignedIn = "not signed in";

	public static string GetTwitterState() {
		return notSignedIn;
	}

	public static string GetFacebookState() {
		return notSignedIn;
	}

	public static void LoginTwitter() {
		Debug.Log("SocialNetworking: Twitter is not available, not signed in.");
	}

	public static void LogoutTwitter() {
		Debug.Log("SocialNetworking: Twitter is not available, not signed in.");
	}

	public static void PostMessageTwitter(string message) {
		Debug.Log("SocialNetworking: Twitter is not available, not posted: " + message);
	}

	public static void LoginFacebook() {
		Debug.Log("SocialNetworking: Facebook is not available, not signed in.");
	}

	public static void LogoutFacebook() {
		Debug.Log("SocialNetworking: Facebook is not available, not signed in.");
	}

	public static void PostMessageFacebook(string message) {
		Debug.Log("SocialNetworking: Facebook is not available, not posted: " + message);
	}

	public static void PostImageFacebook(string imagePath, string caption) {
		Debug.Log("SocialNetworking: Facebook is not available, image not posted: " + imagePath);
	}

	public static void PostMessageWithLinkAndLinkToImageFacebook(string message, string link, string linkName, string imageLink, string caption) {
		Debug.Log("SocialNetworking: Facebook is not available, not posted: " + message + " " + link);
	}

	public static void TakeScreenShot() {
		Debug.Log("SocialNetworking: no screenshot taken.");
	}
}
