// The game's scenes, built in code as the engine would load them from scene files: every object with
// the game's components, their fields set as an inspector would. Art and sounds are blank named
// placeholders. Interface objects sit under "UI", away from the play field, so taps on the field never
// meet their colliders.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// What a button does when clicked, as the scene wires it: the messages NGUI's button components send.
/// </summary>
public class Button : MonoBehaviour
{
    /// <summary>
    /// Filled in by the Scenes.Button helper, which adds this component only when it has an action
    /// to give, so OnClick always has something to invoke.
    /// </summary>
    public Action Click;
    /// <summary>
    /// Receives the "OnClick" message that Game.Click sends with SendMessage.
    /// </summary>
    void OnClick() { Click(); }
}

public static class Scenes
{
    // The level the next Map places its Cheats object with, if any.
    public static int? CheatsLevel;
    /// <summary>
    /// The order matters: Register gives the first two names their own builders and builds the
    /// remaining three with GameScene.
    /// </summary>
    public static readonly string[] Names = { "Menu", "Map", "Survival", "SurvivalLevelMode", "SurvivalBoss" };
    /// <summary>
    /// Kept from Register so that every Systems object built later gets the same server address.
    /// </summary>
    static string serverUrl;

    public static void Register(string url)
    {
        // Has to be set before any scene is built, since Systems reads it.
        serverUrl = url;
        EngineHost.AddScene("Menu", Menu);
        EngineHost.AddScene("Map", Map);
        // Each pass of foreach has its own name variable, so each lambda hands GameScene its own
        // scene name.
        foreach (string name in Names.Skip(2)) EngineHost.AddScene(name, () => GameScene(name));
    }

    // The campaign's level table: what the map's level buttons open.
    public static LevelDTO Level(int number)
    {
        // Worked example for level 4: PointsNeeded 50+100=150, AmountOfEnemies 2+4/3=3 by integer
        // division, EnemySpeedMultiplier 1.4, font sprite "level5"; levels below 3 spawn only
        // terrorists, later ones terrorists and bombers.
        return new LevelDTO
        {
            LevelNumber = number,
            PointsNeeded = 50 + 25 * number,
            TimeBetweenEnemies = 2f,
            AmountOfEnemies = 2 + number / 3,
            civilianProbability = 0.2f,
            EnemySpeedMultiplier = 1f + 0.1f * number,
            Enemies = number < 3 ? new[] { EngineHost.Prefab("Terrorist") } : new[] { EngineHost.Prefab("Terrorist"), EngineHost.Prefab("Bomber") },
            font = new Sprite("level" + (number + 1))
        };
    }

    static GameObject Obj(string name, GameObject parent, float x = 0f, float y = 0f)
    {
        GameObject go = new GameObject(name);
        // The parent is set before localPosition, so x and y are relative to it; with a null
        // parent the object is a root and x and y are world coordinates.
        if (parent != null) go.transform.parent = parent.transform;
        go.transform.localPosition = new Vector3(x, y, 0f);
        return go;
    }

    static GameObject Hidden(string name, GameObject parent)
    {
        GameObject go = Obj(name, parent);
        // Children added afterwards stay inactive in the hierarchy until something activates this
        // object.
        go.SetActive(false);
        return go;
    }

    static UILabel Label(string name, GameObject parent, string text)
    {
        UILabel label = Obj(name, parent).AddComponent<UILabel>();
        label.text = text;
        return label;
    }

    static GameObject Button(string name, GameObject parent, Action click)
    {
        GameObject go = Obj(name, parent);
        // The BoxCollider is what Game.Click checks for enabled, and the UIWidget is what Show
        // prints a size for.
        go.tag = "UI";
        go.AddComponent<BoxCollider>();
        go.AddComponent<UIWidget>();
        // Without an action no Button component is added, so clicking reaches only the game's own
        // components on the object.
        if (click != null) go.AddComponent<Button>().Click = click;
        return go;
    }

    static Collider2D Box(GameObject go, float width, float height, bool trigger)
    {
        // The trigger flag sets isTrigger: pickups, enemies, bullets and the horizon are triggers,
        // while the boss body and its walls are not.
        Collider2D box = go.AddComponent<Collider2D>();
        box.size = new Vector2(width, height);
        box.isTrigger = trigger;
        return box;
    }

