/*
 * Makes an animal chase and attack the first "Soldier"-tagged object found at Start. FixedUpdate
 * requests a new A* path from the Seeker every cooldownToGetNewPath seconds and walks it in Run
 * mode. Update checks the distance every attackCooldown seconds and switches to Attack when close;
 * reaching the path's end does the same. FireAttack either strikes the soldier (Charge) or
 * launches an egg grenade (Bomber); WaitToStartMove then idles for attackIdleTime and returns to
 * Run. With no soldier at Start, none of this chase logic runs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Pathfinding;

public class AngryChicken : AnimalBase
{
	public float attackCooldown = 1.5f;
	public float attackDistance = 6.0f;
	public float hitDistance = 3.0f;
	public float attackIdleTime = 2.5f;
	/// <summary>
	/// Guards Attack mode so FireAttack runs once per attack; WaitToStartMove sets it back.
	/// </summary>
	private bool canFireAttack = true;
	public float grenadePhysicalForce = 15.0f;
	public float waitTimeToLayEgg = 1.0f;
	private float attackCooldownCounter;
	public AngryChickenType angryChickenType;
	private float tempDistance;
	private GameObject target;
	public float astarSpeed = 300;
	public float nextWaypointDistance = 3;
	public float cooldownToGetNewPath = 1.0f;
	public Transform grenadePrefab;
	private CharacterSoldier characterSoldier;
	
	public enum AngryChickenType
	{
		Charge = 0,
		Bomber = 1
	}
	
	protected Seeker seeker;
	public Path path;
	protected int currentWaypoint = 0;    
	private float cooldownToGetNewPathCounter;
	
	protected override void Start ()
	{
		target=GameObject.FindGameObjectWithTag("Soldier");
		if(target!=null){
			characterSoldier=target.GetComponent<CharacterSoldier>();
		}
		//Lets cache some components.
		seeker = GetComponent<Seeker>();
		cooldownToGetNewPathCounter=cooldownToGetNewPath;
		base.Start();
		//Start a new path to the target position, the result goes to MyCompleteFunction
		GetNewPath();
		// Run and Attack are handled here; AnimalBase's FixedUpdate only acts on Idle, Walk and
		// Scary.
		animalMode=AnimalMode.Run;
		animation.wrapMode=WrapMode.Loop;
		animation["attack"].wrapMode=WrapMode.Once;
		animation["attack"].layer=1;
		animation["lay_egg"].wrapMode=WrapMode.Once;
		animation["lay_egg"].layer=1;
	}
	
	
	protected override void Update ()
	{
		if(target!=null){
			// Distance is sampled only when the counter runs out, so with the default 1.5 s a
			// nearby soldier may be noticed up to 1.5 s late.
			if(attackCooldownCounter<=0){
				attackCooldownCounter=attackCooldown;
				tempDistance=Vector3.Distance(myTransform.position,target.transform.position);
				if(tempDistance<attackDistance){
					animalMode=AnimalMode.Attack;
					
				}
			}else{
				attackCooldownCounter-=Time.deltaTime ;
			}
		}
		base.Update();
	}
	
	protected override void FixedUpdate()
	{
		if(target!=null){
			if(cooldownToGetNewPathCounter<=0){
				cooldownToGetNewPathCounter=cooldownToGetNewPath;
				GetNewPath();
			}else{
				// Time.deltaTime inside FixedUpdate gives the fixed step length.
				cooldownToGetNewPathCounter-=Time.deltaTime;
			}
			switch(animalMode){
				case AnimalMode.Run:
					animation.CrossFade("run");
					Run ();
					break;
				case AnimalMode.Attack:
					if(canFireAttack){
						FireAttack ();
					}
					break;
			}
		}
		base.FixedUpdate();
	}
	
	//Call this function to start calculating a path
	private void GetNewPath ()
	{
		if(target!=null){
			// Clearing path makes Run do nothing until MyCompleteFunction delivers the new path.
			path = null;
			seeker.StartPath (myTransform.position,target.transform.position,MyCompleteFunction);
			currentWaypoint=0;
		}
	}
	
	private void Run ()
	{
		//No sense in continuing if there is no path or the end of path is reached
		if (path == null)
			return;
		// The end of the path counts as arrival: switch to Attack and store the distance for
		// Charge's hit test.
		if (currentWaypoint >= path.vectorPath.Length) {
			currentWaypoint=0;
			animalMode=AnimalMode.Attack;
			tempDistance=Vector3.Distance(myTransform.position,target.transform.position);
			return;
		}else{
			Vector3 dir=(path.vectorPath[currentWaypoint]-myTransform.position).normalized;
			// Step length is astarSpeed*fixedDeltaTime*0.025: with 300 and a 0.02 s step, that is
			// 0.15 units per step.
			dir*=astarSpeed*Time.fixedDeltaTime;
			
			if(currentWaypoint<path.vectorPath.Length-1){
				Vector3 lookPosition=path.vectorPath[currentWaypoint+1];
				// Looks at the next waypoint with Y flattened, so the body only turns about the
				// vertical axis.
				lookPosition.y=myTransform.position.y;
				myTransform.LookAt(lookPosition);
			}

			myTransform.Translate(dir*0.025f,Space.World);
		}
			
		//Check if we are close enough to the next waypoint
		//If we are, proceed to follow the next waypoint
		if (Vector3.Distance (myTransform.position, path.vectorPath[currentWaypoint]) < nextWaypointDistance) {
				currentWaypoint++;
				return;
		}
	}
	
	public void MyCompleteFunction (Path p) {
		// A failed path is dropped; GetNewPath already cleared path, so the chicken stands still
		// until the next request.
		if (p.error==false) {
			path = p;
			//Reset the waypoint counter
			currentWaypoint = 0;
		}
	}
	
	private void FireAttack()
	{
		canFireAttack=false;
		switch(angryChickenType){
		case AngryChickenType.Charge:
			animation.CrossFade("attack",0.001f);
			// Uses tempDistance from the last distance check, so the hit test reflects where the
			// soldier was at that moment.
			if(tempDistance<hitDistance){
				characterSoldier.HitCharacter(1.0f,myTransform,true,myTransform.position,200,200,false,CountAreaDamage.DamageType.AngryChicken);
			}
			break;
		case AngryChickenType.Bomber:
			myTransform.LookAt(target.transform);
			// Turning 180 degrees puts the chicken's back to the soldier; the egg then launches
			// along its local -Z, toward the soldier.
			myTransform.Rotate(new Vector3(0,180,0),Space.Self);
			animation.CrossFade("lay_egg");
			StartCoroutine(WaitToLayEgg(waitTimeToLayEgg));
			break;
		}
		
		StartCoroutine(WaitToStartMove(attackIdleTime));
	}
	
	IEnumerator WaitToStartMove(float seconds)
	{
		animation.CrossFade("attack_idle");
		yield return new WaitForSeconds(seconds);
		canFireAttack=true;
		animalMode=AnimalMode.Run;
	}
	
	IEnumerator WaitToLayEgg(float seconds)
	{
		yield return new WaitForSeconds(seconds);
		// grenadePrefab needs a Rigidbody; the torque about Y spins it as it flies.
		Transform grenade=(Transform)Instantiate(grenadePrefab,myTransform.position,myTransform.rotation);
		grenade.rigidbody.velocity=grenade.TransformDirection(new Vector3(0,0,-grenadePhysicalForce));
		grenade.rigidbody.AddTorque(Vector3.up*1000);
	}
}
