/*
 * A civilian that falls straight down each frame while the game runs, speeding up as it goes, and
 * fades in when enabled. On reaching endPositionY, or when its hit points run out, it is reset to
 * its spawn point, reported through GameEvents.PositionAvailable and returned to the pool. Dying
 * also spawns an effect and costs the player life through LostLife. Game over and pause stop the
 * fall, and the running event resumes it.
 */
using UnityEngine;
using System.Collections;

public class CivilianBehavior : MonoBehaviour {
	public float speed = 1.0f; //Speed of the enemies, increments by time
	public int hitPoints = 1; //HP of the enemy
	public float AlphaDuration;
	private int currentHitPoints;

	private bool isGameRunning = true;
	private float _currentSpeed;
	public float endPositionY = -2.5f;
	/// <summary>
	/// Captured once in Start, so every reuse from the pool respawns at the first position the
	/// object had.
	/// </summary>
	private Vector3 startPosition;

	public ObjectPool pool;

	private SpriteRenderer sp;

	public float damage;
	public GameObject CivilianDiedFX;

	void Start() {
		startPosition = transform.position;
		currentHitPoints = hitPoints;
		_currentSpeed = speed;
		pool = ObjectPool.Instance;
	}

	void OnEnable() {
		isGameRunning = true;
		GameEvents.OnGameOver += this.GameOver;
		GameEvents.OnGameStopped += this.GameStopped;
		GameEvents.OnGameRunning += this.GameRunning;

		sp = GetComponent<SpriteRenderer>();
		StartCoroutine(ApplyAlpha(AlphaDuration));
	}

	/// <summary>
	/// Raises the sprite's alpha linearly from near 0 to 1 over duration seconds; a duration of 0
	/// leaves alpha unchanged.
	/// </summary>
	IEnumerator ApplyAlpha(float duration) {
		if (duration != 0) {
			var currentDur = 0f;
			
			while (currentDur < duration) {
				currentDur += Time.deltaTime;
				sp.color = new Color(sp.color.r, sp.color.g, sp.color.b, 1f * (currentDur/duration));
				yield return new WaitForEndOfFrame();
			}
		}

		yield return null;
	}

	void OnDisable() {
		GameEvents.OnGameOver -= this.GameOver;
		GameEvents.OnGameStopped -= this.GameStopped;
		GameEvents.OnGameRunning -= this.GameRunning;
	}

	void GameOver() {
		isGameRunning = false;
	}

	void GameStopped() {
		isGameRunning = false;
	}

	void GameRunning() {
		isGameRunning = true;
	}

	void Update() {
		if (isGameRunning) {
			//Set object's transform's position this frame to it's move speed * the time since last frame was rendered * direction
			transform.position = new Vector3(transform.position.x, transform.position.y - Time.deltaTime * _currentSpeed, 0);
			// Grows speed by 0.5% per frame, so after 100 frames it is about 1.65 times the start
			// speed, and the rate of growth depends on frame rate.
			_currentSpeed *= 1.005f;
			if (transform.position.y <= endPositionY) {
				Reset();
				GameEvents.PositionAvailable(this.gameObject);
				pool.PoolObject(gameObject);
				
			}
		}
		
	}
	
	public void Hit(int weaponDamage) {
		currentHitPoints -= weaponDamage;
		if (currentHitPoints <= 0) {
			Instantiate(CivilianDiedFX, transform.position, Quaternion.identity);
			GameEvents.Instance.LostLife(damage);
			Reset();
			GameEvents.PositionAvailable(this.gameObject);

			pool.PoolObject(gameObject);
		}
	}
	
	public void Reset() {
		transform.position = startPosition;
		isGameRunning = true;
		currentHitPoints = hitPoints;
		_currentSpeed = speed;
	}
}
