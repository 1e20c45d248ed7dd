/*
 * Moves the camera to trail a target from behind and above. Each frame it eases an aim point ahead
 * of the target and places the camera distance units back along world -Z at an eased height. It
 * then adds an external pan offset, looks at the aim point and clamps X and Z to the level bounds.
 * With no target it searches again for a "Soldier"-tagged object every getNewTargetCooldown
 * seconds. Panning is set or nudged from outside, and Shake runs an iTween rotation shake.
 */
using UnityEngine;
using System.Collections;

public class CameraFollowTarget : MonoBehaviour
{
	public float distance = 110.0f;
	public float centerDistance = 20.0f;
	public float height = 75.0f;
	public float heightDamping = 2.0f;
	public float moveDamping = 1.2f; // This controls the damping of the position when following a moving object.
	private Transform myTransform;
	public Transform target;
	public float cameraMaxX=1000;
	public float cameraMaxZ=1000;
	public float cameraMinX=0;
	public float cameraMinZ=-0;

	public float getNewTargetCooldown=4;
	private float getNewTargetCooldownCounter;

	/// <summary>
	/// Smoothed aim point; the camera looks at it and sits distance units behind it along world Z.
	/// </summary>
	private Vector3 wantedPoint;
	
	/// <summary>
	/// Set once a tag search finds a soldier, so Update replaces the starting target with a
	/// searched one only until a search succeeds.
	/// </summary>
	private bool isTargetSearched;

    private Vector3 cameraPan = new Vector3(0, 0, 0);

	void Start()
	{
		myTransform=transform;
		// target must be assigned before Start runs; the aim point starts on it, so the first
		// frame does not sweep in from the origin.
		wantedPoint.x=target.transform.position.x;
		wantedPoint.y=target.transform.position.y;
		wantedPoint.z=target.transform.position.z;
		getNewTargetCooldownCounter=getNewTargetCooldown;
	}
	
	/// <summary>
	/// Waits, then follows the first object tagged "Soldier"; at least one must exist at that
	/// moment.
	/// </summary>
	IEnumerator WaitToSetFirstCameraTarget(float seconds)
	{
		yield return new WaitForSeconds(seconds);
		GameObject cameraTarget=GameObject.FindGameObjectWithTag("Soldier");
		SetTarget(cameraTarget.transform);
	}
	
	void Update ()
	{
		// Without a target the camera holds still and retries the search every
		// getNewTargetCooldown seconds (4 by default).
		if(target==null){
			GetNewTargetCooldownCounter();
			if(getNewTargetCooldownCounter<=0){
				getNewTargetCooldownCounter=getNewTargetCooldown;
				GetNewTarget();
			}
			return;
		}else{
			if(!isTargetSearched && LevelStatics.isLevelGameOn){
				GetNewTarget();
			}
		}
		// The aim point lies centerDistance units ahead of the target along its facing, e.g. a
		// target at (100,0,100) facing +X gives u = (120,0,100).
		Vector3 u=target.transform.position+target.transform.TransformDirection(Vector3.forward)*centerDistance;
		// Lerp closes a fraction moveDamping*deltaTime of the gap each frame, about 2% at 60 fps,
		// so the camera lags and settles instead of snapping.
		wantedPoint=Vector3.Lerp(wantedPoint,u,
		    			moveDamping * Time.deltaTime);
		
		// Height eases on its own so vertical motion has its own damping.
		float wantedHeight = u.y + height;
		float currentHeight = myTransform.position.y;
		currentHeight = Mathf.Lerp (currentHeight, wantedHeight, heightDamping * Time.deltaTime);
		
		myTransform.position=wantedPoint;
		// The offset is along world -Z, not behind the target's facing, so the viewing angle stays
		// fixed as the target turns.
		myTransform.position-=Vector3.forward*distance;
		myTransform.position=new Vector3(myTransform.position.x,currentHeight,myTransform.position.z)+cameraPan;
		
		// Rotation is set before clamping, so a clamped camera keeps the angle computed for its
		// unclamped position.
		myTransform.LookAt(wantedPoint+cameraPan);
		
		if(myTransform.position.x<cameraMinX){
			Vector3 tempPos=myTransform.position;
			tempPos.x=cameraMinX;
			myTransform.position=tempPos;
		}else if(myTransform.position.x>cameraMaxX){
			Vector3 tempPos=myTransform.position;
			tempPos.x=cameraMaxX;
			myTransform.position=tempPos;
		}
		
		if(myTransform.position.z<cameraMinZ){
			Vector3 tempPos=myTransform.position;
			tempPos.z=cameraMinZ;
			myTransform.position=tempPos;
		}else if(myTransform.position.z>cameraMaxZ){
			Vector3 tempPos=myTransform.position;
			tempPos.z=cameraMaxZ;
			myTransform.position=tempPos;
		}
	}
	
