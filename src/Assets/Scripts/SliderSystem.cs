/*
 * Drives a horizontal carousel: dragging with the mouse moves the object sideways, and on release
 * a swipe steps the selection one child left or right and tweens there with iTween. When the tween
 * ends, TransitionComplete snaps the object back so the middle child is centred and relabels every
 * child. The same children are reused while their labels scroll through itemCount values without
 * end, and globalSelector carries the logical position across these resets.
 */
using UnityEngine;
using System.Collections;
public class SliderSystem : MonoBehaviour
{
    /// <summary>
    /// Per-frame pixel movement that counts as a swipe; it is also used as the tween speed.
    /// </summary>
    const int DELTA_BOUND = 15;
    int currentSelection = 0;
    Vector3 lastPoint, startPoint, mouseStart, mouseDelta;
    bool isButtonDown = false;
    int globalSelector =0;
    bool isInfinitive = true;
    int itemCount = 8;

    ArrayList listItems;
    // Use this for initialization
    void Start()
    {
        int childCount = transform.GetChildCount();
        listItems = new ArrayList();
        for (int i = 0; i < childCount; i++)
        {
            listItems.Add(transform.GetChild(i));
        }
        listItems.Sort(new StructComparer());
        globalSelector = 0;
        if (isInfinitive == true)
        {
            // Centres the middle child by moving the parent to minus its local x, e.g. 5 children
            // give index 2.
            currentSelection = childCount / 2;
            float newX = -((Transform)listItems[currentSelection]).localPosition.x;
            Vector3 newVec = new Vector3(newX, transform.position.y, transform.position.z);
            transform.position = newVec;
        }
        TransitionComplete();
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            isButtonDown = true;
            lastPoint = Input.mousePosition;
            mouseStart = lastPoint;
            // The parent position that centres the current child; it is the tween target when the
            // release is not a swipe.
            startPoint = -((Transform)listItems[currentSelection]).localPosition;
        }
        if (isButtonDown == true)
        {
            Vector3 dDelta = Input.mousePosition - lastPoint;
            if (dDelta.x != 0)
            {
                // Keeps the last non-zero frame movement, so a drag that stops before release
                // still counts by its final motion.
                mouseDelta = dDelta;
            }
            dDelta.y = 0;
             // Converts the pixel delta to world units by projecting it and the screen origin to
             // the depth of the z=0 plane and subtracting.
             Vector3 deltaPos = (Camera.main.ScreenToWorldPoint(new Vector3(dDelta.x, 0, -Camera.main.transform.position.z)) - Camera.main.ScreenToWorldPoint(new Vector3(0, 0, -Camera.main.transform.position.z)));
            transform.position += deltaPos;
            lastPoint = Input.mousePosition;
        }
        if (Input.GetMouseButtonUp(0))
        {
            isButtonDown = false;
            // A left swipe is a fast last frame or a total leftward drag of over a quarter of the
            // screen width; a right swipe needs a third.
            if (mouseDelta.x < -DELTA_BOUND || mouseStart.x - lastPoint.x > Screen.width / 4)
            {
                if (currentSelection < transform.transform.GetChildCount() - 1)
                {
                    currentSelection++;
                    globalSelector++;
                    // The target x moves 12 units per step, e.g. selection 3 gives x = -36.
                    startPoint.x = -currentSelection * 12;
                }
            }
            else
                if (mouseDelta.x > DELTA_BOUND || lastPoint.x - mouseStart.x > Screen.width / 3)
                {
                    if (currentSelection >= 1)
                    {
                        currentSelection--;
                        globalSelector--;
                        startPoint.x = -currentSelection * 12;
                    }
                }
            iTween.MoveTo(gameObject, iTween.Hash(
              "x", startPoint.x,
              "easeType", "easeOutBounce",
              "speed", DELTA_BOUND,
              "oncomplete", "TransitionComplete" ));
        }
        if (globalSelector < 0)
        {
            globalSelector = itemCount+ globalSelector;
        }
        if (globalSelector > itemCount)
        {
            globalSelector = globalSelector - itemCount;
        }
    }
    void TransitionComplete()
    {
        currentSelection = transform.GetChildCount()/2;
        float newX = -((Transform)listItems[currentSelection]).localPosition.x;
        Vector3 newVec = new Vector3(newX, transform.position.y, transform.position.z);
        transform.position = newVec;
        for (int i = 0; i < transform.GetChildCount(); i++)
        {
            int global = 1;
            // The label for child i is globalSelector - 2 + i wrapped into 0..itemCount-1; with
            // globalSelector 0 and 8 items the labels start 6, 7, 0, 1.
            global =  globalSelector - 2 + i;
            if (global > itemCount - 1)
            {
                global -= itemCount;
            }
            if (global < 0)
            {
                global = itemCount + global;
            }
            TextMesh label = ((Transform)listItems[i]).GetChild(0).gameObject.GetComponent<TextMesh>();
            label.text = global.ToString();
        }
    }
}
