using UnityEngine;

/// <summary>
/// SETUP PLACE: script for the PlayerCharacter
/// * Script places an audiolistener the PC always wants to follow.
/// Set what a variable for the desired audiolistener and its background GameObject
/// 
/// DEVELOPER NOTES
/// Logic: myAudioListener is some GameObject. The attached audiolistener is affecting
/// hearing.
/// </summary>

public class AudioListenerMaker : MonoBehaviour
{	
	public Transform myAudioListener;
	
	// Mikä kamera PC:tä seuraa
	CameraFollowTarget cameraFollowTarget;
	
	
	/// <summary>
	/// Instantiate replaces the prefab reference with the spawned clone, so FixedUpdate moves the
	/// clone.
	/// </summary>
	void Start()
	{
		// Alustetemme kuuntelijan ja otamme kameran talteen
		myAudioListener = (Transform)Instantiate(myAudioListener, transform.position, myAudioListener.rotation);
		cameraFollowTarget = GetComponent<CameraFollowTarget>();
	}
	
	void FixedUpdate()
	{
		// Jos kameran seurana on joku, niin ladataan pseudokuunteluobjektimme siihen sijaintiin.
		if(cameraFollowTarget != null && cameraFollowTarget.target != null) {
			// The listener sits 2 units above whatever the camera follows. Without a target it
			// stays where it last was.
			myAudioListener.position = cameraFollowTarget.target.position + new Vector3(0,2,0);
		}
	}
	
}
