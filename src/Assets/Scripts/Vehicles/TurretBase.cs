/*
 * A rotating vehicle turret that watches Soldier and CivilianSoldier objects and swings toward the
 * first living one within observeDistance. The target list is gathered half a second after Start,
 * and Observe does nothing until that search has set isTargetsSearched. The protected helpers are
 * not called from this class itself: the two cooldown counters, Observe, which picks a target and
 * sets isShooting, and RotateTurret, which turns toward the target with iTween. Observe also
 * starts and stops the parent vehicle's motor sound as targets come near its audible range.
 */
using UnityEngine;
using System.Collections;

public class TurretBase : MonoBehaviour {
	[HideInInspector]
	public float observingCooldownCounter = 0f;
	public float observeDistance = 40f;
	public float observingCooldown = 0.5f;
	public float rotateTime = 6f;
	protected Transform myTransform;
	protected GameObject[] observeTargets;
	protected bool isTargetsSearched = false;
	[HideInInspector]
	public float tempObserveDistance = 0f;
	[HideInInspector]
	public bool isShooting = false;
	private float vehicleMotorAudioCooldownCounter = 0f;
	private float vehicleMotorAudioCooldown = 3f;
	//shooting
	protected float shootingCooldownCounter = 0f;
	public float shootingCooldown = 5f;
	public float shootingAcceptableAngle = 15f;
	public AudioClip[] shootAudioClips;
	public Transform ammoPrefab;
	public float ammoLifeTime = 2f;
	protected Transform target;
	protected Transform barrel;
	protected bool isRotating = false;

	//shootingEffectLight
	public Transform shootingEffectLight;
	public Vector3 shootingEffectLightOffset;
	protected float shootingEffectLightIntensity;

	//shooting
	protected bool shouldShoot;

	void Awake() {
		myTransform = transform;
	}
	// Use this for initialization
	protected virtual void Start () {
		if (audio != null) {
			audio.playOnAwake = false;
			audio.loop = true;
			audio.Pause();
		}
		barrel = myTransform.Find("weapon");
		StartCoroutine(WaitToFindTargets(0.5f));
		// Random starting values between 0 and 1 offset the countdowns, so turrets created in the
		// same frame do not tick in step.
		observingCooldownCounter = Random.value;
		//shooting
		shootingCooldownCounter = Random.value;
		//shootingEffectLight
		if (shootingEffectLight != null) {
			// The field is replaced by the spawned instance, parented to the weapon child. Its
			// original intensity is stored in shootingEffectLightIntensity, and the live light
			// starts at zero.
			shootingEffectLight = Instantiate(shootingEffectLight, Vector3.zero, myTransform.rotation) as Transform;
			shootingEffectLight.parent = barrel;
			shootingEffectLight.localPosition = shootingEffectLightOffset;
			shootingEffectLightIntensity = shootingEffectLight.light.intensity;
			shootingEffectLight.light.intensity = 0.0f;
		}
	}
	
	IEnumerator WaitToFindTargets(float seconds) {
		yield return new WaitForSeconds(seconds);
		FindObserveTargets();
		isTargetsSearched = true;
	}

	public void FindObserveTargets() {

		GameObject[] soldierTargets = GameObject.FindGameObjectsWithTag ("Soldier");
		GameObject[] civilianTargets = GameObject.FindGameObjectsWithTag ("CivilianSoldier");
		
		if (soldierTargets != null && civilianTargets != null) {
			
			// Soldiers fill the first slots and civilians follow, e.g. 2 soldiers and 3 civilians
			// give 5 entries with civilians at indices 2 to 4, before the shuffle randomizes the
			// order.
			observeTargets = new GameObject[soldierTargets.Length + civilianTargets.Length];


			int count = 0;
			for (count = 0; count < soldierTargets.Length; count++) {
				observeTargets[count] = soldierTargets[count];
			}

			for (int i = 0; i < civilianTargets.Length; i++) {
				observeTargets[count] = civilianTargets[i];
				count++;
			}
		}
		

		observeTargets = Functions.Shuffle<GameObject>(observeTargets);

	}


	protected void ObservingCooldownCounter() {
		observingCooldownCounter -= Time.deltaTime;
	}

