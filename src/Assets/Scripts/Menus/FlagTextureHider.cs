/*
 * Shows this renderer only while hideBehindObject has a smaller x than this object; at equal x it
 * stays hidden.
 */
using UnityEngine;

public class FlagTextureHider : MonoBehaviour {
    public GameObject hideBehindObject;

    void Update () {
        if(hideBehindObject.transform.position.x < transform.position.x){
            renderer.enabled = true;
        }
        else{
            renderer.enabled = false;
        }
    }
}
