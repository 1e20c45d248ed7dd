/*
 * Fades the attached AudioSource from silence up to its starting volume over fadeTime seconds,
 * starting once from Start.
 */
using UnityEngine;
using System.Collections;

public class AudioFadeIn : MonoBehaviour
{
    private float defaultVolume;
    private AudioSource audioToBeFadedIn;

    public float fadeTime = 4.0f;
    
    private IEnumerator FadeAudioIn( float timer )
    {
        float start = 0;
        float end = defaultVolume;
        float i = 0;
        // i is progress from 0 to 1 and grows by deltaTime/fadeTime each step. Mathf.Lerp clamps
        // it, so the final step lands exactly on defaultVolume.
        float step = 1 / timer;
        while (i <= 1)
        {
            i += step * Time.deltaTime;
            audioToBeFadedIn.volume = Mathf.Lerp(start, end, i);
            yield return new WaitForSeconds(step * Time.deltaTime);
        }
 
    }
	
	// Use this for initialization
	void Start () 
    {
        audioToBeFadedIn = GetComponent<AudioSource>();
        defaultVolume = audioToBeFadedIn.volume;

        audioToBeFadedIn.volume = 0;
        StartCoroutine( FadeAudioIn( fadeTime ) );

	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
