/*
 * Opens and resets a pair of gates, each optional, and keeps the A* pathfinding graph in step with
 * their colliders. Start records each gate's starting pose. OpenGate plays each gate's animation
 * and schedules two graph updates per gate: one at once with the collider off, and one after the
 * clip length with the collider back on. ResetGate stops the animation, restores the recorded pose
 * and refreshes the graph after 0.2 seconds. The isOpen flag makes a repeated OpenGate or
 * ResetGate call do nothing until the other one has run.
 */
using UnityEngine;
using System.Collections;

public class GateManager : MonoBehaviour {

	/// <summary>
	/// Guards both public methods so each acts only on a change of state; it starts false, so
	/// ResetGate does nothing before the first OpenGate.
	/// </summary>
	private bool isOpen;
	
	public Transform gate1;
	public Transform gate2;
	
	/// <summary>
	/// Collider bounds captured just before an opening or reset, so the graph can be refreshed over
	/// the area the gate covered before it moved.
	/// </summary>
	private Bounds gate1OriginalBounds;
	private Bounds gate2OriginalBounds;
	
	private Vector3 gate1OriginalPosition;
	private Vector3 gate2OriginalPosition;
	
	private Quaternion gate1OriginalRotation;
	private Quaternion gate2OriginalRotation;
	
	public float gate1AnimationSpeedFactor = 1f;
	public float gate2AnimationSpeedFactor = 1f;

	// Use this for initialization
	void Start () {
		if(gate1 != null) {
			gate1OriginalPosition = gate1.position;
			gate1OriginalRotation = gate1.rotation;
		}
		if(gate2 != null) {
			gate2OriginalPosition = gate2.position;
			gate2OriginalRotation = gate2.rotation;
		}
	}
	
	public void OpenGate() {
		if(!isOpen) {
			if(MenuProperties.nextMissionIsZombie) {
				AchievementAgent.SubmitAchievement(AchievementAgent.ZombieAchievementType.GATE_CRASHER);
			}
			
			isOpen = true;
			this.audio.Play();
			
			if(gate1 != null) {
				if(gate1.collider != null) {
					gate1.collider.enabled = true;
					gate1OriginalBounds = gate1.collider.bounds;
				}
				if(gate1.animation["open_gate1"] != null) {
					gate1.animation["open_gate1"].speed = gate1AnimationSpeedFactor;
				}
				gate1.animation.Play();
				// The delay multiplies to zero, so this run disables the collider and rescans the
				// closed gate's bounds right away; the second run re-enables the collider once the
				// clip length has passed.
				StartCoroutine(WaitToUpdateGraphs1(gate1.animation.clip.length * 0f, true));
				StartCoroutine(WaitToUpdateGraphs1(gate1.animation.clip.length, false));
			}
			if(gate2 != null) {
				if(gate2.collider != null) {
					gate2.collider.enabled = true;
					gate2OriginalBounds = gate2.collider.bounds;

				}
				if(gate2.animation["open_gate2"] != null) {
					gate2.animation["open_gate2"].speed = gate2AnimationSpeedFactor;
				}
				gate2.animation.Play();
				StartCoroutine(WaitToUpdateGraphs2(gate2.animation.clip.length * 0f, true));
				StartCoroutine(WaitToUpdateGraphs2(gate2.animation.clip.length, false));
			}
		}
	}
	
	public void ResetGate() {
		if(isOpen) {
			isOpen = false;
			if(gate1 != null) {
				if(gate1.collider != null) {
					gate1.collider.enabled = true;
					gate1OriginalBounds = gate1.collider.bounds;
				}
				
				gate1.animation.Stop();
				
				gate1.position = gate1OriginalPosition;
				gate1.rotation = gate1OriginalRotation;
				
				StartCoroutine(WaitToUpdateGraphs1(0.2f, false));
			}
			if(gate2 != null) {
				if(gate2.collider != null) {
					gate2.collider.enabled = true;
					gate2OriginalBounds = gate2.collider.bounds;
				}
				
				gate2.animation.Stop();

				gate2.position = gate2OriginalPosition;
				gate2.rotation = gate2OriginalRotation;
				
				StartCoroutine(WaitToUpdateGraphs2(0.2f, false));
			}
		}
	}
	
	/// <summary>
	/// With onlyOriginal true, turns the collider off and rescans only the recorded bounds.
	/// Otherwise it turns the collider on and rescans both its current bounds and the recorded
	/// ones, so the old and new footprints are both refreshed.
	/// </summary>
	IEnumerator WaitToUpdateGraphs1(float seconds, bool onlyOriginal) {
		yield return new WaitForSeconds(seconds);
		if(gate1.collider != null) {
			if(!onlyOriginal) {
				gate1.collider.enabled = true;
				Bounds newBounds = gate1.collider.bounds;
				AstarPath.active.UpdateGraphs(newBounds);
			}else{
				gate1.collider.enabled = false;
			}
			AstarPath.active.UpdateGraphs(gate1OriginalBounds);

		}
	}
	
	IEnumerator WaitToUpdateGraphs2(float seconds, bool onlyOriginal) {
		yield return new WaitForSeconds(seconds);
		if(gate2.collider != null) {
			if(!onlyOriginal) {
				gate2.collider.enabled = true;
				Bounds newBounds = gate2.collider.bounds;
				AstarPath.active.UpdateGraphs(newBounds);
			}else{
				gate2.collider.enabled = false;
			}
			AstarPath.active.UpdateGraphs(gate2OriginalBounds);
		}
	}
}
