using UnityEngine;

/// <summary>
/// Flies a shadow prefab over a point in a straight line, then removes it.
/// </summary>
public class PlaneShadow : MonoBehaviour 
{
	public Transform planeShadowPrefab;
	private Vector3 startPointCorrection = new Vector3(240, 40, 120);
	private float planeFlyTime = 12.0f;
	
	public void DoPlaneShadow (Vector3 position) {
		// For a point P, the shadow starts at P + (240, 40, 120), faces P + (0, 40, 0), and moves
		// to P + (-240, 40, -120) over 12 seconds. So it crosses directly above the point at
		// height 40 and is destroyed when the move ends.
		Transform newPlaneShadow = (Transform)Instantiate(planeShadowPrefab, position + startPointCorrection, planeShadowPrefab.rotation);
		
		newPlaneShadow.LookAt(position + new Vector3(0, startPointCorrection.y, 0));
		
		iTween.MoveTo(newPlaneShadow.gameObject, position + new Vector3(-startPointCorrection.x, startPointCorrection.y, -startPointCorrection.z), planeFlyTime);
		Destroy(newPlaneShadow.gameObject, planeFlyTime);
	}
}
