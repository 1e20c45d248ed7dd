/*
 * Runs the in-game HUD buttons. Each frame, unless the game is paused or the level is not running,
 * it handles the pause, map and support hotkeys. It copies the grenade, bazooka and air-strike
 * counts from LevelStatics onto their icons and presses the icon of the weapon in
 * soldierShoot.activeAmmunition. Every weapon choice (hotkey, wheel or click) is written to that
 * one field. Update reads it back into currentSpecialWeapon and raises weaponChanged so the next
 * frame redraws all three icons. Start must run first, because it finds the button objects by name
 * that every other method uses.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;


public class InGameButtons : MonoBehaviour {
	/// <summary>
	/// Its activeAmmunition is the only place the selected special weapon is stored; it is assigned
	/// in Start only when an object tagged Features exists.
	/// </summary>
	private SoldierShoot soldierShoot;
	private Map map;
	private MapMove mapMove;
	private PauseMenu pausemenu;
	private GameObject pausebutton;
	private GameObject mapbutton;
	private GameObject grenadebutton;
	private GameObject bazookabutton;
	private GameObject airstrikebutton;
	private GameObject barBackground;
	private GameObject zombiePauseButton;
    private CommandPointsBarInGameButtons commandPointsBarInGameButtons;
	/// <summary>
	/// Scratch reference reassigned by every icon and show/hide method; it carries nothing from one
	/// call to the next.
	/// </summary>
	private UIActionBtn actionButton;

	/// <summary>
	/// Last counts read from LevelStatics; comparing against them each frame detects changes, and
	/// they also decide which weapons can be cycled to or selected.
	/// </summary>
	private int granadeammoAmount = 0;
	private int bazookaammoAmount = 0;
	private int airstrikeammoAmount = 0;
    /// <summary>
    /// Set when activeAmmunition differs from currentSpecialWeapon and consumed by the next frame's
    /// refresh, which returns the previously pressed icon to Normal.
    /// </summary>
    private bool weaponChanged = false;

	/// <summary>
	/// Time.time of the last accepted wheel step, used to throttle scrolling.
	/// </summary>
	private float lastMouseWheelTime = 0;

	/// <summary>
	/// Starts at None, so no icon is pressed and wheel cycling does nothing until SoldierShoot
	/// reports a special weapon.
	/// </summary>
	private Ammunition.AmmunitionType currentSpecialWeapon = Ammunition.AmmunitionType.None;
	
	/// <summary>
	/// Optional; HideLearningScreen does nothing while it is unassigned.
	/// </summary>
	public Transform learningBackground;
	public Transform settingsPC;
	
	// Use this for initialization
	void Start () {
		// If no object tagged Features exists, these three references stay null.
		GameObject featuresObject = GameObject.FindGameObjectWithTag("Features");
		if (featuresObject != null)
		{
			soldierShoot = featuresObject.GetComponent<SoldierShoot>();
			map = featuresObject.GetComponent<Map>();
			pausemenu = featuresObject.GetComponent<PauseMenu>();
		}

		// Stays null without a parent, in which case MapClicked, HideMap and HideMapAndShowHq skip
		// the map.
		if (transform.parent != null)
		{
			mapMove = transform.parent.GetComponentInChildren<MapMove>();
		}

		// These objects must exist in the scene, because the icon and show/hide methods call
		// GetComponent on them without checks.
		pausebutton = GameObject.Find("HqButton");
		mapbutton = GameObject.Find("MapButton");
		grenadebutton = GameObject.Find("GrenadeButton");
		bazookabutton = GameObject.Find("BazookaButton");
		airstrikebutton = GameObject.Find("AirStrikeButton");
		zombiePauseButton = GameObject.Find("ZombiePauseButton");
		barBackground = GameObject.Find("BarBG");
		GameObject commandPointsBar = GameObject.Find("CommandPointsBar");
		commandPointsBarInGameButtons = commandPointsBar.transform.GetComponentInChildren<CommandPointsBarInGameButtons>();

		// All three icons start hidden with empty text; Update shows each one once its
		// LevelStatics count is positive.
		DisableGranadeIcon();
		DisableBazookaIcon();
		DisableAirStrikeIcon();
	}

	/// <summary>
	/// Caps the shown count only, e.g. 150 displays as "99"; values of 99 or less, including zero,
	/// pass unchanged.
	/// </summary>
	private int LimitAmmo(int ammoCount)
	{
		if (ammoCount > 99)
			return 99;

		return ammoCount;
	}

	/// <summary>
	/// Each weapon has three icon states: Hidden with no text when it has no ammo, Normal with the
	/// capped count when it has ammo, and Pressed with the count while it is selected.
	/// </summary>
	private void DisableGranadeIcon()
	{
		actionButton = grenadebutton.GetComponent<UIActionBtn>();
		actionButton.SetControlState(UIButton.CONTROL_STATE.Hidden);
		actionButton.Text = string.Empty;
	}
	
	private void EnableGranadeIcon()
	{
		actionButton = grenadebutton.GetComponent<UIActionBtn>();
		actionButton.SetControlState(UIButton.CONTROL_STATE.Normal);
		actionButton.Text = LimitAmmo(granadeammoAmount).ToString();
	}
	 
	private void ActiveGranadeIcon()
	{
		actionButton = grenadebutton.GetComponent<UIActionBtn>();
		actionButton.SetControlState(UIButton.CONTROL_STATE.Pressed);
		actionButton.Text = LimitAmmo(granadeammoAmount).ToString();
	}

	private void DisableBazookaIcon()
	{
		actionButton = bazookabutton.GetComponent<UIActionBtn>();
		actionButton.SetControlState(UIButton.CONTROL_STATE.Hidden);
		actionButton.Text = string.Empty;
	}
	
	private void EnableBazookaIcon()
	{
		actionButton = bazookabutton.GetComponent<UIActionBtn>();
		actionButton.SetControlState(UIButton.CONTROL_STATE.Normal);
		actionButton.Text = LimitAmmo(bazookaammoAmount).ToString();
	}
	
	private void ActiveBazookaIcon()
	{
		actionButton = bazookabutton.GetComponent<UIActionBtn>();
		actionButton.SetControlState(UIButton.CONTROL_STATE.Pressed);
		actionButton.Text = LimitAmmo(bazookaammoAmount).ToString();
	}

	private void DisableAirStrikeIcon()
	{
		actionButton = airstrikebutton.GetComponent<UIActionBtn>();
		actionButton.SetControlState(UIButton.CONTROL_STATE.Hidden);
		actionButton.Text = string.Empty;
	}
	
	private void EnableAirStrikeIcon()
	{
		actionButton = airstrikebutton.GetComponent<UIActionBtn>();
		actionButton.SetControlState(UIButton.CONTROL_STATE.Normal);
		actionButton.Text = LimitAmmo(airstrikeammoAmount).ToString();
	}
	 
	private void ActiveAirStrikeIcon()
	{
		actionButton = airstrikebutton.GetComponent<UIActionBtn>();
		actionButton.SetControlState(UIButton.CONTROL_STATE.Pressed);
		actionButton.Text = LimitAmmo(airstrikeammoAmount).ToString();
	}

	/// <summary>
	/// Accepts any nonzero delta (-0 compares equal to 0) at most once per 0.2 s, and only accepted
	/// steps move the timestamp. E.g. a step at 1.00 s is accepted, one at 1.10 s is ignored, one
	/// at 1.25 s is accepted.
	/// </summary>
	private bool MouseWheelUsed(float delta)
	{
		if (delta > 0 || delta < -0)
		{
			if (lastMouseWheelTime + 0.2f > Time.time)
				return false;

			lastMouseWheelTime = Time.time;
			return true;
		}

		return false;
	}

	/// <summary>
	/// Negative means previous weapon; zero or positive means next, so the scroll button with no
	/// wheel movement cycles forward.
	/// </summary>
	private bool MouseWheelNextWeapon(float delta)
	{
		if (delta < 0)
		{
			return false;
		}
		else
		{
			return true;
		}
	}

	// Update is called once per frame
	void Update () {
		// While paused or outside the running level, nothing is handled, including icon refreshes.
		if (PauseGame.IsPaused() == true)
			return;
		
		if (LevelStatics.isLevelGameOn == false)
			return;		
		
		// Pauses, resets the cursor and spawns the settings panel 200 units along z from the
		// UICamera.
		if (Input.GetButtonDown(GameSettings.pauseHotkey))
		{
			PauseGame.Pause();
			GameObject.FindGameObjectWithTag("Features").GetComponent<SoldierShoot>().ResetCursor();
			Instantiate(settingsPC, GameObject.Find("UICamera").transform.position + new Vector3(0,0,200), Quaternion.identity);
		}

		if (Input.GetButtonDown(GameSettings.mapHotkey))
		{
			// The map hotkey is ignored in zombie missions.
			if (MenuProperties.nextMissionIsZombie == false)
			{
				MapClicked();
			}
		}

		if (Input.GetButtonDown(GameSettings.supportHotkey))
		{
			GameObject.FindGameObjectWithTag("Features").GetComponent<SoldierShoot>().ResetCursor();
			GameObject.Find("StoreLogic").GetComponent<InGameMenu>().ShowMenu();
		}

		// Redraws only on a count change or on the frame after a weapon switch. This resets a
		// Pressed icon to Normal, and the block below presses the active one again.
		if (granadeammoAmount != LevelStatics.GetGrendeCount() || weaponChanged)
		{
			granadeammoAmount = LevelStatics.GetGrendeCount();
			if (granadeammoAmount > 0)
			{
				EnableGranadeIcon();
			}
			else
			{
				DisableGranadeIcon();
			}
		}

		if (bazookaammoAmount != LevelStatics.GetBazookaCount() || weaponChanged)
		{
			bazookaammoAmount = LevelStatics.GetBazookaCount();
			if (bazookaammoAmount > 0)
			{
				EnableBazookaIcon();
			}
			else
			{
				DisableBazookaIcon();
			}
		}
		
		if (airstrikeammoAmount != LevelStatics.GetAirStrikeCount() || weaponChanged)
		{
			airstrikeammoAmount = LevelStatics.GetAirStrikeCount();
			if (airstrikeammoAmount > 0)
			{
				EnableAirStrikeIcon();
			}
			else
			{
				DisableAirStrikeIcon();
			}
		}

        // Cleared only after the three refresh blocks above have read it, so a switch noticed now
        // forces a redraw on exactly one later frame.
        weaponChanged = false;
        if (currentSpecialWeapon != soldierShoot.activeAmmunition)
        {
            currentSpecialWeapon = soldierShoot.activeAmmunition;
            weaponChanged = true;
        }

		// Presses the active icon every frame, but only while it has ammo; at zero the refresh
		// above hid it and it stays hidden.
		if (currentSpecialWeapon == Ammunition.AmmunitionType.Grenade)
		{
			if (granadeammoAmount > 0)
			{
				ActiveGranadeIcon();
			}
		}
		else if (currentSpecialWeapon == Ammunition.AmmunitionType.Bazooka)
		{
			if (bazookaammoAmount > 0)
			{
				ActiveBazookaIcon();
			}
		}
		else if (currentSpecialWeapon == Ammunition.AmmunitionType.AirStrike)
		{
			if (airstrikeammoAmount > 0)
			{
				ActiveAirStrikeIcon();
			}
		}

		// Mouse wheel
		float mouseWheelDelta = Input.GetAxis("Mouse ScrollWheel");
		// Cycles grenade, bazooka, air strike and back for next, in reverse for previous, skipping
		// weapons with zero ammo; if no other weapon has ammo, nothing changes. E.g. current
		// Grenade, next, bazooka 0, air strike 3 gives AirStrike. Because of the else-if chain, a
		// direct selection key pressed in the same frame as a scroll is ignored.
		if (Input.GetButtonDown(GameSettings.specialWeaponSelectionScrollButtonName)
		    || MouseWheelUsed(mouseWheelDelta))
		{
			bool nextWeapon = MouseWheelNextWeapon(mouseWheelDelta);

			if (currentSpecialWeapon == Ammunition.AmmunitionType.Grenade)
			{
				if (nextWeapon)
				{
					if (bazookaammoAmount > 0)
					{
						soldierShoot.activeAmmunition = Ammunition.AmmunitionType.Bazooka;
					}
					else if (airstrikeammoAmount > 0)
					{
						soldierShoot.activeAmmunition = Ammunition.AmmunitionType.AirStrike;
					}
				}
				else
				{
					if (airstrikeammoAmount > 0)
					{
						soldierShoot.activeAmmunition = Ammunition.AmmunitionType.AirStrike;
					}
					else if (bazookaammoAmount > 0)
					{
						soldierShoot.activeAmmunition = Ammunition.AmmunitionType.Bazooka;
					}
				}
			}
			else if (currentSpecialWeapon == Ammunition.AmmunitionType.Bazooka)
			{
				if (nextWeapon)
				{
					if (airstrikeammoAmount > 0)
					{
						soldierShoot.activeAmmunition = Ammunition.AmmunitionType.AirStrike;
					}
					else if (granadeammoAmount > 0)
					{
						soldierShoot.activeAmmunition = Ammunition.AmmunitionType.Grenade;
					}
				}
				else
				{
					if (granadeammoAmount > 0)
					{
						soldierShoot.activeAmmunition = Ammunition.AmmunitionType.Grenade;
					}
					else if (airstrikeammoAmount > 0)
					{
						soldierShoot.activeAmmunition = Ammunition.AmmunitionType.AirStrike;
					}
				}
			}
			else if (currentSpecialWeapon == Ammunition.AmmunitionType.AirStrike)
			{
				if (nextWeapon)
				{
					if (granadeammoAmount > 0)
					{
						soldierShoot.activeAmmunition = Ammunition.AmmunitionType.Grenade;
					}
					else if (bazookaammoAmount > 0)
					{
						soldierShoot.activeAmmunition = Ammunition.AmmunitionType.Bazooka;
					}
				}
				else
				{
					if (bazookaammoAmount > 0)
					{
						soldierShoot.activeAmmunition = Ammunition.AmmunitionType.Bazooka;
					}
					else if (granadeammoAmount > 0)
					{
						soldierShoot.activeAmmunition = Ammunition.AmmunitionType.Grenade;
					}
				}
			}
		}
		// Grenade selection
		else if (Input.GetButtonDown(GameSettings.specialWeaponGrenadeSelectionButtonName))
		{
			// Direct selection applies only when that weapon is not already active and has ammo.
			if (currentSpecialWeapon != Ammunition.AmmunitionType.Grenade 
			    && granadeammoAmount > 0)
			{
				soldierShoot.activeAmmunition = Ammunition.AmmunitionType.Grenade;
			}
		}
		// Bazooka selection
		else if (Input.GetButtonDown(GameSettings.specialWeaponBazookaSelectionButtonName))
		{
			if (currentSpecialWeapon != Ammunition.AmmunitionType.Bazooka 
			    && bazookaammoAmount > 0)
			{
				soldierShoot.activeAmmunition = Ammunition.AmmunitionType.Bazooka;
			}
		}
		// AirStrike selection
		else if (Input.GetButtonDown(GameSettings.specialWeaponAirStrikeSelectionButtonName))
		{
			if (currentSpecialWeapon != Ammunition.AmmunitionType.AirStrike 
			    && airstrikeammoAmount > 0)
			{
				soldierShoot.activeAmmunition = Ammunition.AmmunitionType.AirStrike;
			}
		}
	}

	/// <summary>
	/// The pause, map and grenade highlights are turned off only where an AnimateButton with a
	/// highlightTransform exists; the zombie pause button is touched only in zombie missions.
	/// </summary>
	public void HideAllButtons()
	{
		actionButton = pausebutton.GetComponent<UIActionBtn>();
		actionButton.Hide(true);
		if (MenuProperties.nextMissionIsZombie)
		{
			actionButton = zombiePauseButton.GetComponent<UIActionBtn>();
			actionButton.Hide(true);
		}
		AnimateButton animateScript = pausebutton.transform.GetComponent<AnimateButton>();
		if (animateScript != null && animateScript.highlightTransform != null)
		{
			animateScript.highlightTransform.renderer.enabled = false;
		}

		actionButton = mapbutton.GetComponent<UIActionBtn>();
		actionButton.Hide(true);
		AnimateButton animateMapButtonScript = mapbutton.transform.GetComponent<AnimateButton>();
		if (animateMapButtonScript != null && animateMapButtonScript.highlightTransform != null)
		{
			animateMapButtonScript.highlightTransform.renderer.enabled = false;
		}

		actionButton = grenadebutton.GetComponent<UIActionBtn>();
		actionButton.Hide(true);
		AnimateButton animateGrenadeButtonScript = grenadebutton.transform.GetComponent<AnimateButton>();
		if (animateGrenadeButtonScript != null && animateGrenadeButtonScript.highlightTransform != null)
		{
			animateGrenadeButtonScript.highlightTransform.renderer.enabled = false;
		}
		
		actionButton = bazookabutton.GetComponent<UIActionBtn>();
		actionButton.Hide(true);
		
		actionButton = airstrikebutton.GetComponent<UIActionBtn>();
		actionButton.Hide(true);
		
		commandPointsBarInGameButtons.Hide();
		
		barBackground.renderer.enabled = false;
	}
	
	/// <summary>
	/// The pause, zombie pause and map buttons are reset to Normal, but the weapon buttons are only
	/// unhidden and keep the control state Update gave them; the grenade highlight returns only
	/// when LevelStatics.IsGrenades() is true.
	/// </summary>
	public void ShowHiddenedButtons()
	{
		actionButton = pausebutton.GetComponent<UIActionBtn>();
		actionButton.Hide(false);
		actionButton.SetControlState(UIButton.CONTROL_STATE.Normal);
		if (MenuProperties.nextMissionIsZombie)
		{
			actionButton = zombiePauseButton.GetComponent<UIActionBtn>();
			actionButton.Hide(false);
			actionButton.SetControlState(UIButton.CONTROL_STATE.Normal);
		}
		AnimateButton animateScript = pausebutton.transform.GetComponent<AnimateButton>();
		if (animateScript != null && animateScript.highlightTransform != null)
		{
			animateScript.highlightTransform.renderer.enabled = true;
		}
		
		actionButton = mapbutton.GetComponent<UIActionBtn>();
		actionButton.Hide(false);
		actionButton.SetControlState(UIButton.CONTROL_STATE.Normal);
		AnimateButton animateMapButtonScript = mapbutton.transform.GetComponent<AnimateButton>();
		if (animateMapButtonScript != null && animateMapButtonScript.highlightTransform != null)
		{
			animateMapButtonScript.highlightTransform.renderer.enabled = true;
		}
		
		actionButton = grenadebutton.GetComponent<UIActionBtn>();
		actionButton.Hide(false);
		AnimateButton animateGrenadeButtonScript = grenadebutton.transform.GetComponent<AnimateButton>();
		if (LevelStatics.IsGrenades() && animateGrenadeButtonScript != null && animateGrenadeButtonScript.highlightTransform != null)
		{
			animateGrenadeButtonScript.highlightTransform.renderer.enabled = true;
		}
		
		actionButton = bazookabutton.GetComponent<UIActionBtn>();
		actionButton.Hide(false);
		
		actionButton = airstrikebutton.GetComponent<UIActionBtn>();
		actionButton.Hide(false);
		
		commandPointsBarInGameButtons.Show();
		
		barBackground.renderer.enabled = true;
	}
	
	/// <summary>
	/// The new ammunition is picked up by Update on the next frame like any other change.
	/// </summary>
	void SwapBetweenGranadeAndBazooka()
	{
		if (LevelStatics.IsMultipleSpecialWeapons())
		{
			soldierShoot.ChangeActiveAmmunition();
		}
	}

	/// <summary>
	/// The boot camp tutorial step runs even when mapMove is null. The map title is the tutorial
	/// text there, otherwise "N. " plus the LEVEL_N_TITLE text, e.g. nextLevel 7 gives "7. " +
	/// LEVEL_7_TITLE.
	/// </summary>
	public void MapClicked()
	{
		if (Application.loadedLevelName == "boot_camp")
		{
			BootCamp bootCamp = GameObject.FindGameObjectWithTag("LevelEnd").transform.GetComponent<BootCamp>();
			bootCamp.HideTextAndBackground();
			if (bootCamp.GetTutorialTask() == BootCamp.TutorialTasks.Map)
			{
				bootCamp.NextTask();
			}
		}
		
		if (mapMove != null)
		{
			HideAllButtons();
			if (Application.loadedLevelName == "boot_camp")
			{
				mapMove.ShowMap(TextManager.GetText("TUTORIAL"), GameObject.FindGameObjectWithTag("LevelEnd").transform.GetComponent<LevelEndCheck>().levelEndMode, 0);
			}
			else
			{
				mapMove.ShowMap(MenuProperties.nextLevel + ". " + TextManager.GetText("LEVEL_" + MenuProperties.nextLevel + "_TITLE"), GameObject.FindGameObjectWithTag("LevelEnd").transform.GetComponent<LevelEndCheck>().levelEndMode, 0);
			}
		}
	}
	
	/// <summary>
	/// The click handlers set the weapon without checking ammo; the icons follow on later frames.
	/// </summary>
	private void GranadeClicked()
	{
		soldierShoot.activeAmmunition = Ammunition.AmmunitionType.Grenade;
	}
	
	private void BazookaClicked()
	{
		soldierShoot.activeAmmunition = Ammunition.AmmunitionType.Bazooka;
	}
	 
	private void AirStrikeClicked()
	{
		soldierShoot.activeAmmunition = Ammunition.AmmunitionType.AirStrike;
	}
	
	private void HideLearningScreen()
	{
		if (learningBackground != null)
		{
			learningBackground.GetComponent<Learning>().HideLearningScreen();
		}
	}
	
	private void HideMap()
	{
		if (mapMove != null)
		{
			mapMove.HideMap();
		}
	}

	/// <summary>
	/// Reached from IntelPackClicked; both steps run only when mapMove exists.
	/// </summary>
	private void HideMapAndShowHq()
	{
		if (mapMove != null)
		{
			mapMove.HideMap();
			mapMove.ShowHqOnUpdate();
		}
	}

	private void IntelPackClicked()
	{
		HideMapAndShowHq();
	}

}
