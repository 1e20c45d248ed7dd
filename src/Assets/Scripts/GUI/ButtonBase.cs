/*
 * Each frame, on a left mouse press, casts a ray from the main camera through the cursor and adds
 * 742 command points if the first hit object's name matches this object's name.
 */
using UnityEngine;

public class ButtonBase : MonoBehaviour {

    void Start() {

    }

    void Update() {
        if (Input.GetMouseButtonDown(0)) {
            RaycastHit RCH = new RaycastHit();
            Ray RayCast = Camera.main.ScreenPointToRay(Input.mousePosition);
            // The hit is matched by name, not by object, so any collider whose transform has the
            // same name also triggers the points.
            if (Physics.Raycast(RayCast, out RCH, GameSettings.clickHitAccuracy)) {
                if (transform.name == RCH.transform.name) {
                    CommandPoints.AddCommandPoints(742);
                }
            }
        }
    }
}
