/*
 * Runs survival mode. StartGame snapshots each level's settings, then StartSpawning plays the
 * Levels in order through RunLevel and replays the last one with no end, updating the level labels
 * and achievements after each. RunLevel spawns pooled enemies or civilians at random X positions
 * kept more than one unit from those tracked in peopleAlive, which RemovePeople trims on the
 * OnPositionAvailable event. Pause stops all coroutines and subtracts the time already played from
 * the live level's Duration, so Resume restarts spawning with only the remaining time; RunLevel
 * and GameOver restore Duration from the snapshot. GameOver and Restart reset and pool every
 * object tagged Player or Civilian.
 */
using Bigfoot;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SurvivalController : MonoBehaviour
{
    /// <summary>
    /// Source for every spawned person and bullet-cleared terrorist; objects are handed back with
    /// PoolObject.
    /// </summary>
    public ObjectPool pool;
    /// <summary>
    /// Height at which every spawned person is placed; X is drawn between MinX and MaxX.
    /// </summary>
    public float YSpawnPosition;
    public float MinX = -8f;
    public float MaxX = 8f;
    public SurvivalLevel[] Levels;
    public UILabel LevelLabel, OtherLevelLabel;
    public GameObject shop;
    /// <summary>
    /// Counts levels finished since the start; once it passes the last index, the final level is
    /// the one that plays.
    /// </summary>
    int currentLevel = 0;
    /// <summary>
    /// Seconds of the running level, counted in whole TimeBetweenTerrorist steps; Pause subtracts
    /// it from Duration.
    /// </summary>
    float levelCurrentTime = 0f;
    /// <summary>
    /// Copies of the level settings made by StartGame, used to put back the Duration values that
    /// Pause shortens.
    /// </summary>
    SurvivalLevel[] startingLevels;
    public AirstrikeSystem airstrikeSystem;
    public GameObject pausePanel;
    public PointsSystem pointSystem;
    public LifeSystem lifeSystem;
    /// <summary>
    /// The player's normal weapon, supplied through OnWeaponActive; hidden while the tilt gun is
    /// up, and must be set before GameOver or TiltGun run.
    /// </summary>
    GameObject goWeapon;
    // The tilt gun's timer, kept so Resume can go on with it where Pause stopped it.
    IEnumerator machineGunTimer;

    public GameObject tiltMachineGun;
    public float timeMachineGunActive;
    public TiltSystem tiltSystem;
    /// <summary>
    /// Spawned people still on the field; new spawns are kept more than one unit away from each of
    /// them.
    /// </summary>
    List<GameObject> peopleAlive;


    /// <summary>
    /// Gates spawning, the airstrike, the tilt gun and its timer; cleared by Pause and GameOver.
    /// </summary>
    bool isGameRunning;

    private void Start()
    {
        InventoryEvents.EquipWeapon(InventoryController.WeaponsEnum.WEAPON3.ToString());
        InventoryEvents.EquipAmmo(Ammo.BULLET.ToString());
    }

    /// <summary>
    /// Handlers are added while the controller is enabled, and OnDisable removes the same three.
    /// </summary>
    void OnEnable()
    {
        GameEvents.OnGameOver += GameOver;
        GameEvents.OnWeaponActive += SetGOWeapon;
        GameEvents.OnPositionAvailable += RemovePeople;
    }

    void OnDisable()
    {
        GameEvents.OnGameOver -= GameOver;
        GameEvents.OnWeaponActive -= SetGOWeapon;
        GameEvents.OnPositionAvailable -= RemovePeople;
    }

    /// <summary>
    /// Ends the run: restores the normal weapon, resets level durations, stops coroutines, clears
    /// the per-weapon PlayerPrefs keys, stores WEAPON3 as the current weapon, and pools all people
    /// on the field.
    /// </summary>
    void GameOver()
    {
        goWeapon.SetActive(true);
        tiltMachineGun.SetActive(false);
        isGameRunning = false;

        // Puts back each Duration from the untouched level copies made in StartGame, since Pause
        // shortens Duration in place.
        for (int i = 0; i < Levels.Length; i++)
        {
            Levels[i].Duration = startingLevels[i].Duration;
        }
        // Stops spawning along with any tilt gun or airstrike coroutine still running.
        StopAllCoroutines();

        foreach (InventoryController.WeaponsEnum item in Enum.GetValues(typeof(InventoryController.WeaponsEnum)))
        {
            PlayerPrefs.DeleteKey(item.ToString());
        }
        PlayerPrefs.SetString(PlayerPrefsKeys.CURRENT_WEAPON.ToString(), InventoryController.WeaponsEnum.WEAPON3.ToString());

        var terrorists = GameObject.FindGameObjectsWithTag("Player");
        foreach (var go in terrorists)
        {
            TerroristBehavior tb = go.GetComponent<TerroristBehavior>();
            if (tb != null)
            {
                tb.ResetGameOver();
            }
            pool.PoolObject(go);
        }

        var civilians = GameObject.FindGameObjectsWithTag("Civilian");
        foreach (var go in civilians)
        {
            CivilianBehavior cb = go.GetComponent<CivilianBehavior>();
            if (cb != null)
            {
                cb.Reset();
            }
            pool.PoolObject(go);
        }
    }

    /// <summary>
    /// Ignored unless a game is running; otherwise raises the airstrike event and starts clearing
    /// terrorists.
    /// </summary>
    private void Airstrike()
    {

        if (isGameRunning)
        {
            Bigfoot.Singleton<GameEvents>.Instance.Airstrike();
            StartCoroutine(PoolTerrorists());
        }
    }

    /// <summary>
    /// Swaps the normal weapon for the tilt gun and starts a new timer, which is kept so Resume can
    /// restart it after Pause.
    /// </summary>
    private void TiltGun()
    {

        if (isGameRunning)
        {
            Bigfoot.Singleton<GameEvents>.Instance.Tilt();
            goWeapon.SetActive(false);
            tiltMachineGun.SetActive(true);
            machineGunTimer = DeactiveMachineGun();
            StartCoroutine(machineGunTimer);

        }
    }

    public void SetGOWeapon(GameObject go)
    {
        goWeapon = go;
    }

    /// <summary>
    /// Adds time only on frames while the game runs, so paused time does not use up the tilt gun;
    /// with timeMachineGunActive at 10, the gun stays up for ten seconds of play.
    /// </summary>
    IEnumerator DeactiveMachineGun()
    {
        float elapsed = 0f;

        while (elapsed < timeMachineGunActive)
        {
            if (isGameRunning)
            {
                elapsed += Time.deltaTime;
            }
            yield return new WaitForEndOfFrame();
        }
        goWeapon.SetActive(true);
        tiltMachineGun.SetActive(false);
    }

    /// <summary>
    /// After one second, pools every Player-tagged object once a second. Because the counter is
    /// compared with a float duration, a duration of 2.5 runs the sweep for i at 0, 1 and 2, three
    /// sweeps in all.
    /// </summary>
    IEnumerator PoolTerrorists()
    {
        int i = 0;
        float duration = this.airstrikeSystem.duration;
        yield return new WaitForSeconds(1);
        while (i < duration)
        {
            var objects = GameObject.FindGameObjectsWithTag("Player");
            foreach (var go in objects)
            {
                TerroristBehavior tb = go.GetComponent<TerroristBehavior>();
                if (tb != null)
                {
                    tb.Kill();
                    tb.Reset();
                }
                pool.PoolObject(go);
            }
            i++;
            yield return new WaitForSeconds(1);
        }
    }

    public void StartGame()
    {
        currentLevel = 0;
        shop.SetActive(false);
        isGameRunning = true;

        // Each level gets its own SurvivalLevel copy, so Duration edits on Levels leave the
        // snapshot alone; the enemies array is shared by reference.
        startingLevels = new SurvivalLevel[Levels.Length];
        for (int i = 0; i < startingLevels.Length; i++)
        {
            if (startingLevels[i] == null)
            {
                startingLevels[i] = new SurvivalLevel();
                startingLevels[i].AmountOfTerrorists = Levels[i].AmountOfTerrorists;
                startingLevels[i].TimeBetweenTerrorist = Levels[i].TimeBetweenTerrorist;
                startingLevels[i].TerroristSpeedMultiplier = Levels[i].TerroristSpeedMultiplier;
                startingLevels[i].Duration = Levels[i].Duration;
                startingLevels[i].enemies = Levels[i].enemies;
                startingLevels[i].civilianProbability = Levels[i].civilianProbability;

            }
        }
        OtherLevelLabel.text = "1";
        StartCoroutine(StartSpawning());
        Bigfoot.Singleton<GameEvents>.Instance.GameStart();
    }

    /// <summary>
    /// After each level, value is the 1-based number of the level about to play. For example, once
    /// the fourth level ends, currentLevel is 4 and value is 5.
    /// </summary>
    IEnumerator StartSpawning()
    {
        peopleAlive = new List<GameObject>();

        while (true)
        {
            if (currentLevel < Levels.Length)
            {
                yield return StartCoroutine(RunLevel(currentLevel));
                currentLevel++;
            }
            else
            {
                yield return StartCoroutine(RunLevel(Levels.Length - 1));
                currentLevel++;
            }

            int value = currentLevel + 1;

            // Achievements are granted only when FB.IsLoggedIn and value is 5, 10, 20 or 50.
            if (FB.IsLoggedIn)
            {
                switch (value)
                {
                    case 5:
                        Singleton<FacebookAchievements>.Instance.GiveAchievement("http://203.0.113.10/BeatTerrorism/Achievements/BeatLevel5.html");
                        break;
                    case 10:
                        Singleton<FacebookAchievements>.Instance.GiveAchievement("http://203.0.113.10/BeatTerrorism/Achievements/BeatLevel10.html");
                        break;
                    case 20:
                        Singleton<FacebookAchievements>.Instance.GiveAchievement("http://203.0.113.10/BeatTerrorism/Achievements/BeatLevel20.html");
                        break;
                    case 50:
                        Singleton<FacebookAchievements>.Instance.GiveAchievement("http://203.0.113.10/BeatTerrorism/Achievements/BeatLevel50.html");
                        break;
                    default:
                        break;
                }
            }

            LevelLabel.text = value.ToString();
            var tweener = LevelLabel.GetComponent<UITweener>();
            OtherLevelLabel.text = value.ToString();
            // Replays the label tween from its start for each new level.
            tweener.ResetToBeginning();
            tweener.PlayForward();
        }
    }

    /// <summary>
    /// Spawns in rounds: each round waits TimeBetweenTerrorist, adds it to levelCurrentTime, then
    /// places people, until Duration is reached or the game stops. With Duration 10 and a gap of 3,
    /// rounds come at 3, 6, 9 and 12 seconds, because 9 is still below 10.
    /// </summary>
    IEnumerator RunLevel(int levelNumber)
    {
        SurvivalLevel lvl = Levels[levelNumber];
        levelCurrentTime = 0f;
        while (isGameRunning && levelCurrentTime < lvl.Duration)
        {
            yield return new WaitForSeconds(lvl.TimeBetweenTerrorist);
            levelCurrentTime += lvl.TimeBetweenTerrorist;

            for (int i = 0; i < NGUITools.RandomRange(1, lvl.AmountOfTerrorists); i++)
            {
                float xPos = 0f;
                bool valid = false;

                // Redraws X until it lies more than one unit from every tracked person.
                while (!valid)
                {
                    xPos = UnityEngine.Random.Range(MinX, MaxX);
                    valid = true;

                    foreach (GameObject person in peopleAlive)
                    {
                        if (Mathf.Abs(xPos - person.transform.position.x) <= 1f)
                        {
                            valid = false;
                            break;
                        }
                    }
                }

                if (valid)
                {


                    // prob is a whole percent divided by 100, so civilianProbability is compared
                    // as a fraction between 0 and 1.
                    float prob = NGUITools.RandomRange(0, 100) / 100f;
                    string name = string.Empty;

                    if (prob < lvl.civilianProbability)
                    {
                        name = "Civilian";
                    }
                    else
                    {
                        int index = NGUITools.RandomRange(0, lvl.enemies.Length - 1);
                        name = lvl.enemies[index].name;
                    }

                    // The pool key is "Civilian" or the chosen enemy prefab's name.
                    var go = pool.GetObjectForType(name, false, string.Empty);
                    go.transform.position = new Vector3(xPos, YSpawnPosition, 0f);
                    peopleAlive.Add(go);
                    // Only objects with a TerroristBehavior get the level's speed and start
                    // walking.
                    TerroristBehavior tb = go.GetComponent<TerroristBehavior>();

                    if (tb != null)
                    {
                        tb.SetSpeed(lvl.TerroristSpeedMultiplier);
                        tb.walking = true;
                    }

                }
            }
        }
        // A level played out gets back the Duration a pause took from it, as the last one repeats.
        lvl.Duration = startingLevels[levelNumber].Duration;
    }

    /// <summary>
    /// The loop breaks right after Remove, because changing the list during foreach makes the
    /// enumerator throw on its next step.
    /// </summary>
    private void RemovePeople(GameObject toRemove)
    {
        foreach (var item in peopleAlive)
        {
            if (toRemove == item)
            {
                peopleAlive.Remove(toRemove);
                break;
            }
        }
    }

    /// <summary>
    /// Pools all people as GameOver does, resets the level count, points and lives, and points
    /// Levels at the snapshot. One frame later it equips the default weapon and ammo, then raises
    /// Restart. It does not start spawning itself.
    /// </summary>
    public IEnumerator Restart()
    {
        var terrorist = GameObject.FindGameObjectsWithTag("Player");
        foreach (var go in terrorist)
        {
            TerroristBehavior tb = go.GetComponent<TerroristBehavior>();
            if (tb != null)
            {
                tb.ResetGameOver();
            }
            pool.PoolObject(go);
        }
        var civilians = GameObject.FindGameObjectsWithTag("Civilian");

        foreach (var go in civilians)
        {
            CivilianBehavior cb = go.GetComponent<CivilianBehavior>();
            if (cb != null)
            {
                cb.Reset();
            }
            pool.PoolObject(go);
        }
        currentLevel = 0;
        pointSystem.Restarted();
        lifeSystem.Reset();

        Levels = startingLevels;

        yield return new WaitForEndOfFrame();
        InventoryEvents.EquipWeapon(InventoryController.WeaponsEnum.WEAPON3.ToString());
        InventoryEvents.EquipAmmo(Ammo.BULLET.ToString());
        Bigfoot.Singleton<GameEvents>.Instance.Restart();
    }

    /// <summary>
    /// Takes the time already played from the running level's Duration, so a restarted RunLevel
    /// plays only the rest; a 30-second level paused at 12 seconds is left with 18.
    /// </summary>
    public void Pause()
    {
        isGameRunning = false;

        // Uses the same index rule as StartSpawning: past the end of the list, the last level is
        // the one running.
        if (currentLevel < Levels.Length)
        {
            Levels[currentLevel].Duration -= levelCurrentTime;
        }
        else
        {

            Levels[Levels.Length - 1].Duration -= levelCurrentTime;

        }

        // Stops spawning and the tilt and airstrike coroutines alike; Resume goes on with the tilt
        // gun's timer.
        StopAllCoroutines();
        pausePanel.SetActive(true);
        Bigfoot.Singleton<GameEvents>.Instance.GameStopped();
    }

    /// <summary>
    /// Must run as a coroutine. Restarts spawning at currentLevel and, if the tilt gun is still
    /// active, continues its saved timer from where Pause stopped it.
    /// </summary>
    public IEnumerator Resume()
    {
        isGameRunning = true;
        yield return new WaitForEndOfFrame();
        StartCoroutine(StartSpawning());
        if (tiltMachineGun.activeSelf)
        {
            StartCoroutine(machineGunTimer);
        }
        pausePanel.SetActive(false);
        Bigfoot.Singleton<GameEvents>.Instance.GameRunning();
    }

    /// <summary>
    /// Resets lives through ManualReset and restarts spawning, leaving the level count and
    /// durations as they are.
    /// </summary>
    public void Continue()
    {
        lifeSystem.ManualReset();
        isGameRunning = true;
        StartCoroutine(StartSpawning());
        Bigfoot.Singleton<GameEvents>.Instance.GameRunning();
    }

    public void LoadMenu()
    {
        pointSystem.GameOver();
        pointSystem.LoadMenu();
    }

    /// <summary>
    /// Per-level spawn settings set in the inspector: Duration is seconds of spawning,
    /// TimeBetweenTerrorist is the gap between rounds, AmountOfTerrorists is the upper bound passed
    /// to RandomRange each round, and civilianProbability is a 0 to 1 chance.
    /// </summary>
    [Serializable]
    public class SurvivalLevel
    {
        public float Duration;
        public float TimeBetweenTerrorist;
        public float TerroristSpeedMultiplier;
        public int AmountOfTerrorists;
        public GameObject[] enemies;
        public float civilianProbability;

    }
}
