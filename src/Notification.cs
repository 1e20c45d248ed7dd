/*
 * Drives one on-screen notification object. It starts at zero local scale and waits out delayTime.
 * After that, it acts each frame according to its placement type. Only Expand has behaviour here:
 * it sets scale to one, pins the position to followPosition, and destroys the object once
 * visibleTime has passed.
 */
using UnityEngine;

public class Notification : MonoBehaviour
{
	public Vector3 followPosition;
	public NotificationManager.NotificationType notificationType;
	private Vector3 startPosition;
	public float visibleTime;
	public float otherTimeOffset;
	public float endSpeed;
	
	public float yOffset;
	
	private float counter;
	
	private Vector3 position;

	private bool startPositionSet;
	public float delayTime;
	private float delayTimeCounter;
	public NotificationPlacementType notificationPlacementType;
	
	public enum NotificationPlacementType
	{
		Expand,
		FollowPosition,
		SlideLeftToRight,
		ScaleOutIn,
		Static
	
	}
	
	void Awake()
	{
	}
	
	
	void Start ()
	{
		transform.localScale = new Vector3(0,0,0);
		startPosition = transform.position;
		delayTimeCounter = delayTime;
	}
	
	void Update ()
	{
		// The counter starts at delayTime, and the test uses >=, so even a zero delay holds
		// placement back for one frame.
		if(delayTimeCounter >= 0)
		{
			delayTimeCounter -= Time.deltaTime;
			return;
		}
		InstanceNotificationType();
	}
	
	void InstanceNotificationType()
	{
		switch(notificationPlacementType)
		{
			case NotificationPlacementType.Expand:
				ExpandNotification();
				break;
			// Static gets no per-frame work, and neither do FollowPosition, SlideLeftToRight or
			// ScaleOutIn, which have no case here.
			case NotificationPlacementType.Static:
				break;
		}
	}
	
	void ExpandNotification()
	{
		if(!startPositionSet)
		{
			startPositionSet = true;
			transform.localScale = new Vector3(1,1,1);
		}
		
		if(counter < visibleTime)
		{
			counter += Time.deltaTime;
			transform.position = followPosition;
		}
		else
		{
			Destroy (gameObject);
		}
	}
	
	
}
