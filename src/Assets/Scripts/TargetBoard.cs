/*
 * A Blink-derived target that loses Health hit points on each HitBoard call and blinks only while
 * still alive. On its first drop to zero or below it spawns a raised explosion, awards enemy
 * command points, moves to the Default layer, refreshes the A* graphs over its old collider bounds
 * and destroys itself.
 */
using UnityEngine;

public class TargetBoard : Blink {

	private bool isDestroyed = false;
	public Transform explosionPrefab;
	public float explosionYIncrement = 2;
	public float commandPointsYIncrement = 5;
	
	private Health health;
	
	protected override void Start()
	{
		base.Start();
		health = myTransform.GetComponent<Health>();
	}
	
	public void HitBoard(float hitForce, CountAreaDamage.DamageType damageType){
		if(health != null){
			if(health.hitPoints > 0){
				HitBlink();	
			}
			health.hitPoints -= hitForce;
			if(health.hitPoints <= 0 && !isDestroyed){
				// The flag keeps hits that land before destruction completes from repeating the
				// reward.
				isDestroyed = true;
				if(explosionPrefab != null){
					Instantiate(explosionPrefab, myTransform.position + new Vector3(0, explosionYIncrement, 0), myTransform.rotation);				
				}
				
				LevelStatics.AddCommandPoints(GameSettings.enemyCommandPoints, myTransform.position, commandPointsYIncrement, CommandPoints.CommandPointsType.Enemy);
				
				if(myTransform.collider != null){
					Bounds pathBounds = myTransform.collider.bounds;
					myTransform.gameObject.layer = (int)LevelStatics.LayerType.Default;
					AstarPath.active.UpdateGraphs(pathBounds);
				}
				
				Destroy(myTransform.gameObject);
			}
		}
	}
}
