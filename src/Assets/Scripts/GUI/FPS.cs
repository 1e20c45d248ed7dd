/*
 * Shows a frame rate in the attached GUIText, refreshed every updateInterval seconds; it is
 * removed in Awake when destroyFPSText is set.
 */
using UnityEngine;

public class FPS : MonoBehaviour {
    public bool destroyFPSText;
    public float updateInterval = 0.5f;

    private float accum;
    private int frames;
    private float timeleft;

    void Awake () {
        if(destroyFPSText){
            Destroy(gameObject);
        }
    }

    void Start () {
        if(!guiText){
            enabled = false;
            return;
        }
        transform.position = new Vector3(0.8f, 1.0f, 0.0f);
        timeleft = updateInterval;
    }

    void Update () {
        timeleft -= Time.deltaTime;
        // Each frame adds timeScale/deltaTime: 30 frames at 1/60 s with scale 1 average to 60.00.
        accum += Time.timeScale / Time.deltaTime;
        frames++;

        if(timeleft <= 0.0){
            guiText.text = "" + (accum / frames).ToString("f2");
            timeleft = updateInterval;
            accum = 0.0f;
            frames = 0;
        }
    }
}
