/*
 * Reports each Bullet-tagged collider entering this trigger as a right-arm hit.
 */
using UnityEngine;

public class RightArm : MonoBehaviour {

	void OnTriggerEnter2D(Collider2D other) {
		if (other.tag == "Bullet") {
			GameEvents.HitRightArm();
		}
	}
}
