/*
 * A boundary that reacts when the player strikes it: it raises a hit and spawns coins at the first
 * contact point.
 */
using UnityEngine;
using Bigfoot;

public class BTBounds : MonoBehaviour 
{
	public float CoinPercentage = 0.2f;
	private bool _canBeHit = true;

	void OnCollisionEnter2D (Collision2D coll) 
	{
		if(coll.gameObject.tag == "Player" && _canBeHit)
		{
			// Compares squared speed with 0.2, so no square root is needed; _canBeHit and AllowHit
			// give a one-second cooldown.
			if(coll.gameObject.rigidbody2D.velocity.sqrMagnitude > 0.2f)
			{
				GameEvents.Hit();			
				_canBeHit = false;
				Invoke("AllowHit", 1.0f);

				Vector3 vec = new Vector3(coll.contacts[0].point.x, coll.contacts[0].point.y, 0f);
				Singleton<CoinSpawner>.Instance.SpawnCoins(vec, CoinPercentage);
			}
		}
	}

	void AllowHit()
	{
		_canBeHit = true;
	}
}
