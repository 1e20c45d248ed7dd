/*
 * Runs the chapter intro scene: fills the header and name from TextManager keys ending in
 * chapterIntroNumber, adds letterbox bars, pulls this object back so the background fits, then
 * leaves when the fade clip ends or on a press after one second. After chapter4_intro it loads
 * Credits, otherwise Briefing; skipActivated lets only one load start.
 */
using UnityEngine;
using System.Collections;

public class ChapterIntro : MonoBehaviour {
  public Transform border;
  private Transform topBorder;
  private Transform bottomBorder;
  public Transform backgroundImage;
  public Transform blackFade;
  private bool skipActivated = false;
  private float aspectRatio = 2.39f;
  public int chapterIntroNumber = 1;

  #region standard methods
  void Update() {
    if (Time.timeSinceLevelLoad > 1f) {
      if (Input.touchCount > 0 || Input.anyKey) {
        if (!skipActivated) {
          SkipToNext();
        }
      }
    }
  }

  void Start() {
    GameObject.Find("Text").transform.FindChild("Text1/Header").GetComponent<SpriteText>().Text = TextManager.GetText("CHAPTER_INTRO_HEADER_" + chapterIntroNumber);
    GameObject.Find("Text").transform.FindChild("Text1/Name").GetComponent<SpriteText>().Text = TextManager.GetText("CHAPTER_INTRO_NAME_" + chapterIntroNumber);

    topBorder = (Transform)Object.Instantiate(border, new Vector3(0.5f, 0.5f, 0f), border.rotation);
    bottomBorder = (Transform)Object.Instantiate(border, new Vector3(0.5f, 0.5f, 0f), border.rotation);

    Rect inset = topBorder.guiTexture.pixelInset;
    inset.width = Screen.width + 20;
    // Each bar fills half the height left by a 2.39 image of that width, plus overlap: at
    // 1920x1080 the width is 1940, the height (1080 - 811.7) * 0.5 + 10 = 144.2, and the top bar
    // spans 400.9 to 545 above centre, 5 pixels past the edge.
    inset.height = ((float)Screen.height - inset.width / aspectRatio) * 0.5f + 10;
    inset.x = inset.width * -.5f;
    inset.y = inset.height * -.5f;
    inset.y += Screen.height * .5f - inset.height * .5f + 5;
    topBorder.guiTexture.pixelInset = inset;


    inset.y = inset.height * -.5f;
    inset.y -= (Screen.height * .5f - inset.height * .5f + 5);
    bottomBorder.guiTexture.pixelInset = inset;

    Vector3 farPlanePoint = transform.position;

    // Shifts z by the gap between the current distance to the background and the distance at which
    // the view width, from the vertical fov and screen aspect, shows 90% of the background's
    // width.
    farPlanePoint.z = farPlanePoint.z - ((backgroundImage.collider.bounds.size.x * 0.5f * 0.9f / Mathf.Tan(Mathf.Deg2Rad * (Camera.mainCamera.fov * 0.5f))) * ((float)Screen.height / (float)Screen.width) - Vector3.Distance(transform.position, backgroundImage.position));
    transform.position = farPlanePoint;


    StartCoroutine(WaitToChangeLevel(blackFade.animation["chapter_intro_fade"].length));
  }

  private void SkipToNext() {
    if (skipActivated) {
      return;
    }
    skipActivated = true;
    if (Application.loadedLevelName == "chapter4_intro") {
      Application.LoadLevel("Credits");

    } else {
      Application.LoadLevel("Briefing");
    }
  }

  #endregion
  #region private methods

  private IEnumerator WaitToChangeLevel(float seconds) {
    yield return new WaitForSeconds(seconds);
    SkipToNext();

  }
  #endregion
}
