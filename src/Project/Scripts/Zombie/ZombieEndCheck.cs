using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ZombieEndCheck : MonoBehaviour {

	// Zombie-mode counterpart of LevelEndCheck, on the LevelEnd object.
	// - Waves: once the soldiers are in (LevelStatics.isLevelGameOn), a wave starts after waitToStartWaveTime:
	//   its number is shown and the wave's EnemyWave spawns its zombies; after the last of the waves the
	//   last one repeats. The wave is over when no zombie (tag "Enemy", or a zombie "Animal") is alive.
	// - Between waves: each dead soldier waiting to respawn (SetCharacterToRespawning) gets a respawn
	//   SwapPoint, one more survivor SwapPoint is activated, and a medipack is dropped on each free air-drop
	//   point (Airsupport). An air-drop point stays taken until its medipack is picked up (SetAirDropFree).
	//   After the wave openGateAfterWave the level's gate opens (GateManager, which awards GATE_CRASHER).
	// - The end: when no soldier is left the level-end music plays, the fail notification shows and the
	//   zombie debrief takes over (and the profile is saved with its high score); Replay starts the level again.

	public float cooldown = 1f; // in seconds, between checks
	private float cooldownCounter = 0f;
	public Transform[] waves; // EnemyWave objects
	public float waitToStartWaveTime = 5f; // in seconds, before the first wave and between waves
	private float waveCooldownCounter = 0f;
	private int zombieWaveNumber = 0;
	private bool isWaveOn = false;
	private bool isEnded = false;

	public Transform gate; // GateManager
	public int openGateAfterWave = 1;

	public Transform[] airDropPoints;
	private bool[] isAirDropActive;
	private int airDropIndexToActivate = -1;

	private List<string> charactersToRespawn = new List<string>();
	private List<SwapPoint> survivorSwapPoints = new List<SwapPoint>();
	private List<SwapPoint> respawnSwapPoints = new List<SwapPoint>();
	private Dictionary<SwapPoint, GameObject> respawnedCharacters = new Dictionary<SwapPoint, GameObject>();

	public float waitToShowFailNotificationTime = 1.5f;
	public float levelEndTime = 3f;
	public GameObject levelEndLoseAudio;

	private GameObject features;

	void Start () {
		features = GameObject.FindGameObjectWithTag("Features");

		ZombieScore.ResetScore();

		// Both counters start full, so the first check waits one cooldown and the first wave waits
		// waitToStartWaveTime.
		cooldownCounter = cooldown;
		waveCooldownCounter = waitToStartWaveTime;

		// A level without air-drop points gets an empty array, which makes CallAirDrops return at
		// once.
		isAirDropActive = new bool[airDropPoints != null ? airDropPoints.Length : 0];

		Object[] swapPoints = FindObjectsOfType(typeof(SwapPoint));
		for (int i = 0; i < swapPoints.Length; i++) {
			SwapPoint swapPoint = swapPoints[i] as SwapPoint;
			if (swapPoint == null) {
				continue;
			}

			if (swapPoint.isRespawn) {
				respawnSwapPoints.Add(swapPoint);
			} else {
				survivorSwapPoints.Add(swapPoint);
				// Survivors marked isStartInStart are started here; the others are started only
				// when ActivateSurvivor reaches them, so none is started twice.
				if (swapPoint.isStartInStart) {
					swapPoint.StartSwapPoint();
				}
			}
		}

		StartCoroutine(WaitToShowMissionStart(1f));

		LevelStatics.isLevelStarted = true;
	}

	void Update () {
		if (LevelStatics.isLevelGameOn && !isEnded) {
			float deltaTime = Time.deltaTime;
			cooldownCounter -= deltaTime;
			if (!isWaveOn) {
				// The wave countdown runs only between waves and is read only every cooldown
				// seconds. With cooldown 1 and a wait of 5, a wave starts between 5 and 6 seconds
				// after the last one.
				waveCooldownCounter -= deltaTime;
			}

			if (cooldownCounter <= 0) {
				cooldownCounter = cooldown; // Don't do this check every frame...
				// Soldiers are checked first, so a check that ends the level neither starts nor
				// ends a wave.
				CheckSoldiers();

				if (!isEnded) {
					if (isWaveOn) {
						if (IsWaveCleared()) {
							EndWave();
						}
					} else if (waveCooldownCounter <= 0) {
						StartWave();
					}
				}
			}
		}
	}

	public int GetZombieWaveNumber () {
		return zombieWaveNumber;
	}

	private IEnumerator WaitToShowMissionStart (float seconds) {
		yield return new WaitForSeconds(seconds);
		if (features != null) {
			features.GetComponent<NotificationManagerEZ>().ShowNotificationMissionStart(NotificationManagerEZ.NotificationTypeEZ.MissionStart,
			                                                                            GameSettings.notificationMissionStartVisibleTime,
			                                                                            new LevelEndCheck.LevelEndModes[] { LevelEndCheck.LevelEndModes.Zombie });
		}
	}

	private void StartWave () {
		isWaveOn = true;
		zombieWaveNumber++;

		if (features != null) {
			features.GetComponent<NotificationManagerEZ>().ShowNotificationZombieWave(NotificationManagerEZ.NotificationTypeEZ.ZombieWaveStart,
			                                                                          GameSettings.notificationObjectiveMetTime,
			                                                                          zombieWaveNumber);
		}

		if (waves != null && waves.Length > 0) {
			// zombieWaveNumber counts from 1, so Min gives the last wave once it runs past the
			// list. With 3 waves, wave 5 uses index 2.
			Transform wave = waves[Mathf.Min(zombieWaveNumber, waves.Length) - 1];
			EnemyWave enemyWaveScript = wave != null ? wave.GetComponent<EnemyWave>() : null;
			if (enemyWaveScript != null) {
				enemyWaveScript.TriggerSpawnPoints();
			}
		}
	}

	private bool IsWaveCleared () {
		GameObject[] enemies = GameObject.FindGameObjectsWithTag("Enemy");
		for (int i = 0; i < enemies.Length; i++) {
			CharacterBase enemy = enemies[i].GetComponent<CharacterBase>();
			// Wounded enemies do not hold the wave open.
			if (enemy != null && !enemy.isDead && !enemy.isWounded) {
				return false;
			}
		}

		GameObject[] animals = GameObject.FindGameObjectsWithTag("Animal");
		for (int i = 0; i < animals.Length; i++) {
			AnimalBase animal = animals[i].GetComponent<AnimalBase>();
			if (animal != null && animal.isZombie && !animal.isDead) {
				return false;
			}
		}

		return true;
	}

	private void EndWave () {
		isWaveOn = false;
		// The break between waves is timed from here.
		waveCooldownCounter = waitToStartWaveTime;

		RespawnCharacters();
		ActivateSurvivor();
		CallAirDrops();

		// The equality check opens the gate once, at that wave only; a value of 0 or less never
		// opens it.
		if (gate != null && zombieWaveNumber == openGateAfterWave) {
			gate.GetComponent<GateManager>().OpenGate();
		}
	}

	// Dead soldier (CharacterCematery): respawns at a respawn swap point between waves.
	public void SetCharacterToRespawning (string characterName) {
		charactersToRespawn.Add(characterName);
	}

	private void RespawnCharacters () {
		for (int i = 0; i < charactersToRespawn.Count; i++) {
			SwapPoint swapPoint = GetFreeRespawnSwapPoint(charactersToRespawn[i]);
			if (swapPoint == null) {
				// The names that are not yet placed keep their order for the next break.
				break; // the rest wait for the next break
			}

			swapPoint.StartSwapPoint();
			// When no character is found, null is stored, and this leaves the point free at the
			// next break.
			respawnedCharacters[swapPoint] = FindNewCharacter(swapPoint);
			swapPoint.ActivatePoint();
			ShowNotification(NotificationManagerEZ.NotificationTypeEZ.ZombieSwapPointActivated);

			// Removing the entry and stepping i back keeps the loop on the next name.
			charactersToRespawn.RemoveAt(i);
			i--;
		}
	}

	// A respawn point is free when the character it brought back is gone or dead; one bringing back the
	// same character (prefab name) is taken first.
	private SwapPoint GetFreeRespawnSwapPoint (string characterName) {
		// Spawned objects carry the "(Clone)" suffix, which is removed here so the name compares
		// with the prefab's name.
		string prefabName = characterName.Replace("(Clone)", string.Empty);
		SwapPoint freePoint = null;

		for (int i = 0; i < respawnSwapPoints.Count; i++) {
			SwapPoint swapPoint = respawnSwapPoints[i];
			if (swapPoint == null || !IsRespawnSwapPointFree(swapPoint)) {
				continue;
			}

			if (swapPoint.newSoldierPrefab != null && swapPoint.newSoldierPrefab.name == prefabName) {
				return swapPoint;
			}

			if (freePoint == null) {
				freePoint = swapPoint;
			}
		}

		return freePoint;
	}

	private bool IsRespawnSwapPointFree (SwapPoint swapPoint) {
		if (!respawnedCharacters.ContainsKey(swapPoint)) {
			return true;
		}

		GameObject character = respawnedCharacters[swapPoint];
		if (character == null) {
			return true;
		}

		CharacterBase characterBase = character.GetComponent<CharacterBase>();
		// A character without a CharacterBase keeps its point taken.
		return characterBase != null && characterBase.isDead;
	}

	// The character SwapPoint.StartSwapPoint has just put (untagged) on the point.
	private GameObject FindNewCharacter (SwapPoint swapPoint) {
		Object[] characters = FindObjectsOfType(typeof(CharacterBase));
		for (int i = 0; i < characters.Length; i++) {
			CharacterBase character = characters[i] as CharacterBase;
			if (character != null && character.tag == "Untagged" &&
			    Vector3.Distance(character.transform.position, swapPoint.transform.position) < 0.01f) {
				return character.gameObject;
			}
		}

		return null;
	}

	// One more survivor becomes free to be picked up at his swap point.
	private void ActivateSurvivor () {
		// Each point read is removed, so a null point is dropped and at most one survivor is
		// activated per break. The list empties as the waves go on.
		for (int i = 0; i < survivorSwapPoints.Count; i++) {
			SwapPoint swapPoint = survivorSwapPoints[i];
			survivorSwapPoints.RemoveAt(i);
			i--;

			if (swapPoint == null) {
				continue;
			}

			if (!swapPoint.isStartInStart) {
				swapPoint.StartSwapPoint();
			}
			swapPoint.ActivatePoint();
			ShowNotification(NotificationManagerEZ.NotificationTypeEZ.ZombieSwapPointActivated);
			break;
		}
	}

	private void CallAirDrops () {
		if (isAirDropActive == null || isAirDropActive.Length == 0 || features == null) {
			return;
		}

		Airsupport airsupport = features.GetComponent<Airsupport>();
		if (airsupport == null) {
			return;
		}

		bool isDropped = false;
		for (int i = 0; i < isAirDropActive.Length; i++) {
			// A point is marked taken only if ActivateAirDrop runs during this drop call;
			// otherwise it gets another drop at the next break.
			if (!isAirDropActive[i] && airDropPoints[i] != null) {
				// The index is set only while CallMedpackDrop runs, so ActivateAirDrop knows which
				// point to mark. At any other time -1 makes it do nothing.
				airDropIndexToActivate = i;
				airsupport.CallMedpackDrop(true, airDropPoints[i].position, i);
				airDropIndexToActivate = -1;
				isDropped = true;
			}
		}

		if (isDropped) {
			ShowNotification(NotificationManagerEZ.NotificationTypeEZ.ZombieAirDrop);
		}
	}

	// The bought medipack of an air drop is on its way (Drop.SetZombieAirDropIndex): its point is taken.
	public void ActivateAirDrop () {
		if (airDropIndexToActivate >= 0 && airDropIndexToActivate < isAirDropActive.Length) {
			isAirDropActive[airDropIndexToActivate] = true;
		}
	}

	// The medipack of the air drop at this index was picked up: the point gets a new one next break.
	public void SetAirDropFree (int index) {
		if (isAirDropActive != null && index >= 0 && index < isAirDropActive.Length) {
			isAirDropActive[index] = false;
		}
	}

	private void ShowNotification (NotificationManagerEZ.NotificationTypeEZ notificationType) {
		if (features != null) {
			features.GetComponent<NotificationManagerEZ>().ShowNotification(notificationType, GameSettings.notificationObjectiveMetTime);
		}
	}

	private void CheckSoldiers () {
		GameObject[] soldiers = GameObject.FindGameObjectsWithTag("Soldier");
		GameObject[] paratroopers = GameObject.FindGameObjectsWithTag("SoldierParatrooper");
		if (soldiers.Length == 0 && paratroopers.Length == 0) {
			// isEnded stops Update's checks, but the coroutines below still run.
			isEnded = true;
			LevelStatics.isLevelGameOn = false;

			if (levelEndLoseAudio != null) {
				Instantiate(levelEndLoseAudio);
			}

			StartCoroutine(WaitToShowFailNotification(waitToShowFailNotificationTime));
			StartCoroutine(WaitToEndLevel(levelEndTime));
		}
	}

	private IEnumerator WaitToShowFailNotification (float seconds) {
		yield return new WaitForSeconds(seconds);
		if (features != null) {
			features.GetComponent<NotificationManagerEZ>().ShowNotification(NotificationManagerEZ.NotificationTypeEZ.MissionFail,
			                                                                GameSettings.notificationMissionFailOrSuccessTime);
		}
	}

	private IEnumerator WaitToEndLevel (float seconds) {
		yield return new WaitForSeconds(seconds);

		LevelStatics.isLevelStarted = false;

		if (features != null && features.GetComponent<SoldierShoot>() != null) {
			features.GetComponent<SoldierShoot>().ResetCursor();
		}

		GameObject updateScores = GameObject.Find("UpdateScores");
		if (updateScores != null) {
			updateScores.GetComponent<ZombieDebrief>().Launch();
		}
		// The profile is saved after the debrief has been launched.
		SaveSystem.Save();
	}

	// From the zombie debrief or the pause menu's replay: the zombie level starts again.
	public void Replay () {
		// isEnded stops all wave and soldier checks while the level reloads.
		isEnded = true;
		LevelStatics.ResetLevelStatics();
		ZombieScore.ResetScore();

		GameObject levelLoader = GameObject.FindGameObjectWithTag("LevelLoader");
		if (levelLoader != null) {
			levelLoader.GetComponent<LevelLoad>().Load(Application.loadedLevelName, 0f);
		} else {
			// This direct load is used only when the scene has no LevelLoader.
			Application.LoadLevel(Application.loadedLevelName);
		}
	}
}
