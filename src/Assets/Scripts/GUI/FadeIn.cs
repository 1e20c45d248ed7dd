/*
 * Fades a plane out by tinting it white at the current alpha and lowering alpha by deltaTime/speed
 * each frame, so speed is the fade time in seconds; at zero this object is destroyed.
 */
using UnityEngine;

public class FadeIn : MonoBehaviour {

  public Transform plane;
  public float speed = 1.0f;
  private float alpha = 1.0f;


  #region standard methods
  void Start() {

    alpha = 1.0f;
  }

  static public float expIn(float time, float start, float delta, float duration) {
    return delta * Mathf.Pow(2f, 10f * (time / duration - 1f)) + start;
  }

  void Update() {
    plane.transform.renderer.material.color = new Color(1f, 1f, 1f, alpha);
    alpha -= Time.deltaTime * (1f / speed);

    if (alpha < 0f) {
      alpha = 0f;
      Destroy(transform.gameObject);
    }
  }
  #endregion
}
