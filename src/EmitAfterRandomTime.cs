/*
 * After a random wait, plays a particle system found on this object or on its first child that has
 * one, plus an FMOD emitter on this object when present.
 */
using UnityEngine;
using System.Collections;

public class EmitAfterRandomTime : MonoBehaviour {
    [SerializeField]
    float _min = 1.0f;
    [SerializeField]
    float _max = 3.0f;
    [SerializeField]
    bool _onStart = true;

    void Start() {
        if (_onStart) {
            Begin();
        }
	}	
	
	/// <summary>
	/// Positive arguments replace the stored bounds for later calls as well; Begin(2) with a max of
	/// 3 waits between 2 and 3 seconds.
	/// </summary>
	public void Begin(float min = -1, float max = -1) {
        if (min > 0) {
            _min = min;
        }

        if (max > 0) {
            _max = max;
        }

		StartCoroutine (Delay (Random.Range (_min, _max)));
	}

	IEnumerator Delay(float d) {
        yield return new WaitForSeconds(d);
        
		ParticleSystem ps = GetComponent<ParticleSystem>();
		if(ps == null) {
			// Passing true includes inactive children in the search.
			ParticleSystem[] pss = GetComponentsInChildren<ParticleSystem>(true);
			if(pss != null && pss.Length > 0 && pss[0] != null) {
				ps = pss[0];
			}
		}
		if(ps != null) {
			ps.Play();
		}

		FMODUnity.StudioEventEmitter fsee = GetComponent<FMODUnity.StudioEventEmitter>();
		if(fsee != null) {
			fsee.Play();
		}
	}
}
