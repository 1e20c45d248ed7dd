// Stand-in for EZ GUI (Above and Beyond Software): EZScreenPlacement, which places an object relative to the screen.
// When it starts it puts the object at screenPos on its camera's screen, as EZ GUI's default alignment reads it: x pixels
// from the left edge, y pixels from the top edge (up, so below the top is negative), z in front of the camera.
using UnityEngine;

public class EZScreenPlacement : MonoBehaviour
{
	public Camera renderCamera;
	public Vector3 screenPos = Vector3.forward;
	protected bool m_started;

	protected virtual void Start()
	{
		m_started = true;
		transform.position = renderCamera.ScreenToWorldPoint(new Vector3(screenPos.x, renderCamera.pixelHeight + screenPos.y, screenPos.z));
	}

	public bool IsStarted()
	{
		return m_started;
	}

	public void SetCamera(Camera c)
	{
		renderCamera = c;
	}

	public void UpdateDependents()
	{
	}
}