    static GameObject Sprite(string name, GameObject parent, string sprite)
    {
        GameObject go = Obj(name, parent);
        // Sprites carry only a name; Show prints it.
        go.AddComponent<SpriteRenderer>().sprite = new Sprite(sprite);
        return go;
    }

    static GameObject Systems()
    {
        // Every scene gets one Systems root with the same event, shop, inventory, Facebook and
        // server components; UI buttons send "Login" to it.
        GameObject go = Obj("Systems", null);
        go.AddComponent<GameEvents>();
        go.AddComponent<ShopEvents>();
        go.AddComponent<TerroristEvents>();
        go.AddComponent<InventoryController>();
        go.AddComponent<Store>();
        go.AddComponent<FacebookUtil>();
        go.AddComponent<FacebookAchievements>();
        // Each scene's API object receives the address given to Register.
        go.AddComponent<BeatTerrorismAPI>().ServerUrl = serverUrl;
        return go;
    }

    static void Menu()
    {
        Obj("Camera", null).AddComponent<Camera>().tag = "MainCamera";
        GameObject systems = Systems();
        // Only the Menu's Systems object gets CoinsBought.
        systems.AddComponent<CoinsBought>();
        GameObject background = Sprite("Background", null, "city");
        // The background starts inactive; the background lockers below swap its renderer's sprite.
        background.SetActive(false);
        GameObject ui = Obj("UI", null, 100f, 0f);
        AudioClip click = new AudioClip("click");
        foreach (string name in new[] { "Music", "Sound" })
        {
            // The sound buttons have no click action; isMusic is true only on Music, and both
            // share one click clip.
            GameObject button = Button(name, ui, null);
            button.AddComponent<AudioController>().isMusic = name == "Music";
            button.AddComponent<ButtonSound>().sound = click;
        }

        // The login panel starts hidden and MenuController holds it; each of its buttons closes
        // it, and Login first sends "Login" to Systems.
        GameObject loginPanel = Hidden("FacebookLogin", ui);
        Obj("MenuController", null).AddComponent<MenuController>().FacebookLoginPanel = loginPanel;
        Button("No", loginPanel, () => loginPanel.SetActive(false)).AddComponent<SetFacebookPref>();
        Button("Login", loginPanel, () => { systems.SendMessage("Login"); loginPanel.SetActive(false); });

        GameObject grid = Obj("Grid", ui);
        UIGrid uiGrid = grid.AddComponent<UIGrid>();
        // The Facebook button also sends "Login" and is given the grid it sits in.
        Button("Facebook", grid, () => systems.SendMessage("Login")).AddComponent<facebookButton>().Grid = uiGrid;
        Button("GameCenter", grid, null).AddComponent<OpenGamecenter>();
        Button("Restore", grid, null).AddComponent<Restore>();

        // One Row prefab, holding a LeaderboardElement with its Rank label, serves as PlayerPrefab
        // for both leaderboards.
        GameObject row = EngineHost.Prefab("Row");
        row.AddComponent<LeaderboardElement>().rank = Label("Rank", row, "");
        GameObject global = Obj("GlobalLeaderboard", ui);
        GlobalLeaderboardController globalBoard = global.AddComponent<GlobalLeaderboardController>();
        globalBoard.PlayerPrefab = row;
        globalBoard.ScrollView = global.AddComponent<UIScrollView>();
        globalBoard.Grid = Obj("GlobalRows", global).AddComponent<UIGrid>();
        GameObject friends = Obj("FriendsLeaderboard", ui);
        FriendsLeaderboardController friendsBoard = friends.AddComponent<FriendsLeaderboardController>();
        friendsBoard.PlayerPrefab = row;
        friendsBoard.ScrollView = friends.AddComponent<UIScrollView>();
        friendsBoard.Grid = Obj("FriendsRows", friends).AddComponent<UIGrid>();

        string[] backgrounds = { "city", "desert" };
        for (int i = 0; i < backgrounds.Length; i++)
        {
            // Background1 (city) has MinLevelToUnlock 0 and Background2 (desert) 5; ids start at
            // 1, not 0.
            SurvivalBackgroundLocker locker = Button("Background" + (i + 1), ui, null).AddComponent<SurvivalBackgroundLocker>();
            locker.BackgroundRenderer = background.GetComponent<SpriteRenderer>();
            locker.Background = new Sprite(backgrounds[i]);
            locker.BackgroundId = i + 1;
            locker.MinLevelToUnlock = 5 * i;
        }

        // A 640 by 480 panel that Frame, with its own widget, is anchored to through
        // BigfootAnchor.
        UIWidget panel = Obj("Panel", ui).AddComponent<UIWidget>();
        panel.width = 640;
        panel.height = 480;
        GameObject frame = Obj("Frame", ui);
        frame.AddComponent<UIWidget>();
        frame.AddComponent<BigfootAnchor>().Target = panel;
    }

