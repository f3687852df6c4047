/*
 * Moves a pooled bullet up by Velocity each frame. Once a trigger has armed it and it reaches
 * EndPoint.y, it damages the recorded terrorist or civilian, returns itself to ObjectPool and
 * places a pooled hit particle at EndPoint.
 */
using UnityEngine;

public class BulletMovement : MonoBehaviour 
{
	public float Velocity, ScaleSpeed = 0.5f;
	public GameObject HitParticle;
	[HideInInspector]
	public Vector3 EndPoint;
	[HideInInspector]
	public float CoinPercentage;

	public bool instantiateParticle;
	private TerroristBehavior tb;
	private CivilianBehavior cb;

	public int damage;

	// Use this for initialization
	void Start () 
	{

	}
	
	// Update is called once per frame
	void Update () 
	{
		transform.position = new Vector3(transform.position.x, transform.position.y + Velocity, transform.position.z);
		// A bullet is armed only after a trigger sets instantiateParticle; an unarmed bullet keeps
		// moving until the horizon pools it.
		if(transform.position.y >= EndPoint.y && instantiateParticle == true)
		{
			if(tb != null) 
			{
				tb.Hit(CoinPercentage, damage);
			}
			else if(cb != null) 
			{
				cb.Hit(damage);

				Debug.Log("hit civilian");
			}

			// Clears the targets and the armed flag before pooling, so a reused bullet starts
			// unarmed.
			Reset();
			ObjectPool.Instance.PoolObject(gameObject);
			
			GameObject particle = ObjectPool.Instance.GetObjectForType(HitParticle.name, false, string.Empty);
			particle.transform.position = new Vector3(EndPoint.x, EndPoint.y, 0);
		}
	}

	void OnTriggerEnter2D (Collider2D other)
	{
		if (other.tag == "Horizon")
		{
			Reset();
			ObjectPool.Instance.PoolObject(gameObject);
		}

		// colissori com o terrorista
		if (other.tag == "Player")
		{
			tb = other.GetComponent<TerroristBehavior>();
			if (tb != null) {
				// If the bullet is already above EndPoint, EndPoint moves to the current position
				// so the particle appears where the bullet is.
				if(EndPoint.y < transform.position.y)
				{
					EndPoint = transform.position;
				}
			}
			instantiateParticle = true;
		}
		//colissor com o civilian
		if (other.tag == "Civilian")
		{
			cb = other.GetComponent<CivilianBehavior>();
			if (cb != null) {
				if(EndPoint.y < transform.position.y)
				{
					EndPoint = transform.position;
				}
			}
			instantiateParticle = true;
		}
		//colissor com o boss
		if (other.tag == "Boss")
		{			
			// A boss hit resolves at the current position on the next Update.
			instantiateParticle = true;
			EndPoint = transform.position;
		}
	}

	private void Reset()
	{
		tb = null;
		cb = null;
		instantiateParticle = false;
	}
}
