/*
 * Stretches a bar along x every frame. Scale is size × 6.1 and x position is 5 × that − 4, so size
 * 1 gives scale 6.1 at x 26.5, and size 0 gives scale 0 at x −4.
 */
using UnityEngine;

public class BarSize : MonoBehaviour {

    public float size ;
    private float zoom;

    void Start() {
        zoom = 6.1f;
    }

    public void SetColor(Color c) {
        transform.renderer.material.SetColor("_Color", c);
    }
	// Update is called once per frame
	void Update () {
        Vector3 newPosition = transform.localPosition;
        newPosition.x = 5 * size * zoom - 4;
        transform.localPosition = newPosition;

        Vector3 newScale = transform.localScale;
        newScale.x = size * zoom ;
        transform.localScale = newScale;
	}
}
