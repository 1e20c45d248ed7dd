using UnityEngine;

// A prisoner or escorted civilian (tag CivilianSoldier). Once freed (StartFollowSoldiers) it follows the nearest soldier,
// or, when others freed before it already do, the last of them, so that they walk in a line. When it reaches the level
// end, LevelEndCheck sends it to the end point (EndFollowingAndGoToEndPoint); there it is in the end point (isInEndPoint).
public class CharacterCivilianSoldier : CharacterCivilian
{
	[HideInInspector]
	public GameObject targetToFollow;
	[HideInInspector]
	public bool isFollowOtherCivilian;
	[HideInInspector]
	public bool isTriggeredToGoEndPoint;
	
	public float followDistance = 6f;			// it stops this close to whom it follows
	public float followPathCooldown = 1f;		// seconds between two searches of the way to whom it follows
	public float endPointDistance = 3f;			// this close to the end point it is there
	
	private bool isFollowing;
	private float followPathCooldownCounter;
	private Transform endPoint;
	
	public void StartFollowSoldiers()
	{
		if (isDead || isFollowing || isTriggeredToGoEndPoint)
			return;
		
		isFollowing = true;
		FindNewSoldierToFollow();
		
		// Join the end of the line of civilians following the same soldier
		GameObject[] civilians = GameObject.FindGameObjectsWithTag("CivilianSoldier");
		for (int count = 0; targetToFollow != null && count < civilians.Length; count++)
		{
			GameObject follower = null;
			for (int i = 0; i < civilians.Length; i++)
			{
				CharacterCivilianSoldier civilian = civilians[i].GetComponent<CharacterCivilianSoldier>();
				if (civilian != null && civilian != this && !civilian.isDead && civilian.isFollowing && civilian.targetToFollow == targetToFollow)
				{
					follower = civilians[i];
					break;
				}
			}
			if (follower == null)
				break;
			
			SetNewCivilianToFollow(follower);
		}
	}
	
	public void FindNewSoldierToFollow()
	{
		targetToFollow = null;
		isFollowOtherCivilian = false;
		
		float nearestDistance = float.MaxValue;
		GameObject[] soldiers = GameObject.FindGameObjectsWithTag("Soldier");
		for (int i = 0; i < soldiers.Length; i++)
		{
			CharacterBase soldier = soldiers[i].GetComponent<CharacterBase>();
			if (soldier != null && !soldier.isDead)
			{
				float distance = Vector3.Distance(myTransform.position, soldiers[i].transform.position);
				if (distance < nearestDistance)
				{
					nearestDistance = distance;
					targetToFollow = soldiers[i];
				}
			}
		}
		
		followPathCooldownCounter = 0;
	}
	
	public void SetNewCivilianToFollow(GameObject civilian)
	{
		if (civilian == null)
		{
			FindNewSoldierToFollow();
			return;
		}
		
		targetToFollow = civilian;
		isFollowOtherCivilian = true;
		followPathCooldownCounter = 0;
	}
	
	public void EndFollowingAndGoToEndPoint()
	{
		isFollowing = false;
		targetToFollow = null;
		isFollowOtherCivilian = false;
		
		GameObject levelEnd = GameObject.FindGameObjectWithTag("LevelEnd");
		if (levelEnd != null)
		{
			endPoint = levelEnd.transform;
			MoveTo(endPoint.position);
		}
	}
	
	protected override void FixedUpdate()
	{
		if (!isDead)
		{
			if (isFollowing)
			{
				Follow();
			}
			else if (endPoint != null && !isInEndPoint && Vector3.Distance(myTransform.position, endPoint.position) < endPointDistance)
			{
				isMoving = false;
				isInEndPoint = true;
			}
		}
		
		base.FixedUpdate();
	}
	
	private void Follow()
	{
		if (targetToFollow == null)
		{
			FindNewSoldierToFollow();
			if (targetToFollow == null)
			{
				isMoving = false;
				return;
			}
		}
		
		if (Vector3.Distance(myTransform.position, targetToFollow.transform.position) <= followDistance)
		{
			isMoving = false;
			return;
		}
		
		followPathCooldownCounter -= Time.fixedDeltaTime;
		if (!isMoving || followPathCooldownCounter <= 0)
		{
			followPathCooldownCounter = followPathCooldown;
			MoveTo(targetToFollow.transform.position);
		}
	}
	
	private void MoveTo(Vector3 target)
	{
		if (seeker == null)
			return;
		
		SetMovementTarget(target);
		seeker.StartPath(myTransform.position, target, MyCompleteFunction);
		isMoving = true;
	}
}
