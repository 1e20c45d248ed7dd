/*
 * Draws a spinning, pulsing marker under a character. Start clones the plane prefab under a
 * separate parent object and hides it, Show restarts it, and Update drives a three-phase
 * animation. First comes an intro that spins fast and shrinks from twice normal size to normal
 * size. Then a beat spins slowly and pulses between 80% and 100% of normal size. Last, an outro
 * begun by Hide grows the plane, fades it out and hides the renderer. Each visible frame the
 * parent follows the character and is snapped to the ground below it.
 */
using UnityEngine;

public class AttackIndicator : MonoBehaviour {
	
	private Transform myTransform;
	
	public Transform attackIndicatorPlane;
	private float yIncrease = 0.2f;
	
	public float sizeFactor = 1.0f;
	private float maxLocalScaleWhenRotateStart;
	private float maxLocalScale;
	private float minLocalScale;
	/// <summary>
	/// isRotating and rotateFlag together select the phase: both true is the intro, both false is
	/// the beat, and isRotating true with rotateFlag false is the fade-out. beatFlag true means the
	/// beat is currently shrinking.
	/// </summary>
	private bool isRotating = true;
	private bool rotateFlag = true;
	private bool beatFlag = true;
	
	private float maxSizeFactorWhenRotateStart = 2.0f;
	private float minSizeFactor = 0.8f;
	private float rotateTime = 0.175f;
	private float rotateTimeCounter;
	
	private float rotateSpeed = 400f;
	private float rotateSpeedInBeat = 100f;
	private float beatSpeed = 0.5f;
	private float animationSpeed = 0.8f;
	
	private Vector3 newLocalScale;
	private Quaternion newLocalRotation;
	
	private Color myColor;
	private float maxAlpha = 1.0f;
	
	private RaycastHit rayHit;
	
	private GameObject parentObject;
	
	private CharacterBase characterBase;
	
	void Awake () {
		myTransform = transform;
	}
	
	void Start () {
		if (attackIndicatorPlane != null) {
			// The prefab reference is replaced by its clone, so all later code works on the scene
			// instance; the clone stays hidden until Show.
			attackIndicatorPlane = (Transform)Instantiate(attackIndicatorPlane, myTransform.position, myTransform.rotation);
			
			attackIndicatorPlane.renderer.enabled = false;
			
			newLocalScale = attackIndicatorPlane.localScale;
			newLocalScale.x *= sizeFactor;
			// Z is multiplied by the new x, not by sizeFactor; with a prefab scale of (1, y, 1)
			// and sizeFactor 1.5, both axes end at 1.5.
			newLocalScale.z *= newLocalScale.x;
			attackIndicatorPlane.localScale = newLocalScale;
			
			// Example: an x scale of 1 gives maxLocalScale 1, minLocalScale 0.8 and a start size
			// of 2. The beat pulses between the first two values, while the intro and the fade-out
			// run between 1 and 2.
			maxLocalScale = attackIndicatorPlane.localScale.x;
			minLocalScale = maxLocalScale * minSizeFactor;
			maxLocalScaleWhenRotateStart = maxLocalScale * maxSizeFactorWhenRotateStart;
			
			// The plane sits under its own parent rather than under the character, so the parent
			// can tilt to the ground normal while the plane spins about its local up axis.
			parentObject = new GameObject("AttackIndicatorParent");
			parentObject.transform.position = myTransform.position;
			attackIndicatorPlane.parent = parentObject.transform;
			
			characterBase = myTransform.GetComponent<CharacterBase>();
		}
	}
	
