using UnityEngine;

/// <summary>
/// The trigger point that gives a signal to the game controller if the soldier
/// has reached the point.
/// </summary>
public class TutorialPoint : MonoBehaviour
{
	//Is the point active
	private bool isActive;
	
	//Is the trigger processed
	private bool isTriggered;
	
	//The gate that will be opened upon entering the trigger
	public Transform gate;
	
	//The ring around the point which will have particles
	public Transform ring;
	
	//Shoudl the gizmo be shown
	public bool showGizmo = true;
	
	void Start()
	{
		
	}
	
	void Update()
	{
	
	}
	
	//Activates the point
	public void ActivatePoint()
	{
		if(!isActive)
		{
			isActive = true;
			
			// Both checks are needed because the ring and its emitter are optional.
			if(ring != null && ring.particleEmitter != null)
			{
				ring.particleEmitter.emit = true;
			}
		}
	}
	
	//Deactivates the point
	public void DeactivatePoint()
	{
		if(isActive)
		{
			isActive = false;
			
			if(ring != null && ring.particleEmitter != null)
			{
				ring.particleEmitter.emit = false;
			}
		}
	}
	
	void OnTriggerEnter(Collider other)
	{
		//Allow only one soldier to enter to the point
		//and only if the point is active
		if(isActive && !isTriggered)
		{
			isTriggered = true;
			// Needs an object tagged LevelEnd carrying BootCamp.
			GameObject.FindGameObjectWithTag("LevelEnd").transform.GetComponent<BootCamp>().NextTask();
			
			//Open the gate
			if(gate != null)
			{
				gate.GetComponent<GateManager>().OpenGate();
			}
		}
	}
}
