/*
 * Runs the chapter select menu for three chapters of ten levels. Start reopens the last chapter
 * chosen, then greys and disables chapters locked by MenuProperties.levelProgress. Choosing a
 * chapter restyles the ten level buttons from that chapter's stars, and a level button starts its
 * level as a single mission through the Briefing scene.
 */
using UnityEngine;

public class ChapterSelect : MonoBehaviour {
  private int selectedChapter;
  /// <summary>
  /// Static, so the last chapter outlives this component; it only ever holds 0 to 3, and 0 or 1
  /// both open chapter 1.
  /// </summary>
  private static int rememberSelectedChapter = 0;
  private Vector3 lockedScale = new Vector3(1.2952381f, 2f, 2f);

  #region standard methods
  void Start() {
    if (rememberSelectedChapter < 2) {
      SelectChapter1();
    } else if (rememberSelectedChapter == 2) {
      SelectChapter2();
    } else if (rememberSelectedChapter == 3) {
      SelectChapter3();
    }
    DisableChapterButtons();
  }

  private void DisableChapterButtons() {
    if (MenuProperties.levelProgress == 1) {
      transform.FindChild("Chapter1").GetComponentInChildren<SpriteText>().Color = new Color(0.5f, 0.5f, 0.5f);
      transform.FindChild("Chapter1").GetComponent<UIActionBtn>().SetControlState(UIButton.CONTROL_STATE.DISABLED);
      transform.FindChild("Chapter1/Lock").transform.localScale = lockedScale;
    }

    // Chapter 2+i stays locked while levelProgress - 2 < 10*(i+1), so chapter 2 below 12 and
    // chapter 3 below 22; levelProgress 12 opens chapter 2 but not 3.
    for (var i = 0; i < 2; ++i) {
      if (MenuProperties.levelProgress - 2 < 10 * (i + 1)) {
        transform.FindChild("Chapter" + (2 + i)).GetComponentInChildren<SpriteText>().Color = new Color(0.5f, 0.5f, 0.5f);
        transform.FindChild("Chapter" + (2 + i)).GetComponent<UIActionBtn>().SetControlState(UIButton.CONTROL_STATE.DISABLED);
        transform.FindChild("Chapter" + (2 + i) + "/Lock").transform.localScale = lockedScale;
      }
    }
  }
  #endregion
  #region change chapter

  private void ChangeChapter() {
    string t = "Level_";
    string t2 = "_button";
    string t3 = "Level_button_";
    for (int i = 1; i < 11; ++i) {
      GameObject go = GameObject.Find(t + i.ToString() + t2);
      // Stars use a zero-based index over all levels, the label is one-based: chapter 2, button 3
      // reads index 12, shows 13 and loads ChapterSelect/Level_button_2_<stars>; levels with no
      // stars are disabled.
      string data = "ChapterSelect/" + t3 + selectedChapter.ToString() + "_" + MenuProperties.GetLevelStars((selectedChapter - 1) * 10 + (i - 1)).ToString();
      go.renderer.material = (Material)Resources.Load(data);
      go.transform.Find("Number").GetComponent<SpriteText>().Text = (i + ((selectedChapter - 1) * 10)).ToString();


      if (MenuProperties.GetLevelStars((selectedChapter - 1) * 10 + (i - 1)) < 1) {
        go.GetComponent<UIActionBtn>().SetControlState(UIButton.CONTROL_STATE.DISABLED);
        go.transform.Find("Number").GetComponent<ChapterSelectNumber>().UseFadedNumber();
      } else {
        go.GetComponent<UIActionBtn>().SetControlState(UIButton.CONTROL_STATE.NORMAL);
        go.transform.Find("Number").GetComponent<ChapterSelectNumber>().UseNormalNumber();
      }


    }
  }

  public void SelectChapter1() {
    // Returning on a repeat choice avoids reloading ten materials; selectedChapter starts at 0, so
    // the first call from Start always redraws.
    if (selectedChapter == 1) {
      return;
    }
    selectedChapter = 1;
    rememberSelectedChapter = 1;
    ChangeChapter();
  }

  public void SelectChapter2() {
    if (selectedChapter == 2) {
      return;
    }
    selectedChapter = 2;
    rememberSelectedChapter = 2;
    ChangeChapter();
  }

  public void SelectChapter3() {
    if (selectedChapter == 3) {
      return;
    }
    selectedChapter = 3;
    rememberSelectedChapter = 3;
    ChangeChapter();
  }

  #endregion
  #region public methods

  private void LoadChapterLevel(int level) {
    MenuProperties.pushMenu("ChapterSelect");
    // Turns the one-based button number into a campaign level number: chapter 3, Level4 gives 24.
    if (selectedChapter == 2) {
      level += 10;
    } else if (selectedChapter == 3) {
      level += 20;
    }

    // With isSingleMission set, LevelSoldiersBriefing.Awake keeps this nextLevel instead of
    // replacing it with campaignProgress.
    MenuProperties.isSingleMission = true;
    MenuProperties.nextLevel = level;
    GameObject.FindGameObjectWithTag("LevelLoader").GetComponent<LevelLoad>().Load("Briefing", 0);
  }

  public void Level1() {
    LoadChapterLevel(1);
  }

  public void Level2() {
    LoadChapterLevel(2);
  }

  public void Level3() {
    LoadChapterLevel(3);
  }

  public void Level4() {
    LoadChapterLevel(4);
  }

  public void Level5() {
    LoadChapterLevel(5);
  }

  public void Level6() {
    LoadChapterLevel(6);
  }

  public void Level7() {
    LoadChapterLevel(7);
  }

  public void Level8() {
    LoadChapterLevel(8);
  }

  public void Level9() {
    LoadChapterLevel(9);
  }

  public void Level10() {
    LoadChapterLevel(10);
  }
  #endregion
}
