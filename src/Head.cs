/*
 * Reports bullet hits on the head with its position and the bullet's damage.
 */
using UnityEngine;

public class Head : MonoBehaviour {

	void OnTriggerEnter2D(Collider2D other) {
		if (other.tag == "Bullet") {
			BulletMovement b = other.GetComponent<BulletMovement>();
			GameEvents.HitHead(transform.position, b.damage);
		}
	}
	
}