    static void Map()
    {
        Obj("Camera", null).AddComponent<Camera>().tag = "MainCamera";
        Systems();
        Sprite("Map", null, "map");
        // Cheats is added only after "scene Map N"; the reset right after means a later Map built
        // without a number gets none.
        if (CheatsLevel != null) Obj("Cheats", null).AddComponent<Cheats>().LevelNumber = CheatsLevel.Value;
        CheatsLevel = null;
    }

    // The effects and pick-ups the game makes with Instantiate.
    static GameObject Effect(string name)
    {
        GameObject fx = EngineHost.Prefab(name);
        // Every effect prefab is given an AutodestroyAfterSeconds of half a second.
        fx.AddComponent<AutodestroyAfterSeconds>().SecondsToDestroy = 0.5f;
        return fx;
    }

    static GameObject Pickup(string name, string tag, int coins, AudioClip sound)
    {
        GameObject pickup = EngineHost.Prefab(name);
        pickup.tag = tag;
        // Pickups get layer 10, a Rigidbody2D and a half-unit trigger box.
        pickup.layer = 10;
        pickup.AddComponent<SpriteRenderer>().sprite = new Sprite(name);
        pickup.AddComponent<Rigidbody2D>();
        Box(pickup, 0.5f, 0.5f, true);
        // All pickups carry Coin: the coin pays 1 and BonusCoin 10 with the coin sound, while
        // Life, AirstrikeDrop and TiltDrop pay 0 and have no sound.
        Coin coin = pickup.AddComponent<Coin>();
        coin.coinAmount = coins;
        coin.sound = sound;
        return pickup;
    }

    static GameObject Enemy(string name, int hitPoints, float shootDamage, float explosionDamage, int points, GameObject[] drops)
    {
        GameObject enemy = EngineHost.Prefab(name);
        // Enemies carry the tag "Player", as the boss body does.
        enemy.tag = "Player";
        enemy.AddComponent<SpriteRenderer>().sprite = new Sprite(name);
        Box(enemy, 1f, 1.5f, true);
        TerroristBehavior tb = enemy.AddComponent<TerroristBehavior>();
        tb.hitPoints = hitPoints;
        tb.shootDamage = shootDamage;
        tb.explotionDamage = explosionDamage;
        tb.points = points;
        tb.AlphaDuration = 0.3f;
        // The death effect is named after the enemy, for example "TerroristDied", while every
        // enemy shares one "Explosion" effect.
        tb.TerroristDiedFX = Effect(name + "Died");
        tb.TerroristSurvivedFX = Effect("Explosion");
        // Coins spawn half a unit above the enemy.
        tb.coinSpawnPosition = Obj("CoinSpawn", enemy, 0f, 0.5f).transform;
        tb.particleSystemShoot = Hidden("Shot", enemy).AddComponent<ParticleSystem>();
        tb.shootSound = new AudioClip("shot");
        // The drops array is read by position: life, airstrike, tilt, then bonus coin, matching
        // the order it is built in.
        tb.life = drops[0];
        tb.airstrike = drops[1];
        tb.tilt = drops[2];
        tb.bonusCoin = drops[3];
        return enemy;
    }

