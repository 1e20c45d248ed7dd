/*
 * Draws three on-screen corner buttons (special weapon, map, pause) as GUITextures and turns
 * single-finger touches on them into game actions. Start clones the assigned prefabs, finds the
 * SoldierShoot, Map and PauseMenu components on the object tagged "Features", sizes every button,
 * then places each in its corner. Each frame, Update refreshes the special-weapon icon from the
 * active ammunition and hit-tests the touch. Pressing a button shows its "on" texture, and lifting
 * the finger over it runs its action. Opening the map or pause menu calls DeactivateButtons, which
 * stops this per-frame work until ActivateButtons is called again.
 */
using UnityEngine;

public class GameButtons : MonoBehaviour
{
	public enum UIButtons
	{
		None = 0,
		Special,
		Map,
		Pause
	};
	
	/// <summary>
	/// Which screen corner a button is pinned to; the three assignments below fix the layout.
	/// </summary>
	enum UIButtonPosition
	{
		LeftTopCorner = 0,
		RightTopCorner,
		RightBottomCorner,
		LeftBottomCorner
	};
	
	private SoldierShoot soldierShoot;
	private Map map;
	private PauseMenu pausemenu;
	
	public Transform uiMap;	
	public Transform uiPause;	
	public Transform uiSpecialWeapon;
	
	private GUITexture mapTexture;
	private GUITexture pauseTexture;
	private GUITexture specialWeaponTexture;
	
	private UIButtonsState mapUIButtonState;
	private UIButtonsState pauseUIButtonState;
	private UIButtonsStateSpecial specialWeaponUIButtonsState;
	
	/// <summary>
	/// Cleared by DeactivateButtons; while false, Update skips both icon refresh and touch
	/// handling.
	/// </summary>
	private bool canUseButtons = true;
	
	private UIButtonPosition specialWeaponUIButtonPosition = UIButtonPosition.RightTopCorner;
	private UIButtonPosition pausUIButtonPosition = UIButtonPosition.RightBottomCorner;
	private UIButtonPosition mapUIButtonPosition = UIButtonPosition.LeftBottomCorner;
	
	/// <summary>
	/// Button under the most recent press, kept so its highlight can be turned off when the finger
	/// slides off or lifts elsewhere.
	/// </summary>
	private UIButtons lastActiveButton = UIButtons.None;
	
	// Use this for initialization
	void Start ()
	{
		// The prefab references are replaced by their clones, so later code and the hit test work
		// on the spawned objects.
		uiMap = (Transform) Instantiate(uiMap, new Vector3(0, 1, 0), uiMap.rotation);
		uiPause = (Transform) Instantiate(uiPause, new Vector3(0, 1, 0), uiPause.rotation);
		uiSpecialWeapon = (Transform) Instantiate(uiSpecialWeapon, new Vector3(0, 1, 0), uiSpecialWeapon.rotation);
		
		GameObject features = GameObject.FindGameObjectWithTag("Features");
		
		if (features != null) 
		{
			soldierShoot = features.GetComponent<SoldierShoot>();
			map = features.GetComponent<Map>();
			pausemenu = features.GetComponent<PauseMenu>();
		}
	
		mapTexture = uiMap.GetComponent<GUITexture>();
		pauseTexture = uiPause.GetComponent<GUITexture>();
		specialWeaponTexture = uiSpecialWeapon.GetComponent<GUITexture>();
		
		mapUIButtonState = mapTexture.transform.GetComponent<UIButtonsState>();
		pauseUIButtonState = pauseTexture.transform.GetComponent<UIButtonsState>();
		specialWeaponUIButtonsState = specialWeaponTexture.transform.GetComponent<UIButtonsStateSpecial>();
					
		// Insets must be set before positioning, because SetTexturePosition reads pixelInset to
		// keep each button fully on screen.
		SetTexturePixelInset(mapTexture);
		SetTexturePixelInset(pauseTexture);
		SetTexturePixelInset(specialWeaponTexture);
		
		SetTexturePosition(uiMap, mapTexture, mapUIButtonPosition);
		SetTexturePosition(uiPause, pauseTexture, pausUIButtonPosition);
		SetTexturePosition(uiSpecialWeapon, specialWeaponTexture, specialWeaponUIButtonPosition);
	}
	
	/// <summary>
	/// Makes a square button 12% of the screen height, centred on its transform: at 800 px height
	/// the inset is (-48, -48, 96, 96).
	/// </summary>
	void SetTexturePixelInset(GUITexture myGuiTexture)
	{
		float origtex_width = 1;
		float origtex_height = Screen.height * 0.12f;
		
		float width = origtex_width * origtex_height;
		
		myGuiTexture.guiTexture.pixelInset = new Rect(-width * 0.5f, -origtex_height * 0.5f, width, origtex_height);
	}
	
