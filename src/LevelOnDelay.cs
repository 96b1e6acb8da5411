/*
 * Start runs as a coroutine: it logs, waits the delay and then loads the scene at the given build
 * index.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;

public class LevelOnDelay : MonoBehaviour {
    public float delay;
    public int level;
	
    IEnumerator Start () {
        Debug.Log("Wait for " + delay + " seconds, then load level " + level);
        yield return new WaitForSeconds(delay);
        Debug.Log("Loading level " + level);
        SceneManager.LoadScene(level);
	}	
}
