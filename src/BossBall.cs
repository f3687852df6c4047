/*
 * Stores the object's position in Start so it can be put back there: OnEnable and ResetPosition
 * move it to that point, and Reset also stops Animator playback and deactivates the object.
 */
using UnityEngine;

public class BossBall : MonoBehaviour {

    Vector3 _originalPosition;

    void Start() {
        _originalPosition = transform.position; 
    }

    void Update() {

    }

    public void Reset() {
        gameObject.GetComponent<Animator>().StopPlayback();
        transform.position = _originalPosition;
        this.gameObject.SetActive(false);
    }

    void OnEnable() {
        transform.position = _originalPosition;
    }

    public void ResetPosition() {
        transform.position = _originalPosition;
    }
}
