/*
 * Destroys this GameObject SecondsToDestroy seconds after Start, using a coroutine that waits and
 * then calls Destroy.
 */
using UnityEngine;
using System.Collections;

public class AutodestroyAfterSeconds : MonoBehaviour {

    public float SecondsToDestroy = 2.0f;

    void Start() {
        StartCoroutine(DestroyAfterSeconds(SecondsToDestroy));
    }

    IEnumerator DestroyAfterSeconds(float secs) {
        yield return new WaitForSeconds(secs);
        Destroy(gameObject);
    }
}
