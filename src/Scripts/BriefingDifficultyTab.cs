/*
 * Makes sibling tabs act as a radio group over BriefingMenu.selectedDifficultyLevel. Releasing a
 * tab stores its id and sets every sibling tab with another id to NORMAL, while LateUpdate keeps
 * the tab whose id matches the stored level ACTIVE.
 */
using UnityEngine;

public class BriefingDifficultyTab : MonoBehaviour {

    public int id;
    bool setActive = false;
    BriefingMenu controlScript;

    // Use this for initialization
    void Start() {

        // BriefingMenu is found four levels up under BriefingInit, so each tab must sit at that
        // depth.
        controlScript = transform.parent.parent.parent.parent.FindChild("BriefingInit").GetComponent<BriefingMenu>();
        GetComponent<UIActionBtn>().SetInputDelegate(this.ButtonInputDelegate);

    }

    void LateUpdate(){
        if (id == controlScript.selectedDifficultyLevel) {
            setActive = true;
            GetComponent<UIActionBtn>().SetControlState(UIButton.CONTROL_STATE.ACTIVE);
        }
    }

    void Update() {
    }

    void ButtonInputDelegate(ref POINTER_INFO ptr) {

        if (ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE) {
            controlScript.selectedDifficultyLevel = id;

            Transform parent = transform.parent;
            for (int i = 0; i < parent.GetChildCount(); i++) {
                if (parent.GetChild(i).GetComponent<BriefingDifficultyTab>() != null) {
                    if (id != parent.GetChild(i).GetComponent<BriefingDifficultyTab>().id) {
                        parent.GetChild(i).GetComponent<UIActionBtn>().SetControlState(UIButton.CONTROL_STATE.NORMAL);
                    }
                }
            }
        }
    }
}