	/// <summary>
	/// Converts the pixel inset into viewport coordinates (0..1) so the button's edges touch its
	/// corner. With a 96 px button on 1280x800, LeftBottomCorner gives x = 48/1280 = 0.0375 and y =
	/// 48/800 = 0.06.
	/// </summary>
	void SetTexturePosition(Transform myGuiTransform, GUITexture myGuiTexture, UIButtonPosition uiButtonPosition)
	{
		if (myGuiTransform != null && myGuiTexture != null) 
		{
		
			switch (uiButtonPosition)
			{
				case UIButtonPosition.LeftTopCorner:
		
					myGuiTexture.enabled = true;
			
					Vector2 leftTopPosition;
					leftTopPosition.y = (Screen.height - (myGuiTexture.pixelInset.height * 0.5f)) / Screen.height;
					leftTopPosition.x = Mathf.Abs(myGuiTexture.pixelInset.x) / Screen.width;
					myGuiTransform.transform.position = leftTopPosition;
					break;
		
				case UIButtonPosition.RightTopCorner:
		
				    myGuiTexture.enabled = true;
			
					Vector2 rightTopPosition;
					rightTopPosition.y = (Screen.height - (myGuiTexture.pixelInset.height * 0.5f)) / Screen.height;
					rightTopPosition.x = (Screen.width - Mathf.Abs(myGuiTexture.pixelInset.x)) / Screen.width;
					myGuiTransform.transform.position = rightTopPosition;
					break;
		
				case UIButtonPosition.RightBottomCorner:
		
				    myGuiTexture.enabled = true;
			
					Vector2 rightBottomPosition;
					rightBottomPosition.y = (myGuiTexture.pixelInset.height * 0.5f) / Screen.height;
					rightBottomPosition.x = (Screen.width - Mathf.Abs(myGuiTexture.pixelInset.x)) / Screen.width;
					myGuiTransform.transform.position = rightBottomPosition;
					break;
		
				case UIButtonPosition.LeftBottomCorner:
		
				    myGuiTexture.enabled = true;
			
					Vector2 leftBottomPosition;
					leftBottomPosition.y = (myGuiTexture.pixelInset.height * 0.5f) / Screen.height;
					leftBottomPosition.x = Mathf.Abs(myGuiTexture.pixelInset.x) / Screen.width;
					myGuiTransform.transform.position = leftBottomPosition;
					break;
				
			}
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		// soldierShoot stays null if no "Features" object was found, and then the buttons never
		// react.
		if (canUseButtons && soldierShoot != null) 
		{
			UpdateUIButtons();
			CheckUIClick();
		}
	}
	
	/// <summary>
	/// Runs every frame before CheckUIClick, so the special icon always follows the current
	/// ammunition; AmmunitionType.None shows the inactive texture.
	/// </summary>
	void UpdateUIButtons()
	{
		if (soldierShoot.activeAmmunition == Ammunition.AmmunitionType.None) 
		{
			specialWeaponTexture.texture = specialWeaponUIButtonsState.inactiveTexture;
		}
		else if (soldierShoot.activeAmmunition == Ammunition.AmmunitionType.Grenade) 
		{
			// The "2" textures are chosen when the level allows multiple special weapons, the "1"
			// textures otherwise.
			if (LevelStatics.IsMultipleSpecialWeapons()) 
			{
				specialWeaponTexture.texture = specialWeaponUIButtonsState.grenade2Texture;	
			}
			else 
			{
				specialWeaponTexture.texture = specialWeaponUIButtonsState.grenade1Texture;	
			}
		}
		else if (soldierShoot.activeAmmunition == Ammunition.AmmunitionType.Bazooka) 
		{
			if (LevelStatics.IsMultipleSpecialWeapons()) 
			{
				specialWeaponTexture.texture = specialWeaponUIButtonsState.bazooka2Texture;	
			}
			else 
			{
				specialWeaponTexture.texture = specialWeaponUIButtonsState.bazooka1Texture;	
			}
		}
	}
	
	/// <summary>
	/// For Map and Pause, mode picks the on or off texture. For Special, mode is ignored and the
	/// icon is set from the ammunition, leaving None unchanged.
	/// </summary>
	void ChangeUIButton(UIButtons buttonType, bool mode)
	{
		switch (buttonType)
		{
			case UIButtons.Special:
				
				if (soldierShoot.activeAmmunition == Ammunition.AmmunitionType.Grenade) 
				{
					if (LevelStatics.IsMultipleSpecialWeapons()) 
					{
						specialWeaponTexture.texture = specialWeaponUIButtonsState.grenade2Texture;	
					}
					else 
					{
						specialWeaponTexture.texture = specialWeaponUIButtonsState.grenade1Texture;	
					}
				}
				else if (soldierShoot.activeAmmunition == Ammunition.AmmunitionType.Bazooka) 
				{
					if (LevelStatics.IsMultipleSpecialWeapons()) 
					{
						specialWeaponTexture.texture = specialWeaponUIButtonsState.bazooka2Texture;	
					}
					else 
					{
						specialWeaponTexture.texture = specialWeaponUIButtonsState.bazooka1Texture;	
					}
				}
				
				break;
				
			case UIButtons.Map:
				if (mode) 
				{
					mapTexture.texture = mapUIButtonState.onTexture;	
				}
				else 
				{
					mapTexture.texture = mapUIButtonState.offTexture;			
				}
				break;
			case UIButtons.Pause:				
				if (mode) 
				{
					pauseTexture.texture = pauseUIButtonState.onTexture;	
				}
				else 
				{
					pauseTexture.texture = pauseUIButtonState.offTexture;			
				}
				break;
			
		}
	}

	void CheckUIClick()
	{
		bool up = false;
		UIButtons activeButtonUp = UIButtons.None;

		// While the pause menu is open, touches are not handled here.
		if (pausemenu.IsMenuShowing ()) return;

		// Only exactly one touch is handled, so multi-touch gestures never press these buttons.
		if (Input.touchCount == 1) 
		{
			foreach (var touch in Input.touches) 
			{
				if (touch.phase == TouchPhase.Began || touch.phase == TouchPhase.Moved || touch.phase == TouchPhase.Stationary)
				{
					activeButtonUp = CheckUIClickButton(touch.position.x, touch.position.y);
					
					if (activeButtonUp != UIButtons.None) 
					{	
						lastActiveButton = activeButtonUp;
						ChangeUIButton(activeButtonUp, true);
					}
					else 
					{
						// Finger is down but not over a button, so the last pressed button is
						// switched back off.
						ChangeUIButton(lastActiveButton, false);
					}
				}
				else if (touch.phase == TouchPhase.Ended)
				{
					// The action is taken on release, and only for the button under the release
					// point, so sliding off a button before lifting cancels it.
					up = true;
					activeButtonUp = CheckUIClickButton(touch.position.x, touch.position.y);
					if (activeButtonUp != UIButtons.None) 
					{	
						ChangeUIButton(activeButtonUp, false);
					}
					else 
					{
						ChangeUIButton(lastActiveButton, false);
					}
									
					// Reset so a later press starts with no highlighted button.
					lastActiveButton = UIButtons.None;	
				
				}
			}
		}
		
		if (up) 
		{	
			switch (activeButtonUp)
			{
				case UIButtons.Special:
					soldierShoot.ChangeActiveAmmunition();
					break;
				case UIButtons.Map:
					if (map != null) 
					{
						// Buttons are hidden and disabled before the full-screen map opens; the
						// map covers the whole screen from (0, 0).
						DeactivateButtons();
						map.ActivateMap(0, 0, Screen.width, Screen.height);
					}
					break;
				case UIButtons.Pause:
													
					DeactivateButtons();
					PauseGame.Pause();
					pausemenu.ShowPauseMenu();
					
					break;
			}
		}
	}

	/// <summary>
	/// Builds the button's box in viewport space from its position plus and minus half its pixel
	/// size, then tests the touch (in pixels, normalised by screen size) against it. The
	/// comparisons are strict, so a touch exactly on an edge misses.
	/// </summary>
	bool CheckUIClickPosition(Transform checkTransform, GUITexture checkTexture, float positionX, float positionY)
	{
		if (checkTransform != null && checkTexture != null) 
		{
			float left = checkTransform.position.x - (Mathf.Abs(checkTexture.pixelInset.x) / Screen.width);
			float top = checkTransform.position.y + (Mathf.Abs(checkTexture.pixelInset.y) / Screen.height);
			
			float right = checkTransform.position.x + (Mathf.Abs(checkTexture.pixelInset.x) / Screen.width);
			float bottom = checkTransform.position.y - (Mathf.Abs(checkTexture.pixelInset.y) / Screen.height);
			
			float clickPositionX = positionX / Screen.width;
			float clickPositionY = positionY / Screen.height;
			if (left < clickPositionX && right > clickPositionX && top > clickPositionY && bottom < clickPositionY) {
				return true;	
			}
		}
		
		return false;
	}
	
	/// <summary>
	/// Buttons are tested in a fixed order and the first hit wins: special weapon, then map, then
	/// pause.
	/// </summary>
	UIButtons CheckUIClickButton(float positionX, float positionY)
	{						
		if (CheckUIClickPosition(uiSpecialWeapon, specialWeaponTexture, positionX, positionY)) 
		{
			return UIButtons.Special;
		}
		
		if (CheckUIClickPosition(uiMap, mapTexture, positionX, positionY)) 
		{
			return UIButtons.Map;
		}
		
		if (CheckUIClickPosition(uiPause, pauseTexture, positionX, positionY)) 
		{
			return UIButtons.Pause;
		}
		
		return UIButtons.None;
	}
	
	/// <summary>
	/// Public counterpart of DeactivateButtons: turns touch handling back on and shows all three
	/// textures.
	/// </summary>
	public void ActivateButtons()
	{
		canUseButtons = true;
		
		specialWeaponTexture.enabled = true;			
		mapTexture.enabled = true;			
		pauseTexture.enabled = true;
	}
	
	public void DeactivateButtons()
	{
		canUseButtons = false;
		
		specialWeaponTexture.enabled = false;			
		mapTexture.enabled = false;			
		pauseTexture.enabled = false;
	}
}
