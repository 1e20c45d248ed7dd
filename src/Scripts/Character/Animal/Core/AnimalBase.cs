/*
 * Provides shared behaviour for animals built on Blink. While isActive, FixedUpdate alternates
 * Idle and Walk phases on a countdown; in Walk the animal moves straight at walkSpeed and picks a
 * new random heading when something lies ahead. HitAnimal subtracts hit points and shows a damage
 * effect on hits it survives. On the first lethal hit it plays a death effect and sound, hands the
 * body to CharacterCematery and removes it from raycasts and tag searches. Subclasses add modes
 * such as Run and Attack.
 */
using UnityEngine;
using System.Collections;

public class AnimalBase : Blink
{
	public bool isActive;
	protected AnimalMode animalMode;
	
	public float walkSpeed=5.0f;
    public float runSpeed=7.5f;
	
    public float idleTime=5.0f;
	public float walkTime=3.0f;

	public bool isDead;
	public bool isZombie;

	protected float modeCooldownCounter;
	
	public enum AnimalMode{
		Idle=0,
		Walk=1,
		Scary=2,
		Run=3,
		Attack=4,
	}

	public Transform damageEffect;
	public Transform dieEffect;
	private Health healt;
	public AudioClip[] dieAudioClips;
	public float destroyTimeAfterDeath;
	public CommandPoints.CommandPointsType commandPointsType;


	protected override void Start ()
	{ 
		// Animals start in Idle, the enum's zero value; the random extra 0–3 s keeps a group from
		// switching to Walk all at once.
		modeCooldownCounter=idleTime+Random.Range(0f,3f);
		healt=myTransform.GetComponent<Health>();
		base.Start();
	}
	
	protected override void FixedUpdate ()
	{
		if(isActive){
			switch(animalMode){
				case AnimalMode.Idle :
				ModeCooldownCounter();
					if(modeCooldownCounter<=0){
						modeCooldownCounter=walkTime;
						animalMode=AnimalMode.Walk;
						SetNewRandomDirection();
						animation.CrossFade("walk",0);
					}
					Idle();
					break;
				case AnimalMode.Walk :
					ModeCooldownCounter();
					if(modeCooldownCounter<=0){
						modeCooldownCounter=idleTime;
						animalMode=AnimalMode.Idle;
						animation.CrossFade("idle",0);
					}
					Walk();
					break;
				case AnimalMode.Scary :
					Scary();
					break;
			}
		}
		base.Update();
	}
	
	private void ModeCooldownCounter()
	{
		// Called from FixedUpdate, where Time.deltaTime equals the fixed step.
		modeCooldownCounter-=Time.deltaTime;
	}
	
	private void Idle()
	{
		
	}
	
	private void Walk()
	{		
		Vector3 forward = myTransform.TransformDirection(Vector3.forward);
			// Any collider within 2 units ahead triggers a new heading; this step is still taken
			// along the old one.
			if(Physics.Raycast(myTransform.position, forward,2)){
				SetNewRandomDirection();
			}			
			myTransform.Translate(forward*walkSpeed*Time.fixedDeltaTime, Space.World);
	}
	
	private void Scary()
	{
	}
	
	private void SetNewRandomDirection()
	{
		// Adds a random yaw to the current heading rather than setting an absolute one.
		myTransform.Rotate(0,Random.Range(0f,359f),0);
	}
	
	public virtual void HitAnimal(float hitForce,Transform enemyTarget,bool showHit,CountAreaDamage.DamageType damageType)
	{
		if(healt!=null){
			healt.hitPoints-=hitForce;
			if(healt.hitPoints<=0){
				// isDead makes the death sequence run once, even though later hits keep lowering
				// hit points.
				if(!isDead){
					Transform deathEffect;
					deathEffect=(Transform)Instantiate(dieEffect,myTransform.position,dieEffect.rotation);
					// Effects carrying ExplosionDestroy are not scheduled here; particle effects
					// are destroyed after duration + start lifetime + 1 s, e.g. 2 + 1.5 + 1 = 4.5
					// s.
					if(deathEffect.GetComponent<ExplosionDestroy>()!=null){
					}else if(deathEffect.GetComponent<ParticleSystem>()!=null){
						StartCoroutine(WaitToDestroy(deathEffect.particleSystem.duration+deathEffect.particleSystem.startLifetime+1,deathEffect));
					}				
					
					if(dieAudioClips!=null && dieAudioClips.Length>0){
						int randomIndex=Functions.GetRandomIndexFromArray(dieAudioClips.Length);
						deathEffect.audio.clip=dieAudioClips[randomIndex];
					}
					// dieEffect needs an AudioSource; with no clips listed it plays whatever clip
					// the prefab already has.
					deathEffect.audio.Play();
					CharacterCematery.Kill(myTransform.gameObject,destroyTimeAfterDeath,false,commandPointsType);
					isDead=true;
					//stop the corpse from bumping any any other objects
					myTransform.gameObject.layer=2;
					// Untagging removes it from tag lookups such as FindGameObjectsWithTag.
					myTransform.tag="Untagged";

				}
			}else{
				if(showHit){
					if(damageEffect!=null){
						Transform damageEffects;
						damageEffects=(Transform)Instantiate(damageEffect,myTransform.position,damageEffect.rotation);
						if(damageEffects.GetComponent<ParticleSystem>()!=null){
							StartCoroutine(WaitToDestroy(damageEffects.particleSystem.duration+damageEffects.particleSystem.startLifetime+1,damageEffects));
						}
					}						
				}
			}
		}
	}
	
	IEnumerator WaitToDestroy(float seconds, Transform someTransform)
	{
		yield return new WaitForSeconds(seconds);
		Destroy(someTransform.gameObject);
	}
	
}
