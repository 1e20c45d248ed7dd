/*
 * Keeps the credits music alive across scene loads, then fades it out and destroys it. The fade
 * starts 2 s before the clip ends, or when a scene other than Credits loads. isKilled lets only
 * the first of these triggers start the fade.
 */
using UnityEngine;
using System.Collections;

public class CreditsAudioFadeOut : MonoBehaviour {
    private AudioSource creditsMusic;
    private float defaultVolume;
    private bool isKilled;
    public float fadeTimeFast = 1.0f;
	
	// Use this for initialization
	void Awake () {
        DontDestroyOnLoad(this);
	}

    void Start(){
        creditsMusic = GetComponent<AudioSource>();
        this.defaultVolume = creditsMusic.volume;
    }
	
	// Update is called once per frame
	void Update () {
        if (!isKilled && ((creditsMusic.time + 2) > creditsMusic.clip.length))
        {
            this.isKilled = true;
            StartCoroutine(FadeAudioOutAndDestroy(fadeTimeFast));
        }
	}
    void OnLevelWasLoaded(int level){
        if (!isKilled && Application.loadedLevelName != "Credits")
        {
            this.isKilled = true;
            StartCoroutine(FadeAudioOutAndDestroy(fadeTimeFast));
        }
    }
    private IEnumerator FadeAudioOutAndDestroy(float timer)
    {
        float start = this.defaultVolume;
        float end = 0.0f;
        float i = 0.0f;
        // i rises by deltaTime/timer on each pass, so with timer 1 the volume falls from its
        // starting level to 0 over about one second; Lerp clamps i at 1.
        float step = 1.0f / timer;
        while (i <= 1.0f)
        {
            i += step * Time.deltaTime;
            creditsMusic.volume = Mathf.Lerp(start, end, i);
            yield return new WaitForSeconds(step * Time.deltaTime);
        }
        Destroy(gameObject);
    }
}