	public void SetTarget (Transform clickedTarget)
	{
		target=clickedTarget;
	}
	
	public void GetNewTarget ()
	{
		GameObject[] tempObjects=GameObject.FindGameObjectsWithTag("Soldier");
		
		if(tempObjects!=null){
			if(tempObjects.Length>0){
				isTargetSearched=true;
				target=tempObjects[0].transform;
			}
		}
	}

	private void GetNewTargetCooldownCounter ()
	{
		getNewTargetCooldownCounter-=Time.deltaTime;
	}
	
	public void SetCameraPanning(Vector3 panning)
	{
		cameraPan=panning;
	}
	
	public Vector3 GetCameraPanning()
	{
		return cameraPan;
	}
	
    public void TranslateCameraPanning(Vector3 panning)
    {
		// The whole step is rejected if it would push pan X outside (-30,30) or Z outside
		// (-20,20); e.g. pan.x 28 plus 3 stays at 28. Y is not limited.
		if(cameraPan.x+panning.x<30 && cameraPan.x+panning.x>-30 && cameraPan.z+panning.z<20 && cameraPan.z+panning.z>-20){
        	cameraPan += panning;
		}
    }

	/// <summary>
	/// Repeats Update's placement and returns true when the result lies more than 0.1 beyond any X
	/// or Z bound; tempMyTransform is the same Transform object as myTransform, so these
	/// assignments move and rotate the camera.
	/// </summary>
	private bool CheckCameraPanningBounds(){
		if(target==null){
			GetNewTargetCooldownCounter();
			if(getNewTargetCooldownCounter<=0){
				getNewTargetCooldownCounter=getNewTargetCooldown;
				GetNewTarget();
			}
			return false;
		}
		Vector3 u=target.transform.position+target.transform.TransformDirection(Vector3.forward)*centerDistance;
		Vector3 tempWantedPoint=wantedPoint;
		Transform tempMyTransform=myTransform;
			tempWantedPoint=Vector3.Lerp(tempWantedPoint,u,
		    		moveDamping * Time.deltaTime);
		float wantedHeight = u.y + height;
		float currentHeight = myTransform.position.y;
		currentHeight = Mathf.Lerp (currentHeight, wantedHeight, heightDamping * Time.deltaTime);
		tempMyTransform.position=wantedPoint;
		tempMyTransform.position-=Vector3.forward*distance;
		tempMyTransform.position=new Vector3(tempMyTransform.position.x,currentHeight,tempMyTransform.position.z)+cameraPan;
		tempMyTransform.LookAt(wantedPoint+cameraPan);
		if(tempMyTransform.position.x<cameraMinX-0.1f){
			return true;
		}else if(tempMyTransform.position.x>cameraMaxX+0.1f){
			return true;
		}
		if(tempMyTransform.position.z<cameraMinZ-0.1f){
			return true;
		}else if(tempMyTransform.position.z>cameraMaxZ+0.1f){
			return true;
		}
		return false;
	}
	
	public void Shake()
	{
		// Shakes only while a target exists; strength and duration come from GameSettings.
		if(target!=null){
			iTween.ShakeRotation(myTransform.gameObject,new Vector3(GameSettings.cameraShakeX,GameSettings.cameraShakeY,GameSettings.cameraShakeZ),GameSettings.cameraShakeTime);
		}
	}
	
	/// <summary>
	/// Runs after a shake's duration: follows the given transform, or else the first soldier whose
	/// CharacterSoldier is not dead, leaving the target unchanged if all are dead.
	/// </summary>
	IEnumerator WaitToSetCameraTarget(Transform tempTarget)
	{
		yield return new WaitForSeconds(GameSettings.cameraShakeTime);
		if(tempTarget!=null){
			SetTarget(tempTarget);
		}else{
			GameObject[] soldiers=GameObject.FindGameObjectsWithTag("Soldier");
			for(int i=0;i<soldiers.Length;i++){
				if(!soldiers[i].GetComponent<CharacterSoldier>().isDead){
					SetTarget(soldiers[i].transform);
					break;
				}
			}
		}
	}
}
