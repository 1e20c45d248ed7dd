// Stand-in for Unity Standard Assets' water (Water4 PlanarReflection): the layers the water reflects. Nothing is drawn.
using UnityEngine;

public class PlanarReflection : MonoBehaviour
{
	public LayerMask reflectionMask;
}
