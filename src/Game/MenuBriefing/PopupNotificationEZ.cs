using UnityEngine;
using System.Collections.Generic;

// The modal EZ GUI popup of the menus: a text, an image chosen by the popup's type and a button that
// closes it. The hardware cursor question (imageType.Cursor) is the "cursorprompt" that MainMenu looks
// for, answered with its yes and no buttons. A popup opened while another one shows waits for it to close.
public class PopupNotificationEZ : MonoBehaviour {

	public enum imageType {
		NewGamePlus,
		Cursor,
		Difficulty,
		CommandPoints,
		Airborne,
		DeltaForce,
		Granadier,
		Medic,
		MachineGunner
	}

	private const string imageFolder = "Popups/";

	public SpriteText popupText;
	public imageType popupImage;

	private static PopupNotificationEZ current;
	private static Queue<KeyValuePair<string, imageType>> waitingPopups = new Queue<KeyValuePair<string, imageType>>();

	public static void ShowPopup(string text, imageType image) {
		if (current != null) {
			waitingPopups.Enqueue(new KeyValuePair<string, imageType>(text, image));
			return;
		}
		// popups still waiting when their scene was left are not shown
		waitingPopups.Clear();
		current = CreatePopup(text, image);
	}

	private static PopupNotificationEZ CreatePopup(string text, imageType image) {
		GameObject popupGO = new GameObject(image == imageType.Cursor ? "cursorprompt" : "popupnotification");
		popupGO.transform.position = new Vector3(0, 0, -20);
		PopupNotificationEZ popup = popupGO.AddComponent<PopupNotificationEZ>();
		popup.popupImage = image;

		GameObject textGO = new GameObject("PopupText");
		textGO.transform.parent = popupGO.transform;
		popup.popupText = textGO.AddComponent<SpriteText>();
		popup.popupText.Text = text;

		GameObject imageGO = new GameObject("PopupImage");
		imageGO.transform.parent = popupGO.transform;
		imageGO.AddComponent<MeshRenderer>().material.mainTexture = (Texture2D)Resources.Load(imageFolder + image, typeof(Texture2D));

		if (image == imageType.Cursor) {
			AddButton(popup, "PopupYes", TextManager.GetText("MENU_YES"), "UseHardwareCursor");
			AddButton(popup, "PopupNo", TextManager.GetText("MENU_NO"), "UseSoftwareCursor");
		}
		else {
			AddButton(popup, "PopupOk", TextManager.GetText("MENU_CLOSE"), "Close");
		}
		return popup;
	}

	// A button under the popup that calls the popup's method when clicked (also used by PopupNotificationStoreManager).
	public static void AddButton(MonoBehaviour popup, string buttonName, string label, string method) {
		GameObject buttonGO = new GameObject(buttonName);
		buttonGO.transform.parent = popup.transform;
		UIButton button = buttonGO.AddComponent<UIButton>();
		button.Text = label;
		button.scriptWithMethodToInvoke = popup;
		button.methodToInvoke = method;
	}

	public void Close() {
		gameObject.SetActiveRecursively(false);
		Destroy(gameObject);
		current = null;
		if (waitingPopups.Count > 0) {
			KeyValuePair<string, imageType> next = waitingPopups.Dequeue();
			current = CreatePopup(next.Key, next.Value);
		}
	}

	public void UseHardwareCursor() {
		AnswerCursorQuestion(true);
	}

	public void UseSoftwareCursor() {
		AnswerCursorQuestion(false);
	}

	private void AnswerCursorQuestion(bool useHardwareCursor) {
		GameSettings.isCursorQuestionAsked = true;
		GameSettings.useHardwareCursor = useHardwareCursor;
		SaveSystem.SaveSettings();
		Close();
	}
}