	void Update () {
		if (attackIndicatorPlane != null) {
			// Destroying the parent also destroys the cloned plane beneath it.
			if (characterBase != null && characterBase.isDead && !characterBase.isWounded) {
				Destroy(parentObject);
				return;
			}
			
			if (attackIndicatorPlane.renderer.enabled) {
				parentObject.transform.position = myTransform.position;
				
				int groundLayerIndex = (1 << LayerMask.NameToLayer("Ground"));
				
				Vector3 raycastPosition = myTransform.position + new Vector3(0.0f, 3.0f, 0.0f);
				
				if (Physics.Raycast(raycastPosition, -Vector3.up, out rayHit, 50.0f, groundLayerIndex)) {
					
					// More than 0.5 units above the hit point means the character is off the
					// surface, so the marker follows its position and rotation instead of lying on
					// the ground.
					if (myTransform.position.y - rayHit.point.y > 0.5f) {
						parentObject.transform.position = myTransform.position + new Vector3(0.0f, yIncrease, 0.0f);
						parentObject.transform.rotation = myTransform.rotation;
					}
					else {
						parentObject.transform.position = rayHit.point + new Vector3(0.0f, yIncrease, 0.0f);
						// Turns the parent's up axis onto the surface normal, so the plane lies
						// flat on slopes.
						parentObject.transform.rotation = Quaternion.FromToRotation(Vector3.up,rayHit.normal);
					}
				}
				
				if (isRotating) {
					if (rotateFlag) {
						
						// The counter runs at 0.8 of real time, so each 0.175 phase lasts about
						// 0.22 seconds.
						rotateTimeCounter += Time.deltaTime * animationSpeed;
						
						newLocalScale = attackIndicatorPlane.localScale;
						
						// Intro finished: snap to exactly normal size and switch to the beat.
						if (rotateTimeCounter >= rotateTime) {
							isRotating = false;
							rotateFlag = false;
							rotateTimeCounter = 0.0f;
							
							newLocalScale.x = maxLocalScale;
							newLocalScale.z = newLocalScale.x;
							attackIndicatorPlane.localScale = newLocalScale;
						}
						else {
							// Spins at 400 degrees per second while the size is lerped from the
							// start size down to normal size.
							attackIndicatorPlane.Rotate(Vector3.up * Time.deltaTime * rotateSpeed, Space.Self);
							
							newLocalScale.x = Mathf.Lerp(maxLocalScaleWhenRotateStart, maxLocalScale, rotateTimeCounter / rotateTime);
							newLocalScale.z = newLocalScale.x;
							attackIndicatorPlane.localScale = newLocalScale;
						}
					}
					else {
						rotateTimeCounter += Time.deltaTime * animationSpeed;
						
						newLocalScale = attackIndicatorPlane.localScale;
						myColor = attackIndicatorPlane.renderer.material.color;
						
						// Fade-out finished: hide the plane and restore the start size and full
						// alpha. The next Show then begins from the intro, with both flags already
						// true.
						if (rotateTimeCounter >= rotateTime) {
							rotateFlag = true;
							attackIndicatorPlane.renderer.enabled = false;
							rotateTimeCounter = 0.0f;
							
							newLocalScale.x = maxLocalScaleWhenRotateStart;
							newLocalScale.z = newLocalScale.x;
							attackIndicatorPlane.localScale = newLocalScale;
							
							myColor.a = maxAlpha;
							attackIndicatorPlane.renderer.material.color = myColor;
						}
						else {
							// Grows back toward the start size while alpha falls from 1 to 0 over
							// the same time.
							newLocalScale.x = Mathf.Lerp(maxLocalScale, maxLocalScaleWhenRotateStart, rotateTimeCounter / rotateTime);
							newLocalScale.z = newLocalScale.x;
							attackIndicatorPlane.localScale = newLocalScale;
							
							myColor.a = Mathf.Lerp(maxAlpha, 0, rotateTimeCounter / rotateTime);
							attackIndicatorPlane.renderer.material.color = myColor;
						}
					}
				}
				else {
					attackIndicatorPlane.Rotate(Vector3.up * Time.deltaTime * rotateSpeedInBeat, Space.Self);
					
					if (beatFlag) {
						newLocalScale = attackIndicatorPlane.localScale;
						
						// Shrinks x and z by 0.5 per second until x reaches minLocalScale, then
						// reverses. With max 1 and min 0.8, each half of a pulse takes 0.4
						// seconds. At each clamp z is reset to x.
						if (newLocalScale.x <= minLocalScale) {
							newLocalScale.x = minLocalScale;
							newLocalScale.z = newLocalScale.x;
							attackIndicatorPlane.localScale = newLocalScale;
							beatFlag = false;
						}
						else {
							newLocalScale.x -= Time.deltaTime * beatSpeed;
							newLocalScale.z -= Time.deltaTime * beatSpeed;
							attackIndicatorPlane.localScale = newLocalScale;
						}
					}
					else {
						newLocalScale = attackIndicatorPlane.localScale;
						
						if (newLocalScale.x >= maxLocalScale) {
							newLocalScale.x = maxLocalScale;
							newLocalScale.z = newLocalScale.x;
							attackIndicatorPlane.localScale = newLocalScale;
							beatFlag = true;
						}
						else {
							newLocalScale.x += Time.deltaTime * beatSpeed;
							newLocalScale.z += Time.deltaTime * beatSpeed;
							attackIndicatorPlane.localScale = newLocalScale;
						}
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Unlike Update, this snaps straight to the ground without the height check. Alpha and size
	/// are reset to the intro start. If the plane is already visible, the phase flags are reset so
	/// the intro replays; if it is hidden, the flags already hold the intro state.
	/// </summary>
	public void Show () {
		if (attackIndicatorPlane != null) {
			parentObject.transform.position = myTransform.position;
			
			int groundLayerIndex = (1 << LayerMask.NameToLayer("Ground"));
			
			Vector3 raycastPosition = myTransform.position + new Vector3(0.0f, 3.0f, 0.0f);
		
			if (Physics.Raycast(raycastPosition, -Vector3.up, out rayHit, 50.0f, groundLayerIndex)) {
				parentObject.transform.position = rayHit.point + new Vector3(0.0f, yIncrease, 0.0f);
				parentObject.transform.rotation = Quaternion.FromToRotation(Vector3.up,rayHit.normal);
			}
				
			myColor = attackIndicatorPlane.renderer.material.color;
			myColor.a = maxAlpha;
			attackIndicatorPlane.renderer.material.color = myColor;
				
			newLocalScale.x = maxLocalScaleWhenRotateStart;
			newLocalScale.z = newLocalScale.x;
			attackIndicatorPlane.localScale = newLocalScale;
			
			if (attackIndicatorPlane.renderer.enabled) {
				isRotating = true;
				rotateFlag = true;
				beatFlag = true;
				rotateTimeCounter = 0.0f;
			}
			
			attackIndicatorPlane.renderer.enabled = true;
		}
	}
	
	/// <summary>
	/// Starts the fade-out only during the beat phase; calls made while hidden, during the intro or
	/// during the fade-out have no effect.
	/// </summary>
	public void Hide () {
		if (attackIndicatorPlane != null && attackIndicatorPlane.renderer.enabled && !isRotating && !rotateFlag) {
			isRotating = true;
			rotateFlag = false;
			rotateTimeCounter = 0.0f;
		}
	}
	
	/// <summary>
	/// Reading renderer.material yields a per-renderer material instance, which is destroyed here
	/// together with the parent holding the plane.
	/// </summary>
	void OnDestroy () {
		if (attackIndicatorPlane != null) {
			if (attackIndicatorPlane.renderer != null && attackIndicatorPlane.renderer.material != null) {
				Destroy(attackIndicatorPlane.renderer.material);
			}
			
			if (parentObject != null) {
				Destroy(parentObject);
			}
		}
	}
}
