/*
 * Swaps this renderer's main texture to the chosen achievementTextures entry; number must be a
 * valid index.
 */
using UnityEngine;

public class AchievementTextureChanger : MonoBehaviour 
{
    public Texture2D[] achievementTextures;

    public AchievementTextureChanger()
    { }

    public void UseTexture(int number)
    {
        renderer.material.mainTexture = achievementTextures[number];
    }
}
