// Stand-in for EZ GUI (Above and Beyond Software): EZScreenPlacement, which places an object relative to the screen,
// and the game's copies of it under other names (KukScreenPlacement, IxmetecScreenPlacement). Objects stay where the scene put them.
using UnityEngine;

public class EZScreenPlacement : MonoBehaviour
{
	public Camera renderCamera;
	protected bool m_started;

	protected virtual void Start()
	{
		m_started = true;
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

public class KukScreenPlacement : EZScreenPlacement
{
}

public class IxmetecScreenPlacement : EZScreenPlacement
{
}
