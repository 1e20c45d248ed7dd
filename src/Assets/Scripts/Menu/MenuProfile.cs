/*
 * Drives the profile-selection screen, which shows one button per save slot and lets the player
 * pick, create or delete a profile. Start reads names, levels and CPs from ProfileCore and checks
 * each slot's basic-data file on disk to decide which slots exist. It then either opens the create
 * dialog, jumps straight to the main menu with the last profile, or leaves the slots visible. Slot
 * numbers passed between methods are 1-based, and the cached arrays are indexed with number - 1.
 * The delete and cancel paths reload this scene after flagging ProfileCore, so the reloaded Start
 * skips the autoload.
 */
using System.IO;
using UnityEngine;

public class MenuProfile : MonoBehaviour
{
	/// <summary>
	/// Each InOrder array is indexed by slot (0-based) and must hold at least
	/// ProfileCore.GetMaxNumberOfProfiles() entries, because every loop here runs to profileSlots.
	/// </summary>
	public GameObject[] buttonsInOrder;

	public GameObject[] platesInOrder;

	public GameObject[] cpsInOrder;

	public GameObject[] percentageInOrder;

	public GameObject[] deletesInOrder;

	public GameObject newProfileMenu;

	public GameObject deleteProfileMenu;

	public GameObject textField;

	public GameObject deleteProfileName;

	public GameObject realBlackPlane;

	private bool initDone;

	private int profileSlots;

	private bool[] profileExists;

	private string[] profileNames;

	private int[] profileLevels;

	private int[] profileCPs;

	private bool hideRealBlackPlane = true;

	/// <summary>
	/// The 1-based slot the create dialog was opened for, which NewCreated later fills.
	/// </summary>
	private int lastClickedNewGame;

	/// <summary>
	/// The 1-based slot chosen by a DeleteSelectedN handler and consumed by DeleteSelected.
	/// </summary>
	private int setForDeletion;

	private bool noProfileFile;

	private bool autoloadLastProfile;

	private void Start()
	{
		this.profileSlots = ProfileCore.GetMaxNumberOfProfiles();
		this.profileExists = new bool[this.profileSlots];
		if (SaveSystem.DoesProfilesFileExist())
		{
			// Autoload happens only when the scene was not reached through the delete or cancel
			// paths, which call ProfileCore.LoadedViaMainMenu before reloading this scene.
			this.autoloadLastProfile = !ProfileCore.ReturnAndResetLoadedViaMainMenu();
		}
		else
		{
			this.noProfileFile = true;
		}
		ProfileCore.InitNames();
		this.profileNames = ProfileCore.getProfileNames();
		this.profileLevels = ProfileCore.getLevels();
		this.profileCPs = ProfileCore.getCPs();
		int existingProfileCount = 0;
		for (int i = 0; i < this.profileSlots; i++)
		{
			// Slot i is stored as profile number i + 1, so slot 0 checks profile 1.
			this.profileExists[i] = this.DoesProfileExist(i + 1);
			if (this.profileExists[i])
			{
				existingProfileCount++;
			}
		}
		this.UpdateButtonTexts();
		this.UpdateCpsAndPercentages();
		this.HideNotCreatedPlatersCpsAndPercentages();
		this.initDone = true;
		// With no profiles file or no existing slot, every slot widget is hidden and the player is
		// forced into creating profile 1.
		if (this.noProfileFile || existingProfileCount == 0)
		{
			this.HideButtonsPlatersCpsAndPercentages();
			this.InitCreateNewDialog(1);
		}
		else if (this.autoloadLastProfile)
		{
			this.SetProfileNumberAndLoadMainMenu(ProfileCore.GetProfile());
			// The black plane stays up while the main menu loads, so the slot list is not shown
			// during the autoload.
			this.hideRealBlackPlane = false;
		}
		if (this.hideRealBlackPlane)
		{
			this.realBlackPlane.SetActiveRecursively(false);
		}
	}

	private void UpdateButtonTexts()
	{
		for (int i = 0; i < this.profileSlots; i++)
		{
			if (this.profileExists[i])
			{
				this.buttonsInOrder[i].transform.Find("control_text").GetComponent<SpriteText>().Text = this.profileNames[i];
			}
			else
			{
				this.buttonsInOrder[i].transform.Find("control_text").GetComponent<SpriteText>().Text = TextManager.GetText("PROFILE_PC_NEW_PROFILE");
			}
		}
	}

	private void UpdateCpsAndPercentages()
	{
		for (int i = 0; i < this.profileSlots; i++)
		{
			this.cpsInOrder[i].transform.Find("Amount").GetComponent<SpriteText>().Text = this.profileCPs[i].ToString();
			// The percentage widget shows the profile's stored level value as a plain number.
			this.percentageInOrder[i].transform.Find("Percentage").GetComponent<SpriteText>().Text = this.profileLevels[i].ToString();
		}
	}