	protected void Observe() {

		isShooting = false;
		if (isTargetsSearched) {
			// The list is shuffled, so the first living target within range in that random order
			// wins, and the loop stops there.
			if (observeTargets.Length > 0) {
				for (int i = 0; i < observeTargets.Length; i++) {
					if (observeTargets[i] != null) {
						CharacterBase characterBase = observeTargets[i].transform.GetComponent<CharacterBase>();
						if (characterBase != null) {
							if (!characterBase.isDead) {
								tempObserveDistance = Vector3.Distance(myTransform.position, observeTargets[i].transform.position);
								if (tempObserveDistance < observeDistance) {
									target = observeTargets[i].transform;
									isShooting = true;
									break;
								}
								else {
									// For an out-of-range target, the parent's motor sound starts
									// once the target is inside 1.1 times its maxDistance, e.g. 55
									// for a maxDistance of 50. While the sound plays, the cooldown
									// drops by one frame's deltaTime for each out-of-range target
									// checked. At zero the sound stops and the counter resets to
									// vehicleMotorAudioCooldown.
									if (myTransform.parent.audio != null && 
									    !myTransform.parent.audio.isPlaying &&
									    tempObserveDistance < (myTransform.parent.audio.maxDistance*1.1f)) {
										vehicleMotorAudioCooldownCounter = vehicleMotorAudioCooldown;
										myTransform.parent.audio.Play();
									}
									else if (myTransform.parent.audio != null && myTransform.parent.audio.isPlaying) {
										if (vehicleMotorAudioCooldownCounter <= 0f) {
											vehicleMotorAudioCooldownCounter = vehicleMotorAudioCooldown;
											myTransform.parent.audio.Stop();
										}
										else {
											vehicleMotorAudioCooldownCounter -= Time.deltaTime;
										}
									}
								}
							}
						}

					}
				}
			}
		}
	}

	protected void ShootingCooldownCounter() {
		shootingCooldownCounter -= Time.deltaTime;
	}

	protected void RotateTurret() {
		if (target != null) {
			CharacterBase charStatics = target.GetComponent<CharacterBase>();
			if (charStatics != null) {
				if (!charStatics.isDead) {
					float countRotateAngle = CountRotateAngle();
					if (countRotateAngle != -999f) {
						// Rotation runs only while the turret is at least shootingAcceptableAngle
						// off target. With 15, an error of 20 degrees keeps iTween turning and the
						// rotate sound playing, while 10 degrees clears isRotating and pauses the
						// sound.
						if (countRotateAngle >= shootingAcceptableAngle) {
							isRotating = true;
							Vector3 lookAtVector = target.position;
							lookAtVector.y = myTransform.position.y;
							Quaternion lookAtQ = Quaternion.LookRotation(lookAtVector - myTransform.position);
							iTween.RotateUpdate(myTransform.gameObject, lookAtQ.eulerAngles, rotateTime);
							if (audio != null && !audio.isPlaying) {
								audio.Play();
							}
						}
						else {
							isRotating = false;
							if (audio != null && audio.isPlaying) {
								audio.Pause();
							}
						}
					}
				}
			}
		}
		else {
			isShooting = false;
			//start check for new observing target immediately after the target die
			observingCooldownCounter = 0f;
			if (audio != null) {
				audio.Pause();
			}
		}
	}


	//this method returns Angle beetween myRotation and lookAtRotation
	protected float CountRotateAngle() {
		float result =  -999f;

		Vector3 lookAtVector = target.position;
		lookAtVector.y = myTransform.position.y;
		Quaternion lookAtQ = Quaternion.LookRotation(lookAtVector - myTransform.position);
		result = Quaternion.Angle(myTransform.rotation, lookAtQ);

		return result;
	}

	public void RemoveObserveTarget(GameObject target) {
		for (int i = 0; i < observeTargets.Length; i++) {
			if (observeTargets[i] == target) {
				observeTargets = Functions.RemoveAt<GameObject>(observeTargets, i);
			}
		}
	}

	public void AddObserveTarget(GameObject target) {
		// Rebuilds the array one slot longer, e.g. 3 targets become 4 with the new one at index 3.
		// observeTargets must already be filled by FindObserveTargets.
		GameObject[] tempTargetsArray = new GameObject[observeTargets.Length];
		for (int i = 0; i < tempTargetsArray.Length; i++) {
			tempTargetsArray[i] = observeTargets[i];
		}

		observeTargets = new GameObject[tempTargetsArray.Length + 1];

		for (int i = 0; i < tempTargetsArray.Length; i++) {
			observeTargets[i] = tempTargetsArray[i];
		}

		observeTargets[observeTargets.Length - 1] = target;
	}

	protected IEnumerator WaitToSetShootingEffectLightOff(float seconds) {
		yield return new WaitForSeconds(seconds);
		shootingEffectLight.light.intensity = 0.0f;
	}

	public bool isObserveTargetSearched() {
		return isTargetsSearched;
	}

}
