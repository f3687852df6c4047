/*
 * Reports each Bullet-tagged collider entering this trigger as a left-arm hit.
 */
using UnityEngine;

public class LeftArm : MonoBehaviour {

	void OnTriggerEnter2D(Collider2D other) {
		if (other.tag == "Bullet") {
			GameEvents.HitLeftArm();
		}
	}
}