	private void HideNotCreatedPlatersCpsAndPercentages()
	{
		for (int i = 0; i < this.profileSlots; i++)
		{
			if (!this.profileExists[i])
			{
				this.platesInOrder[i].SetActiveRecursively(false);
				this.cpsInOrder[i].SetActiveRecursively(false);
				this.percentageInOrder[i].SetActiveRecursively(false);
				this.deletesInOrder[i].SetActiveRecursively(false);
			}
		}
	}

	private void HideButtonsPlatersCpsAndPercentages()
	{
		for (int i = 0; i < this.profileSlots; i++)
		{
			this.buttonsInOrder[i].SetActiveRecursively(false);
			this.platesInOrder[i].SetActiveRecursively(false);
			this.cpsInOrder[i].SetActiveRecursively(false);
			this.percentageInOrder[i].SetActiveRecursively(false);
			this.deletesInOrder[i].SetActiveRecursively(false);
		}
	}

	private void InitCreateNewDialog(int number)
	{
		this.newProfileMenu.SetActiveRecursively(true);
		this.lastClickedNewGame = number;
	}

	public void NewCreated()
	{
		// The order matters: the name and stats go into the cached arrays first, and StoreChanges
		// then writes all slots back before ProfileCore is reset and the new profile becomes
		// current.
		this.ChangeNameOfProfile(this.lastClickedNewGame);
		this.ResetLevelAndCPsOfProfile(this.lastClickedNewGame);
		this.StoreChanges();
		ProfileCore.ForceProfileReset();
		this.SetProfileNumberAndLoadMainMenu(this.lastClickedNewGame);
	}

	private void SetDeleteProfileName(int number)
	{
		// number is 1-based, so slot 3 reads profileNames[2].
		this.deleteProfileName.GetComponent<SpriteText>().Text = this.profileNames[number - 1];
	}

	private void InitDeleteDialog()
	{
		this.SetDeleteProfileName(this.setForDeletion);
		this.HideButtonsPlatersCpsAndPercentages();
		this.deleteProfileMenu.SetActiveRecursively(true);
	}

	public void DeleteSelected1()
	{
		this.setForDeletion = 1;
		this.InitDeleteDialog();
	}

	public void DeleteSelected2()
	{
		this.setForDeletion = 2;
		this.InitDeleteDialog();
	}

	public void DeleteSelected3()
	{
		this.setForDeletion = 3;
		this.InitDeleteDialog();
	}

	public void DeleteSelected4()
	{
		this.setForDeletion = 4;
		this.InitDeleteDialog();
	}

	public void DeleteSelected5()
	{
		this.setForDeletion = 5;
		this.InitDeleteDialog();
	}

	public void DeleteSelected6()
	{
		this.setForDeletion = 6;
		this.InitDeleteDialog();
	}

	public void DeleteSelected()
	{
		SaveSystem.DeleteSavesOfProfileNumber(this.setForDeletion);
		ProfileCore.LoadedViaMainMenu();
		// Reloading "profile" rebuilds the slot list from disk, so the deleted slot shows as new.
		Application.LoadLevel("profile");
	}

	public void DeleteCancel()
	{
		ProfileCore.LoadedViaMainMenu();
		Application.LoadLevel("profile");
	}

	private void ChangeNameOfProfile(int number)
	{
		this.profileNames[number - 1] = this.textField.GetComponent<UITextField>().Text;
	}

	private void ResetLevelAndCPsOfProfile(int number)
	{
		this.profileCPs[number - 1] = 0;
		this.profileLevels[number - 1] = 0;
	}

	private void ButtonCode(int number)
	{
		// An existing slot loads straight into the main menu, while an empty slot hides the list
		// and opens the create dialog for that slot.
		if (this.profileExists[number - 1])
		{
			this.SetProfileNumberAndLoadMainMenu(number);
		}
		else
		{
			this.HideButtonsPlatersCpsAndPercentages();
			this.InitCreateNewDialog(number);
		}
	}

	public void Button1()
	{
		this.ButtonCode(1);
	}

	public void Button2()
	{
		this.ButtonCode(2);
	}

	public void Button3()
	{
		this.ButtonCode(3);
	}

	public void Button4()
	{
		this.ButtonCode(4);
	}

	public void Button5()
	{
		this.ButtonCode(5);
	}

	public void Button6()
	{
		this.ButtonCode(6);
	}

	private bool DoesProfileExist(int number)
	{
		// A profile counts as existing only if its basic data file is present in the save folder.
		return File.Exists(SaveSystem.GetSaveFolder() + "/" + SaveSystem.GetBasicDataFileName(number));
	}

	private void StoreChanges()
	{
		ProfileCore.setProfileNames(this.profileNames);
		ProfileCore.setCPs(this.profileCPs);
		ProfileCore.setLevels(this.profileLevels);
		// The full arrays for every slot are written, not just the changed one.
		SaveSystem.SaveProfiles();
	}

	private void SetProfileNumberAndLoadMainMenu(int number)
	{
		ProfileCore.SetProfile(number);
		Application.LoadLevel("MenuMain");
	}
}
