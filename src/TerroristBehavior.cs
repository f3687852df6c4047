/*
 * Drives one pooled enemy that walks down the screen, speeding up each frame, starts shooting at
 * ShootPositionY and explodes at ExplodePositionY, costing the player life through GameEvents.
 * Each enable fades the sprite in and subscribes to the game-state events that gate movement;
 * disable unsubscribes. When hits bring its hit points to zero, it rolls independent drops, spawns
 * coins and scores, then resets and returns itself to the ObjectPool, as the explode path also
 * does. This class never sets walking to true itself.
 */
using System.Collections;
using Bigfoot;
using UnityEngine;

[RequireComponent(typeof(Animator))]
public class TerroristBehavior : MonoBehaviour {

    public float speed = 1f;
    public float AlphaDuration;
    public int hitPoints = 1;
    public float timeBetweenShots = 2f;
    public float ShootPositionY = -1;
    public float ExplodePositionY = -2.5f;
    public float explotionDamage;
    public float shootDamage;
    private bool shooting = false;
    public bool walking;
    public GameObject TerroristDiedFX;
    public GameObject TerroristSurvivedFX;
    private int currentHitPoints;
    public Transform coinSpawnPosition;
    public ParticleSystem particleSystemShoot;
    private float _currentSpeed;
    private bool isGameRunning = true;
    private SpriteRenderer sp;
    private Animator _anim;
    private PowerUps powerups;
    public GameObject life;
    public GameObject airstrike;
    public GameObject bonusCoin;
    public GameObject tilt;
    public int points = 10;
    public float lifeProbability = 0.0025f;
    public float airstrikeProbability = 0.0025f;
    public float bonusCoinProbability = 0.0025f;
    public float tiltProbability = 0.0025f;
    private Vector3 startPosition;
    public AudioClip shootSound;
    public GameEvents events;
    public ObjectPool pool;
    public bool ShouldVibrate = false;
    // Use this for initialization
	void Start () 
    {
        // Start runs once per object, so Reset and ResetGameOver always return it to where it
        // stood when it first started.
        startPosition = this.transform.position;
        _anim = GetComponent<Animator>();
        currentHitPoints = hitPoints;
        _currentSpeed = speed;
        powerups = Singleton<PowerUps>.Instance;
	    events = Singleton<GameEvents>.Instance;
	    pool = ObjectPool.Instance;
	}

    /// <summary>
    /// Runs on every reuse from the pool, restoring the flag and subscriptions. sp is fetched here
    /// because OnEnable runs before Start on the first activation.
    /// </summary>
    void OnEnable()
    {
        isGameRunning = true;
        GameEvents.OnGameOver += GameOver;
        GameEvents.OnGameStopped += GameStopped;
        GameEvents.OnGameRunning += GameRunning;
        sp = GetComponent<SpriteRenderer>();
        StartCoroutine(ApplyAlpha(AlphaDuration));
    }

    /// <summary>
    /// Raises alpha toward 1 over duration seconds, one step per frame; for example, duration 0.5
    /// at 60 fps takes about 30 steps of roughly 0.033. A duration of 0 skips the fade and leaves
    /// alpha unchanged.
    /// </summary>
    IEnumerator ApplyAlpha(float duration)
    {
        if (duration != 0)
        {
            float currentDur = 0;
            while (currentDur < duration)
            {
                currentDur += Time.deltaTime;
                sp.color = new Color(sp.color.r, sp.color.g, sp.color.b, 1 * (currentDur / duration));
                yield return new WaitForEndOfFrame();
            }
        }
        yield return null;
    }

    void OnDisable()
    {
        GameEvents.OnGameOver -= GameOver;
        GameEvents.OnGameStopped -= GameStopped;
        GameEvents.OnGameRunning -= GameRunning;
    }

    void GameOver()
    {
        isGameRunning = false;
    }

    void GameStopped()
    {
        isGameRunning = false;
    }

    void GameRunning()
    {
        isGameRunning = true;
    }

	// Update is called once per frame
	void Update ()
	{
	    if (isGameRunning && walking)
	    {
	        // Moves down by speed times frame time, then grows _currentSpeed by 0.5% per frame, so
	        // the rise depends on frame rate: at 60 fps speed grows about 35% per second (1.005^60
	        // ≈ 1.35).
	        transform.position = new Vector3(transform.position.x, transform.position.y - (Time.deltaTime * _currentSpeed),
                0);
	        _currentSpeed *= 1.005f;
            // The shoot branch runs once, guarded by shooting. The explode test sits in the else
            // branch, so on the frame shooting starts it is skipped even below ExplodePositionY
            // and runs from the next frame.
            if (transform.position.y <= ShootPositionY && !shooting)
            {
                shooting = true;
                _anim.SetTrigger("Shoot");
                // With no shootDamage the enemy only plays the Shoot trigger. Otherwise the
                // particle object is enabled, or, with no particles, the sound plays once, and the
                // repeating Shoot coroutine starts.
                if (shootDamage > 0)
                {
                    if (particleSystemShoot != null)
                    {
                        particleSystemShoot.gameObject.SetActive(true);
                    }
                    else if (shootSound != null)
                    {
                        SoundManager.PlaySFX(shootSound);
                    }
                    StartCoroutine(Shoot());
                }
                if (ShouldVibrate)
                {
                    Handheld.Vibrate();
                }
                
            }
            else if (transform.position.y <= ExplodePositionY)
	        {
                walking = false;
                _anim.SetTrigger("Run");
                StartCoroutine(Explode());
            }
        }
	}

