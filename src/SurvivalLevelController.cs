/*
 * Runs one survival level: it takes the level's config when the scene reports it has loaded,
 * spawns enemies and civilians from a shared pool at random spread-out x positions while the game
 * runs, and ends the round when the score reaches the target or a game-over event fires. The
 * isGameRunning flag is set by StartGame, Resume and Continue and cleared by Pause and GameOver,
 * and it gates spawning, the airstrike, the tilt gun and its timer. The won flag, progress, weapon
 * and ammo go to PlayerPrefs so a later survival scene can re-equip the player's loadout after a
 * win. LevelLoaded must set dto before StartGame, a score check or GameOver runs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Bigfoot;

public class SurvivalLevelController : MonoBehaviour
{
	[System.Serializable]
	public class SurvivalLevel
	{
		public float Duration;
		public float TimeBetweenTerrorist;
		public float TerroristSpeedMultiplier;
		public int AmountOfTerrorists;
		public GameObject[] enemies;
	}
	/// <summary>
	/// Set only by LevelLoaded; the score check, the spawner and GameOver all read it without a
	/// null check.
	/// </summary>
	private LevelDTO dto;
	
    public ObjectPool pool;
	public float YSpawnPosition;
	public float MinX = -8f;
	public float MaxX = 8f;

	public UILabel LevelLabel;
	public UILabel LevelNumber;
	public GameObject shop;
	public AirstrikeSystem airstrikeSystem;
	public GameObject pausePanel;
	public PointsSystem pointSystem;
	public LifeSystem lifeSystem;
	public SpriteRenderer font;
	public GameObject WonPanel;
	public FacebookShare wonLevelFacebookShare;
	/// <summary>
	/// Lets the level-number tween play only on the first StartSpawning run, so Resume and
	/// Continue, which restart the spawner, don't replay it.
	/// </summary>
	private bool firstTime = true;

	public UILabel objetive;

	[HideInInspector]
	public int CoinsAmount = 0;

	private string currentWeapon;
	private string currentAmmo;
	private GameObject goWeapon;
	// The tilt gun's timer, kept so Resume can go on with it where Pause stopped it.
	private IEnumerator machineGunTimer;
	public GameObject tiltMachineGun;
	public float timeMachineGunActive;
	public TiltSystem tiltSystem;

	private bool isGameRunning = false;

	void Start()
	{
		GeneralEventSystem.OnLevelFinishedLoadingWithConfigEvent += LevelLoaded;
		// The saved loadout is used only in the two survival scenes and only when the last round
		// was won; otherwise the default weapon and bullets are equipped.
		if((Application.loadedLevelName == "SurvivalLevelMode" || 
		    Application.loadedLevelName == "SurvivalBoss") &&
		   PlayerPrefs.GetInt("LevelWon",0) == 1)
		{
			InventoryEvents.EquipWeapon(PlayerPrefs.GetString("WeaponCampaign"));
			InventoryEvents.EquipAmmo(PlayerPrefs.GetString("AmmoCampaign"));
		}
		else
		{
			InventoryEvents.EquipWeapon(InventoryController.WeaponsEnum.WEAPON3.ToString());
			InventoryEvents.EquipAmmo(Ammo.BULLET.ToString());
		}
	}
	void OnDestroy()
	{
		GeneralEventSystem.OnLevelFinishedLoadingWithConfigEvent -= LevelLoaded;
	}
	void OnEnable()
	{
		GameEvents.OnGameOver += GameOver;
		GameEvents.OnScoredPoint += CheckScore;
		InventoryEvents.OnWeaponEquip += SetWeapon;
		InventoryEvents.OnAmmoEquiped += SetAmmo;
		TerroristEvents.OnCoinPickedUp += PickedUpCoin;
		GameEvents.OnWeaponActive += SetGOWeapon;
		GameEvents.OnPositionAvailable += RemovePeople;
	}
	void OnDisable()
	{
		GameEvents.OnGameOver -= GameOver;
		GameEvents.OnScoredPoint -= CheckScore;
		InventoryEvents.OnWeaponEquip -= SetWeapon;
		InventoryEvents.OnAmmoEquiped -= SetAmmo;
		TerroristEvents.OnCoinPickedUp -= PickedUpCoin;
		GameEvents.OnWeaponActive -= SetGOWeapon;
		GameEvents.OnPositionAvailable -= RemovePeople;
	}
	void SetWeapon(string w)
	{
		currentWeapon = w;
		PlayerPrefs.SetString("WeaponCampaign",currentWeapon);
	}
	void PickedUpCoin()
	{
		// Each coin adds 4; only Restart sets the total back to 0.
		CoinsAmount += 4;
	}
	void SetAmmo(string a)
	{
		currentAmmo = a;
	}
	public void SetGOWeapon(GameObject go)
	{
		goWeapon = go;
	}
	void LevelLoaded(ISceneDTO obj)
	{
		dto = (LevelDTO)obj;
		if(font != null)
		{
			font.sprite = dto.font;
		}
		if(objetive != null)
			objetive.text = dto.PointsNeeded.ToString();
	}
	
	
	void CheckScore(int obj)
	{
		StartCoroutine(CheckAfterScore());
	}
	IEnumerator CheckAfterScore()
	{
		// Waiting until the end of the frame reads pointSystem.score after the rest of that
		// frame's work, not at the moment the score event fires.
		yield return new WaitForEndOfFrame();
		if(pointSystem.score >= dto.PointsNeeded)
		{
			// Progress moves on only when the furthest level reached is won: saved 3 and winning
			// level 3 stores 4, while winning level 1 again leaves 3.
			if(PlayerPrefs.GetInt("CurrentSurvivalLevel",0) == dto.LevelNumber)
			{
				PlayerPrefs.SetInt("CurrentSurvivalLevel",dto.LevelNumber+1);
				PlayerPrefs.SetInt("LevelUnlocked",1);
			}
			
			WonPanel.SetActive(true);
			PlayerPrefs.SetInt("LevelWon",1);
			PlayerPrefs.SetString("WeaponCampaign",currentWeapon);
			PlayerPrefs.SetString("AmmoCampaign",currentAmmo);
			GameOver();
		}
	}
	void GameOver()
	{
		PlayerPrefs.SetString("LastLevelPlayed",dto.LevelNumber.ToString());
		goWeapon.SetActive(true);
		tiltMachineGun.SetActive(false);
		
		isGameRunning = false;
		// This also ends the tilt timer, which is why the gun swap is undone by hand just above.
		StopAllCoroutines();
		foreach(InventoryController.WeaponsEnum w in System.Enum.GetValues(typeof(InventoryController.WeaponsEnum)))
		{
			PlayerPrefs.DeleteKey(w.ToString());
		}
		
		// Terrorists carry the "Player" tag; each one found is reset and handed back to the pool,
		// and civilians get the same treatment below.
		GameObject[] terrorists = GameObject.FindGameObjectsWithTag("Player");
		foreach(GameObject go in terrorists)
		{
			TerroristBehavior tb = go.GetComponent<TerroristBehavior>();
			if(tb != null)
			{
				tb.ResetGameOver();
			}
			pool.PoolObject(go);						
		}
		GameObject[] civilians = GameObject.FindGameObjectsWithTag("Civilian");
		foreach(GameObject go in civilians)
		{
			CivilianBehavior cb = go.GetComponent<CivilianBehavior>();
			if(cb != null)
			{
				cb.Reset();
			}
			pool.PoolObject(go);						
		}
	}
	private void Airstrike()
	{
		if(isGameRunning)
		{
			GameEvents.Instance.Airstrike();

			StartCoroutine(PoolTerrorists());
		}
	}
	private void TiltGun()
	{
		if(isGameRunning)
		{
			GameEvents.Instance.Tilt();

			goWeapon.SetActive(false);
			tiltMachineGun.SetActive(true);
			
			machineGunTimer = DeactiveMachineGun();
			StartCoroutine(machineGunTimer);
		}
	}
	IEnumerator DeactiveMachineGun()
	{
		float elapsed = 0f;
		// Only running time counts, and Pause keeps this iterator, so with timeMachineGunActive 5
		// and a pause at 2 s, Resume continues with 3 s left.
		while(elapsed < timeMachineGunActive)
		{
			if(isGameRunning)
				elapsed += Time.deltaTime;
			yield return new WaitForEndOfFrame();
		}
		
		goWeapon.SetActive(true);
		tiltMachineGun.SetActive(false);
	}
	IEnumerator PoolTerrorists()
	{
		int i = 0;
		float duration = airstrikeSystem.duration;
		
		yield return new WaitForSeconds(1f);
		// i counts one-second ticks after a first one-second wait: with duration 3.5, terrorists
		// are cleared at 1, 2, 3 and 4 s, and the loop stops when i reaches 4.
		while(i < duration)
		{
			GameObject[] terrorists = GameObject.FindGameObjectsWithTag("Player");
			foreach(GameObject go in terrorists)
			{
				TerroristBehavior tb = go.GetComponent<TerroristBehavior>();
				if(tb != null)
				{
					tb.Kill();
					tb.Reset();
				}
				pool.PoolObject(go);						
			}
			i++;
			
			yield return new WaitForSeconds(1f);
		}
	}
	public void StartGame()
	{
		shop.SetActive(false);
		isGameRunning = true;
		
		StartCoroutine(StartSpawning());
		GameEvents.Instance.GameStart();
		
		// The won flag and the saved loadout are reset to defaults, so only a win in this round
		// can carry a loadout forward.
		PlayerPrefs.SetInt("LevelWon",0);
		PlayerPrefs.SetString("WeaponCampaign",InventoryController.WeaponsEnum.WEAPON3.ToString());
		PlayerPrefs.SetString("AmmoCampaign",Ammo.BULLET.ToString());
	}
	
	List<GameObject> peopleAlive;
	IEnumerator StartSpawning()
	{
		PlayerPrefs.SetInt("LevelWon",0);
		// The level shown to the player is one higher than dto.LevelNumber.
		int levelNumber = dto.LevelNumber + 1;

		// Milestone achievements for levels 5, 10, 20 and 50, given only when logged in; this runs
		// on every StartSpawning call, including from Resume and Continue.
		if(FB.IsLoggedIn)
		{
			switch(levelNumber)
			{
				case 5:
					FacebookAchievements.Instance.GiveAchievement("http://203.0.113.10/BeatTerrorism/Achievements/BeatLevel5.html");
					break;
				case 10:
					FacebookAchievements.Instance.GiveAchievement("http://203.0.113.10/BeatTerrorism/Achievements/BeatLevel10.html");
					break;
				case 20:
					FacebookAchievements.Instance.GiveAchievement("http://203.0.113.10/BeatTerrorism/Achievements/BeatLevel20.html");
					break;
				case 50:
					FacebookAchievements.Instance.GiveAchievement("http://203.0.113.10/BeatTerrorism/Achievements/BeatLevel50.html");
					break;
			}
		}

		if(firstTime)
		{
			LevelLabel.text = levelNumber.ToString();
			LevelNumber.text = LevelLabel.text;
			UITweener tween = LevelLabel.GetComponent<UITweener>();
			tween.ResetToBeginning();
			tween.PlayForward();
			firstTime = false;
		}
		
		// A new list on each run, so spacing checks consider only people spawned since the last
		// start.
		peopleAlive = new List<GameObject>();
		
		while(isGameRunning)
		{
			yield return new WaitForSeconds(dto.TimeBetweenEnemies);
			// The loop condition calls RandomRange again on each check, so the count of spawns in
			// one wave is not a single fixed draw.
			for(int i = 0; i < NGUITools.RandomRange(1,dto.AmountOfEnemies); i++)
			{
				float xPos = 0f;
				bool valid = false;
				int tries = 0;
				// Up to 10 random x values are tried, and any within 1 unit of a tracked person is
				// rejected: with someone at x 2, 2.7 fails and 3.5 passes. After 10 failures, this
				// spawn is skipped.
				while(!valid && tries < 10)
				{
					tries++;
					xPos = Random.Range(MinX,MaxX);
					valid = true;
					foreach(GameObject p in peopleAlive)
					{
						if(Mathf.Abs(xPos - p.transform.position.x) <= 1f)
						{
							valid = false;
							break;
						}
					}
				}
				if(valid)
				{
					// prob runs from 0 to 1; with civilianProbability 0.3, a roll below 0.3 spawns
					// a civilian and anything else spawns a random enemy from the level's list.
					float prob = NGUITools.RandomRange(0,100)/100f;
					string name = string.Empty;
					
					if(prob < dto.civilianProbability)
					{
						name = "Civilian";
					}
					else
					{
						int index = NGUITools.RandomRange(0,dto.Enemies.Length-1);
						name = dto.Enemies[index].name;
					}

					// The pool hands out an object by prefab name, so a civilian prefab must be
					// registered as "Civilian".
					GameObject go = pool.GetObjectForType(name,false,string.Empty);
					go.transform.position = new Vector3(xPos,YSpawnPosition,0f);
					peopleAlive.Add (go);
					TerroristBehavior tb = go.GetComponent<TerroristBehavior>();
					if(tb != null)
					{
						tb.SetSpeed(dto.EnemySpeedMultiplier);
						tb.walking = true;
					}
				}
			}
		}
	}
	/// <summary>
	/// Removes the first match only; the break is needed because changing the list inside foreach
	/// would throw on the next step.
	/// </summary>
	void RemovePeople(GameObject toRemove)
	{
		foreach(GameObject p in peopleAlive)
		{
			if(toRemove == p)
			{
				peopleAlive.Remove(toRemove);
				break;
			}
		}
	}

	/// <summary>
	/// Clears the field as GameOver does, resets score, lives and coins, then waits one frame
	/// before re-equipping defaults and raising the restart event. It must be run as a coroutine.
	/// </summary>
	public IEnumerator Restart()
	{

		GameObject[] terrorists = GameObject.FindGameObjectsWithTag("Player");
		foreach(GameObject go in terrorists)
		{
			TerroristBehavior tb = go.GetComponent<TerroristBehavior>();
			if(tb != null)
			{
				tb.ResetGameOver();
			}
			pool.PoolObject(go);						
		}
		GameObject[] civilians = GameObject.FindGameObjectsWithTag("Civilian");
		foreach(GameObject go in civilians)
		{
			CivilianBehavior cb = go.GetComponent<CivilianBehavior>();
			if(cb != null)
			{
				cb.Reset();
			}
			pool.PoolObject(go);						
		}

		pointSystem.Restarted();	
		lifeSystem.Reset();
		CoinsAmount = 0;
		
		yield return new WaitForEndOfFrame();
		
		InventoryEvents.EquipWeapon(InventoryController.WeaponsEnum.WEAPON3.ToString());
		InventoryEvents.EquipAmmo(Ammo.BULLET.ToString());

		GameEvents.Instance.Restart();
	}
	
	public void Pause()
	{
		isGameRunning = false;
		StopAllCoroutines();
		pausePanel.SetActive(true);
		GameEvents.Instance.GameStopped();
	}
	/// <summary>
	/// Run as a coroutine; the restarted spawner waits TimeBetweenEnemies before its first wave,
	/// and the stored tilt timer continues only while the tilt gun is still shown.
	/// </summary>
	public IEnumerator Resume()
	{
		isGameRunning = true;
		yield return new WaitForEndOfFrame();

		StartCoroutine(StartSpawning());
		if(tiltMachineGun.activeSelf)
			StartCoroutine(machineGunTimer);
		pausePanel.SetActive(false);
		GameEvents.Instance.GameRunning();
	}

	/// <summary>
	/// Restores lives and restarts spawning without resetting score or coins, unlike Restart.
	/// </summary>
	public void Continue()
	{
		lifeSystem.ManualReset();
		isGameRunning = true;
		StartCoroutine(StartSpawning());
		GameEvents.Instance.GameRunning();
	}

	public void LoadMap()
	{
		pointSystem.LoadMap();
	}
}
