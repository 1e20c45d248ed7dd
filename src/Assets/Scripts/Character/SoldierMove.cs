using UnityEngine;

// On "Features": a click (touch) on the ground moves the squad there. The soldier nearest to the point walks straight
// to it, the others set out from a little aside (StartMovingSeparation) so that they do not walk in each other's steps.
// When the first of them stops, the others are told to stop near the point too (CharacterSoldier.StopMoving).
// A click on the in-game buttons, with the shoot or special weapon button held, or the one that closed a menu
// (DoNotTakeNextTouch) does not move them.
public class SoldierMove : MonoBehaviour {
	public float separationRadius = 3f;		// how far aside the other soldiers set out from
	
	private int frameCounter;
	private int touchStartFrame = -1;
	private int ignoreTouchesStartedUntilFrame = -1;
	private bool isMoveOrderActive;
	
	void Update () {
		frameCounter++;
		
		if (Input.GetMouseButtonDown(0) || Input.GetKeyDown("q")) {
			// The press frame is recorded even while paused, so a press made during the pause
			// still counts when it is released later.
			touchStartFrame = frameCounter;
		}
		
		if (!LevelStatics.isLevelGameOn || PauseGame.IsPaused()) {
			return;
		}
		
		// Moving happens on release, and only for presses that started after
		// ignoreTouchesStartedUntilFrame. After DoNotTakeNextTouch at frame 100, presses up to
		// frame 101 are ignored.
		if ((Input.GetMouseButtonUp(0) || Input.GetKeyUp("q")) && touchStartFrame > ignoreTouchesStartedUntilFrame
			&& !Input.GetButton(GameSettings.shootButtonName) && !Input.GetButton(GameSettings.specialWeaponButtonName)) {
			TakeTouch(Input.mousePosition);
		}
		
		if (isMoveOrderActive) {
			CheckFirstSoldierStopped();
		}
	}
	
	// The touch going on now (or starting this frame) is not an order to move: it closed a menu.
	public void DoNotTakeNextTouch () {
		// The extra frame covers both call orders: before or after this Update in the same frame.
		ignoreTouchesStartedUntilFrame = frameCounter + 1;
	}
	
	private void TakeTouch (Vector3 screenPosition) {
		// Positions outside IsAllowableTouchPosition are rejected only when a UICamera exists.
		if (GameObject.FindGameObjectWithTag("UICamera") != null && !GameSettings.IsAllowableTouchPosition(screenPosition.x, screenPosition.y)) {
			return;
		}
		
		int layerMask = 1 << LayerMask.NameToLayer("Ground");
		RaycastHit hit = new RaycastHit();
		Ray ray = Camera.main.ScreenPointToRay(screenPosition);
		if (Physics.Raycast(ray, out hit, GameSettings.clickHitAccuracy, layerMask)) {
			MoveSoldiers(hit.point);
		}
	}
	
	private void MoveSoldiers (Vector3 target) {
		GameObject[] soldiers = CharacterSoldierGroup.FindSoldiers();
		
		CharacterSoldier leader = null;
		// The leader is the living soldier nearest the point. With no living soldier, nothing
		// moves.
		float leaderDistance = float.MaxValue;
		for (int i = 0; i < soldiers.Length; i++) {
			CharacterSoldier soldier = soldiers[i].GetComponent<CharacterSoldier>();
			if (soldier != null && !soldier.isDead) {
				float distance = Vector3.Distance(soldiers[i].transform.position, target);
				if (distance < leaderDistance) {
					leaderDistance = distance;
					leader = soldier;
				}
			}
		}
		
		if (leader == null) {
			return;
		}
		
		for (int i = 0; i < soldiers.Length; i++) {
			CharacterSoldier soldier = soldiers[i].GetComponent<CharacterSoldier>();
			if (soldier == null || soldier.isDead) {
				continue;
			}
			
			if (soldier == leader) {
				soldier.StartMoving(target, true);
			}
			else {
				soldier.SetMovementTarget(target);
				// The offset lies within ±separationRadius on x and z, so radius 3 means a 6 by 6
				// square.
				Vector3 randomisation = new Vector3(Random.Range(-separationRadius, separationRadius), 0, Random.Range(-separationRadius, separationRadius));
				soldier.StartMovingSeparation(randomisation, true);
			}
		}
		
		isMoveOrderActive = true;
	}
	
	/// <summary>
	/// Checked every frame until any living soldier has stopped. That soldier's StopMoving ends the
	/// order.
	/// </summary>
	private void CheckFirstSoldierStopped () {
		GameObject[] soldiers = CharacterSoldierGroup.FindSoldiers();
		for (int i = 0; i < soldiers.Length; i++) {
			CharacterSoldier soldier = soldiers[i].GetComponent<CharacterSoldier>();
			if (soldier != null && !soldier.isDead && !soldier.isMoving) {
				soldier.StopMoving();
				isMoveOrderActive = false;
				return;
			}
		}
	}
}