    /// <summary>
    /// Waits a frame, then deals shootDamage every timeBetweenShots while both flags hold. Reset or
    /// reaching the explode point clears one of them, ending the loop at its next check;
    /// isGameRunning is not consulted here.
    /// </summary>
    IEnumerator Shoot()
    {
        yield return new WaitForEndOfFrame();
        while (shooting && walking)
        {
            if (particleSystemShoot != null)
            {
                particleSystemShoot.Play();
                SoundManager.PlaySFX(shootSound);
            }
            events.LostLife(shootDamage);
            yield return new WaitForSeconds(timeBetweenShots);
        }
    }

    /// <summary>
    /// Damage, reset, position release and return to the pool all happen within the first frame of
    /// this coroutine.
    /// </summary>
    IEnumerator Explode()
    {
        Instantiate(TerroristSurvivedFX, transform.position, Quaternion.identity);
        events.LostLife(explotionDamage);
        Reset();
        GameEvents.PositionAvailable(gameObject);
        pool.PoolObject(gameObject);
        yield return null;
    }

    public void Hit(float coinPercentage, int damage)
    {
        // Excess damage is simply discarded; any value at or below zero counts as a kill.
        currentHitPoints -= damage;
        if (currentHitPoints <= 0)
        {
            // Each drop draws its own roll in thousandths, so several drops can appear from one
            // kill. With the default 0.0025, rolls 0.000, 0.001 and 0.002 succeed, about 3 in
            // 1000.
            var value = NGUITools.RandomRange(0, 1000) / 1000f;
            if (lifeProbability >= value)
            {
                Singleton<CoinSpawner>.Instance.SpawnPowerUp(life, coinSpawnPosition.position);
                // Life, airstrike and tilt drops are also announced through PowerUpBought, which
                // TiltSystem.CheckTilt uses to add tilt stock; bonus coins are not announced.
                events.PowerUpBought("Lives",1);
            }

            value = NGUITools.RandomRange(0, 1000) / 1000f;
            if (airstrikeProbability >= value)
            {
                Singleton<CoinSpawner>.Instance.SpawnPowerUp(airstrike, coinSpawnPosition.position);
                events.PowerUpBought("Airstrike", 1);
            }

            value = NGUITools.RandomRange(0, 1000) / 1000f;
            if (tiltProbability >= value)
            {
                Singleton<CoinSpawner>.Instance.SpawnPowerUp(tilt, coinSpawnPosition.position);
                events.PowerUpBought("Tilt", 1);
            }

            value = NGUITools.RandomRange(0, 1000) / 1000f;
            if (bonusCoinProbability >= value)
            {
                Singleton<CoinSpawner>.Instance.SpawnPowerUp(bonusCoin, coinSpawnPosition.position);
            }

            // Coins spawn on every kill whatever the drops; Kill scores before Reset moves the
            // object, and pooling comes last.
            Singleton<CoinSpawner>.Instance.SpawnCoins(coinSpawnPosition.position, coinPercentage);
            Kill();
            Reset();
            GameEvents.PositionAvailable(gameObject);
            pool.PoolObject(gameObject);
        }
    }

    public void SetSpeed(float multiplier)
    {
        // Replaces the current speed and drops any acceleration built up so far; speed 1 with
        // multiplier 2 gives 2, which then keeps growing each frame.
        _currentSpeed =  speed * multiplier;
    }

    public void Kill()
    {
        Instantiate(TerroristDiedFX, transform.position, Quaternion.identity);
        // Score is points times the "Points" entry of the PowerUps table, which must hold a boxed
        // int; for example, 10 points with an entry of 2 scores 20.
        events.ScoredPoint(points * (int) powerups.ht["Points"]);
    }

    /// <summary>
    /// Restores the spawn state for pool reuse and also sets isGameRunning true, whereas
    /// ResetGameOver leaves that flag alone so a stopped game stays stopped.
    /// </summary>
    public void Reset()
    {
        if (particleSystemShoot != null)
        {
            particleSystemShoot.gameObject.SetActive(false);
        }
        transform.position = startPosition;
        isGameRunning = true;
        currentHitPoints = hitPoints;
        walking = false;
        shooting = false;
        _currentSpeed = speed;
    }

    public void ResetGameOver()
    {
        if (particleSystemShoot != null)
        {
            particleSystemShoot.gameObject.SetActive(false);
        }
        transform.position = startPosition;
        currentHitPoints = hitPoints;
        walking = false;
        shooting = false;
        _currentSpeed = speed;
    }
}
