using UnityEngine;

// The store's EZ GUI popup. PopupType.Url shows the web page given with ChangeUrl (the main menu's social
// links) and asks whether to open it. Opening a page in a browser is the host's part: the page is logged.
public class PopupNotificationStoreManager : MonoBehaviour {

	public enum PopupType {
		Url
	}

	public static PopupType currentPopup = PopupType.Url;

	private static string url = string.Empty;

	public SpriteText popupText;

	public static void ChangeUrl(string newUrl) {
		url = newUrl;
	}

	public static void Launch(PopupType popupType) {
		currentPopup = popupType;

		GameObject old = GameObject.Find("storepopup");
		if (old != null) {
			old.GetComponent<PopupNotificationStoreManager>().Close();
		}

		GameObject popupGO = new GameObject("storepopup");
		popupGO.transform.position = new Vector3(0, 0, -20);
		PopupNotificationStoreManager popup = popupGO.AddComponent<PopupNotificationStoreManager>();

		GameObject textGO = new GameObject("PopupText");
		textGO.transform.parent = popupGO.transform;
		popup.popupText = textGO.AddComponent<SpriteText>();
		popup.popupText.Text = url;

		PopupNotificationEZ.AddButton(popup, "PopupOpen", TextManager.GetText("MENU_YES"), "OpenUrl");
		PopupNotificationEZ.AddButton(popup, "PopupCancel", TextManager.GetText("MENU_NO"), "Close");
	}

	public void OpenUrl() {
		Debug.Log("Open URL: " + url);
		Close();
	}

	public void Close() {
		gameObject.SetActiveRecursively(false);
		Destroy(gameObject);
	}
}
