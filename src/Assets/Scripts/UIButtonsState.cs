using UnityEngine;

/// <summary>
/// UI buttons state.
/// </summary>
public class UIButtonsState : MonoBehaviour
{
	/// <summary>
	/// The type of the button.
	/// </summary>
	public GameButtons.UIButtons UIButton;
	
	/// <summary>
	/// The state of the button.
	/// </summary>
	public Texture inactiveTexture;
	/// <summary>
	/// These on/off textures sit beside the inactive one for the same UIButton.
	/// </summary>
	public Texture onTexture;
	public Texture offTexture;
}

/// <summary>
/// This variant carries two textures each for grenade and bazooka in place of on/off.
/// </summary>
public class UIButtonsStateSpecial : MonoBehaviour
{
    /// <summary>
    /// The type of the button.
    /// </summary>
    public GameButtons.UIButtons UIButton;
    
    /// <summary>
    /// The state of the button.
    /// </summary>
    public Texture inactiveTexture;
    public Texture grenade1Texture;
    public Texture grenade2Texture;
    public Texture bazooka1Texture;
    public Texture bazooka2Texture;
}
