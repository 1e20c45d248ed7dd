/*
 * Checks, once per cooldown period, whether a target character has come within stopDistance of
 * this object, and sets the protected isTriggered flag for subclasses to act on. Nothing runs
 * until SetTargetCharacter has given a target and ActivateCheckPoint has set isActive. The base
 * class never clears either flag.
 */
using UnityEngine;

public class CheckPointTriggerBase : MonoBehaviour
{
	protected Transform myTransform;
	protected Transform targetCharacter;
	protected bool isActive = false;
	protected bool isTriggered = false;
	public float waitTime = 0.0f;
	private float cooldownCounter = 0.0f;
	
	public float stopDistance = 2.0f;
	public float cooldown = 1.0f;
	
	public bool showGizmo = true;
	
	private void Awake ()
	{
		myTransform = transform;
	}
	
	private void Start ()
	{
		// A random start between 0 and 1 spreads the first distance check of different checkpoints
		// over time.
		cooldownCounter = Random.value;
	}
	
	public virtual void Update ()
	{
		if (targetCharacter == null) {
			return;
		}
		
		if (isActive) {
			// With cooldown 1 and stopDistance 2, the distance is tested about once a second, and
			// the flag is set only while the target is under 2 units away.
			if (cooldownCounter <= 0) {
				cooldownCounter = cooldown;
				
				if (Vector3.Distance(targetCharacter.position, myTransform.position) < stopDistance) {
					isTriggered = true;
				}
			} else {
				cooldownCounter -= Time.deltaTime;
			}
		}
	}
	
	public void SetTargetCharacter (Transform target)
	{
		targetCharacter = target;
	}
	
	public void ActivateCheckPoint ()
	{
		isActive = true;
	}
}
