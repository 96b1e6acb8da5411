/*
 * Runs a portal's FMOD loop and particle emission. Automatic portals start the loop at Start,
 * while manual ones get zero emission and no loop there. DelayedStop later ends both.
 */
using System.Collections;
using FMODUnity;
using UnityEngine;

public class EnemyPortal : MonoBehaviour {
    [SerializeField, EventRef]
    private string loop;
    private FMOD.Studio.EventInstance loopInstance;

    public bool manual;
    public float manualEmission = 500f;

    private void Start() {
        if (manual) {
            ParticleSystem.EmissionModule emission = gameObject.GetComponent<ParticleSystem>().emission;
            emission.rate = 0f;
        } else {
            StartLoop();
        }

    }

    public void DelayedStop(float delay) {
        StartCoroutine(StopAfterTime(delay));
    }

    /// <summary>
    /// After the delay, stops the loop with fade-out, releases it and zeroes emission.
    /// </summary>
    IEnumerator StopAfterTime(float delay) {
        yield return new WaitForSeconds(delay);
        StopLoop();
        ParticleSystem.EmissionModule emission = gameObject.GetComponent<ParticleSystem>().emission;
        emission.rate = 0f;
    }

    public void StartLoop() {
        loopInstance = Sound.CreateInstance(loop);
        if (loopInstance != null) {
            loopInstance.start();
            // The 3D position is set once, right after start, from where the object is at that
            // moment.
            loopInstance.set3DAttributes(RuntimeUtils.To3DAttributes(gameObject));
        }
    }

    public void StopLoop() {
        if (loopInstance != null) {
            loopInstance.stop(FMOD.Studio.STOP_MODE.ALLOWFADEOUT);
            loopInstance.release();
        }
    }
}
