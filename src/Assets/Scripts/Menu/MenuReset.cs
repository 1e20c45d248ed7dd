/*
 * Draws a reset screen with immediate-mode GUI. It can wipe the save, or wipe it and preload
 * progress through level 10 or 20, and it returns to the previous scene through
 * MenuProperties.popMenu. The localized question and warning are read once in Start and drawn
 * every OnGUI call.
 */
using UnityEngine;

public class MenuReset : MonoBehaviour
{
	private string question;

	private string warning;

	private void Start()
	{
		this.question = TextManager.GetText("RESET_QUESTION");
		this.warning = TextManager.GetText("RESET_WARNING");
	}

	private void Update()
	{
	}

	private void OnGUI()
	{
		// Every rectangle is given as a fraction of the screen size, so the layout scales with
		// resolution.
		GUI.Label(new Rect(Screen.width * 0.25f, 0.3f * Screen.height, 0.5f * Screen.width, 0.05f * Screen.height), this.question);
		GUI.Label(new Rect(Screen.width * 0.25f, 0.35f * Screen.height, 0.7f * Screen.width, 0.05f * Screen.height), this.warning);
		if (GUI.Button(new Rect(Screen.width * 0.27f, Screen.height * 0.45f, 0.1f * Screen.width, 0.1f * Screen.height), "Yes"))
		{
			// The save is reset first and the soldiers second, and then the stacked previous scene
			// is loaded.
			SaveSystem.Reset();
			SaveSystem.ResetSoldiers();
			MenuProperties.popMenu();
		}
		if (GUI.Button(new Rect(Screen.width * 0.27f, Screen.height * 0.7f, 0.15f * Screen.width, 0.1f * Screen.height), "Unlock 10"))
		{
			// Each unlock button first resets everything and then writes its preset over the fresh
			// state. For "Unlock 10", progress is set to 11, levels 0 to 9 get 2 stars, CPs, dog
			// tags and two trainings are added, and both the save and the soldiers are written
			// before returning.
			SaveSystem.Reset();
			SaveSystem.ResetSoldiers();
			MenuProperties.nextLevel = 11;
			MenuProperties.levelProgress = 11;
			MenuProperties.campaignProgress = 11;
			for (int i = 0; i < 10; i++)
			{
				MenuProperties.levelStars[i] = 2;
			}
			CommandPoints.AddCommandPoints(100000);
			DogTags.AddDogTags(5);
			PlayerPurchasedStuff.AddItem(PlayerPurchasedStuff.ItemType.bootCampTraining);
			PlayerPurchasedStuff.AddItem(PlayerPurchasedStuff.ItemType.infantryTraining);
			SaveSystem.Save();
			SaveSystem.SaveSoldiers();
			MenuProperties.popMenu();
		}
		if (GUI.Button(new Rect(Screen.width * 0.47f, Screen.height * 0.7f, 0.15f * Screen.width, 0.1f * Screen.height), "Unlock 20"))
		{
			SaveSystem.Reset();
			SaveSystem.ResetSoldiers();
			MenuProperties.nextLevel = 21;
			MenuProperties.levelProgress = 21;
			MenuProperties.campaignProgress = 21;
			// Here stars are set for levels 0 to 19, and two more trainings are granted than with
			// "Unlock 10".
			for (int j = 0; j < 20; j++)
			{
				MenuProperties.levelStars[j] = 2;
			}
			CommandPoints.AddCommandPoints(100000);
			DogTags.AddDogTags(5);
			PlayerPurchasedStuff.AddItem(PlayerPurchasedStuff.ItemType.bootCampTraining);
			PlayerPurchasedStuff.AddItem(PlayerPurchasedStuff.ItemType.infantryTraining);
			PlayerPurchasedStuff.AddItem(PlayerPurchasedStuff.ItemType.marineTraining);
			PlayerPurchasedStuff.AddItem(PlayerPurchasedStuff.ItemType.airborneTraining);
			SaveSystem.Save();
			SaveSystem.SaveSoldiers();
			MenuProperties.popMenu();
		}
		if (GUI.Button(new Rect(Screen.width - 0.2f * Screen.width, Screen.height - 0.2f * Screen.height, 0.1f * Screen.width, 0.1f * Screen.height), "Back"))
		{
			// Returns without changing any save data.
			MenuProperties.popMenu();
		}
	}
}