    static void GameScene(string scene)
    {
        // For the three names registered with GameScene exactly one of these flags is true.
        bool survival = scene == "Survival", campaign = scene == "SurvivalLevelMode", boss = scene == "SurvivalBoss";
        Obj("Camera", null, 0f, 0f).AddComponent<Camera>().tag = "MainCamera";
        Camera uiCamera = Obj("UICamera", null).AddComponent<Camera>();
        // The UI camera sits at z -10 and is handed to every weapon.
        uiCamera.transform.position = new Vector3(0f, 0f, -10f);
        GameObject systems = Systems();
        systems.AddComponent<PowerUps>();
        // A 30 by 1 trigger at y 7, tagged Horizon.
        GameObject horizon = Obj("Horizon", null, 0f, 7f);
        horizon.tag = "Horizon";
        Box(horizon, 30f, 1f, true);
        AudioClip coinSound = new AudioClip("coin");

        // The pool: enemies, civilians, coins, a bullet for each ammo and their hit particle.
        List<GameObject> prefabs = new List<GameObject>();
        List<int> amounts = new List<int>();
        GameObject coin = Pickup("coin", "Coin", 1, coinSound);
        prefabs.Add(coin);
        amounts.Add(20);
        // Hit combines a particle thread fix, half-second self-destruction and a Sparks particle
        // child, and every bullet uses it as its hit particle.
        GameObject hit = EngineHost.Prefab("Hit");
        hit.AddComponent<CFX_ShurikenThreadFix>();
        hit.AddComponent<AutodestroyAfterSeconds>().SecondsToDestroy = 0.5f;
        Obj("Sparks", hit).AddComponent<ParticleSystem>();
        prefabs.Add(hit);
        amounts.Add(5);
        // One bullet prefab for each Ammo value, named after the value with a lower-case sprite
        // name, buffered three times.
        foreach (Ammo ammo in Enum.GetValues(typeof(Ammo)))
        {
            GameObject bullet = EngineHost.Prefab(ammo.ToString());
            bullet.tag = "Bullet";
            bullet.AddComponent<SpriteRenderer>().sprite = new Sprite(ammo.ToString().ToLower());
            Box(bullet, 0.3f, 0.3f, true);
            BulletMovement bm = bullet.AddComponent<BulletMovement>();
            bm.Velocity = 0.3f;
            bm.HitParticle = hit;
            prefabs.Add(bullet);
            amounts.Add(3);
        }
        GameObject terrorist = null, bomber = null;
        // The boss scene builds no civilians, enemies or drops, so terrorist and bomber stay null
        // there.
        if (!boss)
        {
            GameObject[] drops = { Pickup("Life", "Untagged", 0, null), Pickup("AirstrikeDrop", "Untagged", 0, null), Pickup("TiltDrop", "Untagged", 0, null), Pickup("BonusCoin", "Coin", 10, coinSound) };
            GameObject civilian = EngineHost.Prefab("Civilian");
            civilian.tag = "Civilian";
            civilian.AddComponent<SpriteRenderer>().sprite = new Sprite("civilian");
            Box(civilian, 1f, 1.5f, true);
            CivilianBehavior cb = civilian.AddComponent<CivilianBehavior>();
            cb.damage = 0.5f;
            cb.AlphaDuration = 0.3f;
            cb.CivilianDiedFX = Effect("CivilianDied");
            // Terrorist: 1 hit point, shoots for 0.1, explodes for 0.5, worth 10 points; Bomber: 2
            // hit points, no shot, explodes for 1, worth 20.
            terrorist = Enemy("Terrorist", 1, 0.1f, 0.5f, 10, drops);
            bomber = Enemy("Bomber", 2, 0f, 1f, 20, drops);
            prefabs.AddRange(new[] { terrorist, bomber, civilian });
            // amounts runs parallel to prefabs, so amountToBuffer[i] is how many copies of
            // objectPrefabs[i] are buffered; both lists have to grow together.
            amounts.AddRange(new[] { 6, 3, 3 });
        }
        ObjectPool pool = Obj("Pool", null).AddComponent<ObjectPool>();
        pool.objectPrefabs = prefabs.ToArray();
        pool.amountToBuffer = amounts.ToArray();
        systems.AddComponent<CoinSpawner>().pool = pool;

        // The weapons, all active at start; each one's Start keeps only the current one. The controller
        // comes after them, so they hear the weapon it equips at its start.
        string[] weaponNames = { "FistWhite", "TommyGun", "Gun", "Bazooka", "Shotgun", "MachineGun" };
        // Damages run parallel to the names: the Bazooka deals 3, the Shotgun 2, and the rest 1.
        int[] damages = { 1, 1, 1, 3, 2, 1 };
        GameObject[] weapons = new GameObject[weaponNames.Length];
        for (int i = 0; i < weapons.Length; i++)
        {
            // Every weapon is a root object at y -4 with a "Look" sprite child carrying an
            // Animator.
            weapons[i] = Obj(weaponNames[i], null, 0f, -4f);
            GameObject look = Sprite("Look", weapons[i], weaponNames[i].ToLower());
            look.AddComponent<Animator>();
            // Index 0, the fist, gets a plain SurvivalShoot and the others a SurvivalGun; the id
            // is the index cast to WeaponsEnum, so this order has to match that enum.
            SurvivalShoot weapon = i == 0 ? weapons[i].AddComponent<SurvivalShoot>() : weapons[i].AddComponent<SurvivalGun>();
            weapon.UICamera = uiCamera;
            weapon.weapon = look;
            weapon.damage = damages[i];
            weapon.sound = new AudioClip(i == 0 ? "punch" : "shot");
            weapon.id = (InventoryController.WeaponsEnum)i;
            SurvivalGun gun = weapon as SurvivalGun;
            if (gun == null) continue;
            gun.pool = pool;
            // The MachineGun at index 5 is fixed to MachinegunBullet and cannot change ammo; the
            // other guns start on BULLET.
            gun.SelectedAmmo = i == 5 ? Ammo.MachinegunBullet.ToString() : Ammo.BULLET.ToString();
            gun.CanChangeAmmo = i < 5;
        }
        // The MachineGun is the gun the controllers switch to for a tilt.
        GameObject tiltGun = weapons[5];
        GameObject controller = Obj(survival ? "SurvivalController" : campaign ? "LevelController" : "BossController", null);
        SurvivalController sc = survival ? controller.AddComponent<SurvivalController>() : null;
        SurvivalLevelController lc = campaign ? controller.AddComponent<SurvivalLevelController>() : null;
        // Only the scene's own controller is added; the other two references stay null and are
        // passed on that way to the shop buttons and Continue.
        BossController bc = boss ? controller.AddComponent<BossController>() : null;

        // The interface.
        GameObject ui = Obj("UI", null, 100f, 0f);
        UIController uiController = ui.AddComponent<UIController>();
        GameObject hud = Hidden("HUD", ui);
        LifeSystem lifeSystem = Obj("Lives", ui).AddComponent<LifeSystem>();
        lifeSystem.LifeText = Label("LifeText", lifeSystem.gameObject, "Lives");
        lifeSystem.labelLives = Label("LivesCount", lifeSystem.gameObject, "3");
        lifeSystem.bar = Obj("LifeBar", lifeSystem.gameObject).AddComponent<UIProgressBar>();
        PointsSystem points = Obj("Score", ui).AddComponent<PointsSystem>();
        points.highScore = Label("HighScore", points.gameObject, "0");
        points.currentScore = Label("CurrentScore", points.gameObject, "0");
        points.HighscoreCongratulations = Hidden("NewHighScore", points.gameObject);
        GameObject shop = Obj("Shop", ui);
        GameObject gameOver = Hidden("GameOver", ui);

        // What the survival controllers steer: pause, airstrike, tilt and the level labels.
        TiltSystem tiltSystem = null;
        UILabel levelLabel = null, levelNumber = null;
        AirstrikeSystem airstrikeSystem = null;
        GameObject paused = null;
        if (!boss)
        {
            // HUD buttons send messages by name to the controller object, whichever controller
            // type it carries.
            Button("Pause", hud, () => controller.SendMessage("Pause"));
            tiltSystem = Obj("TiltSystem", ui).AddComponent<TiltSystem>();
            tiltSystem.button = Button("Tilt", hud, () => controller.SendMessage("TiltGun"));
            tiltSystem.label = Label("TiltCount", tiltSystem.gameObject, "0");
            levelLabel = Label("Level", ui, "");
            TweenAlpha levelTween = levelLabel.gameObject.AddComponent<TweenAlpha>();
            levelTween.from = 1f;
            levelTween.to = 0f;
            levelTween.duration = 2f;
            levelTween.enabled = false;
            levelNumber = Label("LevelNumber", ui, "1");
            airstrikeSystem = Obj("AirstrikeSystem", null).AddComponent<AirstrikeSystem>();
            airstrikeSystem.duration = 3f;
            airstrikeSystem.button = Button("Airstrike", hud, () => controller.SendMessage("Airstrike"));
            paused = Hidden("Paused", ui);
            Button("Resume", paused, () => controller.SendMessage("Resume"));
            foreach (GameObject panel in new[] { paused, gameOver })
            {
                // The loop variable is copied so each Restart closes its own panel; Restart also
                // sends "Restarting" to the UI, and the second button leads to the Menu in
                // survival and to the Map in the campaign.
                GameObject p = panel;
                Button("Restart", p, () => { controller.SendMessage("Restart"); ui.SendMessage("Restarting"); p.SetActive(false); });
                Button(survival ? "Menu" : "Map", p, () => controller.SendMessage(survival ? "LoadMenu" : "LoadMap"));
            }
        }
        else
        {
            // In the boss scene Game Over offers only Map, and its message goes to the score
            // object, not to the controller.
            Button("Map", gameOver, () => points.gameObject.SendMessage("LoadMap"));
        }

        // The shop: weapons, then ammo (only for WEAPON4), then power-ups (in the boss scene only those
        // whose effect it has).
        GameObject weaponsPanel = Obj("Weapons", shop);
        GameObject ammoPanel = Hidden("Ammo", shop);
        GameObject powerUpsPanel = Hidden("PowerUps", shop);
        // These three arrays run parallel and index i is cast to WeaponsEnum: Fist and Gun cost 0,
        // TommyGun 200, Bazooka 500, Shotgun 300.
        string[] shopNames = { "Fist", "TommyGun", "Gun", "Bazooka", "Shotgun" };
        int[] prices = { 0, 200, 0, 500, 300 };
        Ammo[] defaultAmmo = { Ammo.BULLET, Ammo.BULLET2, Ammo.BULLET, Ammo.ROCK, Ammo.BULLET2 };
        for (int i = 0; i < shopNames.Length; i++)
        {
            // Each Equip button starts hidden, and its BuyWithCoins button holds it as
            // EquipButton.
            GameObject equipButton = Hidden("Equip" + shopNames[i], weaponsPanel);
            Equip equip = equipButton.AddComponent<Equip>();
            equip.WeaponId = (InventoryController.WeaponsEnum)i;
            equip.Description = Label(shopNames[i] + "State", equipButton, "");
            equip.defaultAmmo = defaultAmmo[i];
            BuyWithCoins buy = Button("Buy" + shopNames[i], weaponsPanel, null).AddComponent<BuyWithCoins>();
            buy.Weapon = (InventoryController.WeaponsEnum)i;
            buy.EquipButton = equipButton;
            buy.CoinsAmount = prices[i];
            buy.defaultAmoo = defaultAmmo[i];
            buy.label = Label(shopNames[i] + "Price", buy.gameObject, "");
        }
        foreach (Ammo ammo in Enum.GetValues(typeof(Ammo)))
        {
            // MachinegunBullet, the MachineGun's fixed ammo, gets no shop entry; every other ammo
            // costs 50 coins.
            if (ammo == Ammo.MachinegunBullet) continue;
            GameObject equipButton = Hidden("Equip" + ammo, ammoPanel);
            EquipAmmo equip = equipButton.AddComponent<EquipAmmo>();
            equip.AmmoId = ammo;
            equip.Description = Label(ammo + "State", equipButton, "");
            BuyWithCoinsAmmo buy = Button("Buy" + ammo, ammoPanel, null).AddComponent<BuyWithCoinsAmmo>();
            buy.AmmoId = ammo;
            buy.EquipButton = equipButton;
            buy.CoinsAmount = 50;
        }
        List<BuyWithCoinsPowerUp> powerUps = new List<BuyWithCoinsPowerUp>();
        foreach (PowerUps.KeyEnum key in Enum.GetValues(typeof(PowerUps.KeyEnum)))
        {
            // In the boss scene only the Lives and Coins power-ups are offered.
            if (boss && key != global::PowerUps.KeyEnum.Lives && key != global::PowerUps.KeyEnum.Coins) continue;
            GameObject button = Button("Buy" + key, powerUpsPanel, null);
            button.AddComponent<UI2DSprite>();
            BuyWithCoinsPowerUp buy = button.AddComponent<BuyWithCoinsPowerUp>();
            buy.key = key;
            // Points and Coins are multipliers with value 2 at 150 coins; every other power-up has
            // value 1 at 100 coins.
            buy.isMultiplier = key == global::PowerUps.KeyEnum.Points || key == global::PowerUps.KeyEnum.Coins;
            buy.value = buy.isMultiplier ? 2 : 1;
            buy.coinsAmount = buy.isMultiplier ? 150 : 100;
            buy.label = Label(key + "Price", button, "");
            buy.toBuy = new Sprite(key.ToString().ToLower());
            buy.bought = new Sprite(key.ToString().ToLower() + "Bought");
            powerUps.Add(buy);
        }
        GameObject next = Button("Next", shop, null), back = Button("Back", shop, null);
        UILabel forwardLabel = Label("NextLabel", next, ""), backLabel = Label("BackLabel", back, "");
        foreach (GameObject button in new[] { next, back })
        {
            // Next and Back get the same panels, labels and controllers and differ only in the
            // forward flag; toReset holds every power-up button built above.
            PanelsShopController panels = button.AddComponent<PanelsShopController>();
            panels.forward = button == next;
            panels.weapons = weaponsPanel;
            panels.ammos = ammoPanel;
            panels.powerUps = powerUpsPanel;
            panels.objectsToShow = new[] { hud };
            panels.objectsToHide = new GameObject[0];
            panels.toReset = powerUps.ToArray();
            panels.forwardLabel = forwardLabel;
            panels.backLabel = backLabel;
            panels.survivalController = sc;
            panels.levelController = lc;
            panels.bossController = bc;
        }

        // Game over, out of coins, the coins panel.
        GameOverController over = gameOver.AddComponent<GameOverController>();
        UIWidget fade = Obj("Fade", gameOver).AddComponent<UIWidget>();
        // The fade starts fully transparent, with a disabled half-second tween that starts from 0.
        fade.alpha = 0f;
        TweenAlpha fadeTween = fade.gameObject.AddComponent<TweenAlpha>();
        fadeTween.from = 0f;
        fadeTween.duration = 0.5f;
        fadeTween.enabled = false;
        over.Container = fade;
        over.LoginMessage = Label("LoginMessage", gameOver, "Log in to save your score").gameObject;
        Button("Login", gameOver, () => systems.SendMessage("Login"));
        Continue continueButton = Button("Continue", gameOver, null).AddComponent<Continue>();
        continueButton.cost = 50;
        continueButton.amount = Label("ContinueCost", continueButton.gameObject, "");
        continueButton.controller = sc;
        continueButton.LevelController = lc;
        continueButton.bossController = bc;
        // Collects the BoxColliders of GameOver's direct children, so it has to run after all of
        // its buttons exist (outside the boss scene: Restart, Menu or Map, Login, Continue) and
        // disables them so Game.Click refuses them.
        over.Colliders = Enumerable.Range(0, gameOver.transform.childCount).Select(i => gameOver.transform.GetChild(i).gameObject.GetComponent<BoxCollider>()).Where(c => c != null).ToArray();
        foreach (BoxCollider c in over.Colliders) c.enabled = false;
        GameObject outOfCoins = Hidden("OutOfCoins", ui);
        GameObject blacktile = Hidden("Blacktile", ui);
        Button("BuyCoins", outOfCoins, () => ui.SendMessage("ShowCoinsPanel"));
        // Close sends "HideBlacktile" to the UI and then hides its own panel.
        Button("Close", outOfCoins, () => { ui.SendMessage("HideBlacktile"); outOfCoins.SetActive(false); });
        GameObject coinsPanel = Obj("CoinsPanel", ui);
        coinsPanel.AddComponent<TweenPosition>().enabled = false;
        uiController.ShopPanel = shop;
        uiController.GameOverPanel = gameOver;
        uiController.OutOfCoinsPanel = outOfCoins;
        uiController.CoinsPanel = coinsPanel;
        uiController.blacktile = blacktile;
        uiController.info = Label("Info", ui, "Tap the terrorists, spare the civilians").gameObject;

        if (survival)
        {
            sc.pool = pool;
            // Enemies spawn at y 5, below the horizon at 7.
            sc.YSpawnPosition = 5f;
            // Three survival stages: 10 seconds of terrorists only, then 15 and 20 seconds that
            // add bombers, with faster spawns, speed and more civilians in the last.
            sc.Levels = new[] { SurvivalLevel(10f, 2f, 1f, 2, 0.2f, terrorist), SurvivalLevel(15f, 2f, 1.2f, 3, 0.2f, terrorist, bomber), SurvivalLevel(20f, 1.5f, 1.5f, 3, 0.3f, terrorist, bomber) };
            sc.LevelLabel = levelLabel;
            sc.OtherLevelLabel = levelNumber;
            sc.shop = shop;
            sc.airstrikeSystem = airstrikeSystem;
            sc.pausePanel = paused;
            sc.pointSystem = points;
            sc.lifeSystem = lifeSystem;
            sc.tiltMachineGun = tiltGun;
            // A tilt keeps the MachineGun active for 5 seconds.
            sc.timeMachineGunActive = 5f;
            sc.tiltSystem = tiltSystem;
        }
        if (campaign)
        {
            lc.pool = pool;
            lc.YSpawnPosition = 5f;
            lc.LevelLabel = levelLabel;
            lc.LevelNumber = levelNumber;
            lc.shop = shop;
            lc.airstrikeSystem = airstrikeSystem;
            lc.pausePanel = paused;
            lc.pointSystem = points;
            lc.lifeSystem = lifeSystem;
            lc.font = Obj("LevelFont", ui).AddComponent<SpriteRenderer>();
            // The Won panel starts hidden, shares to Facebook and has a Map button that sends
            // "LoadMap" to the controller.
            lc.WonPanel = Hidden("Won", ui);
            lc.wonLevelFacebookShare = lc.WonPanel.AddComponent<FacebookShare>();
            Button("Map", lc.WonPanel, () => controller.SendMessage("LoadMap"));
            lc.objetive = Label("Objective", ui, "");
            lc.tiltMachineGun = tiltGun;
            lc.timeMachineGunActive = 5f;
            lc.tiltSystem = tiltSystem;
        }
        if (boss)
        {
            bc.shop = shop;
            bc.lifeSystem = lifeSystem;
            // The boss and its room are built only after the boss controller has been given its
            // shop and lives.
            Boss();
        }
    }

