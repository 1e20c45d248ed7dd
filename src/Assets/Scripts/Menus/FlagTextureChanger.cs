/*
 * Shows the flag for the profile's language by putting one of flagTextures on this renderer's
 * material at Start.
 */
using UnityEngine;

public class FlagTextureChanger : MonoBehaviour {
    private const string englishFile = "English";
    private const string frenchFile = "French";
    private const string germanFile = "German";
    private const string italianFile = "Italian";
    private const string spanishFile = "Spanish";
    private const string chineseFile = "Chinese";

    public Texture2D[] flagTextures;

    private void UseTexture(int number){
        renderer.material.mainTexture = flagTextures[number];
    }

    void Start () {
        // Indices 0 to 5 follow English, French, German, Italian, Spanish and Chinese, so
        // flagTextures needs at least six entries in that order; any other language leaves the
        // texture unchanged.
        switch(ProfileCore.getLanguage()){
            case englishFile:
                UseTexture(0);
                break;
            case frenchFile:
                UseTexture(1);
                break;
            case germanFile:
                UseTexture(2);
                break;
            case italianFile:
                UseTexture(3);
                break;
            case spanishFile:
                UseTexture(4);
                break;
            case chineseFile:
                UseTexture(5);
                break;
        }
    }
}
