/*
 * Destroys an effect object after its particles have had time to finish.
 */
using UnityEngine;
using System.Collections;

public class ExplosionDestroy : MonoBehaviour {
  
    private Transform myTransform;

	public float particleEmitterDestroyTime = 10.0f;

    void Awake () {
        myTransform = transform;
    }

    void Start () {
        // The object's own non-looping ParticleSystem is used first, then its first child's, with
        // a lifetime of duration + startLifetime + 1 s (2 + 3 + 1 = 6 s). A child with a legacy
        // particleEmitter uses particleEmitterDestroyTime instead; looping systems get no timer.
        if(myTransform.particleSystem != null && !myTransform.particleSystem.loop){
            StartCoroutine(WaitToDestroy(myTransform.particleSystem.duration + myTransform.particleSystem.startLifetime + 1));
        }
        else if (myTransform.childCount > 0 && myTransform.GetChild(0).particleSystem != null && !myTransform.GetChild(0).particleSystem.loop){
            StartCoroutine(WaitToDestroy(myTransform.GetChild(0).particleSystem.duration + myTransform.GetChild(0).particleSystem.startLifetime + 1));
        }
        else if (myTransform.childCount > 0 && myTransform.GetChild(0).particleEmitter != null){
            StartCoroutine(WaitToDestroy(particleEmitterDestroyTime));
        }
    }

    private IEnumerator WaitToDestroy(float seconds)
    {
        yield return new WaitForSeconds(seconds);
        Destroy(transform.gameObject);
    }

}
