/*
 * Marker component with no fields or behaviour.
 */
using UnityEngine;

public class TouchRaycastCollider : MonoBehaviour 
{
}
