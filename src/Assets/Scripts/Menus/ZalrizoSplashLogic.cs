/*
 * Plays the splash movie and its audio, then every frame checks the movie texture and loads scene
 * start_2 once it stops playing.
 */
using UnityEngine;

public class ZalrizoSplashLogic : MonoBehaviour {
  public GameObject video;

  #region standard methods
  void Start() {
    // Play movie
    ((MovieTexture)video.renderer.material.mainTexture).Play();
    video.audio.Play();
  }

  void Update() {
    if (((MovieTexture)video.renderer.material.mainTexture).isPlaying) {
      return;
    } else {
      // Load the next level
      Application.LoadLevel("start_2");
    }
  }
  #endregion
}