    static SurvivalController.SurvivalLevel SurvivalLevel(float duration, float between, float speed, int amount, float civilians, params GameObject[] enemies)
    {
        return new SurvivalController.SurvivalLevel { Duration = duration, TimeBetweenTerrorist = between, TerroristSpeedMultiplier = speed, AmountOfTerrorists = amount, civilianProbability = civilians, enemies = enemies };
    }

    static GameObject BossPart(string name, GameObject boss, float x, float y)
    {
        GameObject part = Obj(name, boss, x, y);
        part.tag = "Boss";
        Box(part, 0.8f, 1f, true);
        return part;
    }

    // The boss hangs above the floor inside four walls; it falls onto the floor at the start.
    static void Boss()
    {
        // The boss body is a solid 2 by 3 box with a Rigidbody2D, starting at y 1 just above the
        // floor.
        GameObject boss = Obj("Boss", null, 0f, 1f);
        boss.tag = "Player";
        boss.AddComponent<Rigidbody2D>();
        Box(boss, 2f, 3f, false);
        BodyPart body = boss.AddComponent<BodyPart>();
        body.Health = 10;
        body.BodyParts = new[] { new Sprite("boss"), new Sprite("bossHurt"), new Sprite("bossBruised"), new Sprite("bossBeaten") };
        // Health 10, with four sprites against the three thresholds 7, 4 and 2.
        body.MinLifePercentage = new[] { 7, 4, 2 };
        // Head and arms are trigger children tagged "Boss", placed relative to the body.
        BossPart("Head", boss, 0f, 1.2f).AddComponent<Head>();
        BossPart("LeftArm", boss, -1.2f, 0f).AddComponent<LeftArm>();
        BossPart("RightArm", boss, 1.2f, 0f).AddComponent<RightArm>();
        GameObject ball = Sprite("BossBall", null, "ball");
        // The ball's world position is set after creation, two units below the origin.
        ball.transform.position = new Vector3(0f, -2f, 0f);
        ball.AddComponent<Animator>();
        ball.AddComponent<BossBall>();
        // Each row gives x, y, width and height: a 10-wide floor at y -1.5 and ceiling at y 5, and
        // 8-tall walls at x -4 and 4, all solid with BTBounds.
        float[][] walls = { new[] { 0f, -1.5f, 10f, 1f }, new[] { 0f, 5f, 10f, 1f }, new[] { -4f, 2f, 1f, 8f }, new[] { 4f, 2f, 1f, 8f } };
        string[] names = { "Floor", "Ceiling", "LeftWall", "RightWall" };
        for (int i = 0; i < walls.Length; i++)
        {
            GameObject wall = Obj(names[i], null, walls[i][0], walls[i][1]);
            Box(wall, walls[i][2], walls[i][3], false);
            wall.AddComponent<BTBounds>();
        }
    }
}
