using UnityEngine;

// Scale animation of a button (AnimateButton holds a reference to it; nothing drives it yet).
public class AnimateScale : MonoBehaviour {
}
