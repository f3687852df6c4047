/*
 * Turns a touch on the screen into a weapon strike: on the first frame of the first touch, while
 * play is running, the weapon slides to the touch's x and a 2D ray cast upward from the touch
 * point looks for an enemy to damage. Start chooses whether this weapon begins active and
 * subscribes to game and inventory events. The game-state handlers only toggle isGameRunning,
 * which gates Update, and OnDestroy removes the same subscriptions. Inventory equip events reach
 * every weapon: the matching one shows itself and is saved as current, and each of the others
 * hides itself.
 */
using System.Collections;
using Bigfoot;
using UnityEngine;

public class SurvivalShoot : MonoBehaviour
{
    protected Camera camera;
    public Camera UICamera;
    public GameObject weapon;
    public int damage;
    public float secondsActive = 1f;
    protected Animator animator;
    protected Vector3 mousePos;
    protected Vector3 nextPosition;
    protected Vector3 position;
    protected SpriteRenderer sr;
    protected TerroristEvents tEvent;
    protected bool dragged = false;
    public InventoryController.WeaponsEnum id;
    private bool isGameRunning = false;
    public float CoinPercentage = .15f;
    public AudioClip sound;

    void Start()
    {
        camera = Camera.main;
        tEvent = Singleton<TerroristEvents>.Instance;
        sr = weapon.GetComponent<SpriteRenderer>();
        animator = weapon.GetComponent<Animator>();
        // Subscribing happens before this object may deactivate itself below, so a hidden weapon
        // still hears WeaponEquiped and can reactivate.
        Subscribe();
        // In the two survival scenes after a won level, the weapon saved under "WeaponCampaign" is
        // shown; in every other case only WEAPON3 starts active.
        if ((Application.loadedLevelName == "SurvivalLevelMode" || Application.loadedLevelName == "SurvivalBoss") && PlayerPrefs.GetInt("LevelWon", 0) == 1)
        {
            if (PlayerPrefs.GetString("WeaponCampaign") == id.ToString())
            {
                gameObject.SetActive(true);
                GameEvents.WeaponActive(gameObject);
            }
            else
            {
                gameObject.SetActive(false);
            }
        }
        else
        {
            if (id == InventoryController.WeaponsEnum.WEAPON3)
            {
                gameObject.SetActive(true);
                GameEvents.WeaponActive(gameObject);
            }
            else
            {
                gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// id is a weapon enum name as a string and is compared with this instance's id.
    /// </summary>
    void WeaponEquiped(string id)
    {
        if (id == this.id.ToString())
        {
            gameObject.SetActive(true);
            PlayerPrefs.SetString(PlayerPrefsKeys.CURRENT_WEAPON.ToString(), id);
            GameEvents.WeaponActive(gameObject);
        }
        else
        {
            gameObject.SetActive(false);
        }
    }

    private void Subscribe()
    {
        TerroristEvents.OnWeaponChanged += ChangeWeapon;
        GameEvents.OnGameStart += GameStart;
        GameEvents.OnGameOver += GameOver;
        GameEvents.OnGameRunning += GameResumed;
        GameEvents.OnGameStopped += GamePaused;
        GameEvents.OnRestart += Restarted;
        InventoryEvents.OnWeaponEquip += WeaponEquiped;
    }

    void OnDestroy()
    {
        TerroristEvents.OnWeaponChanged -= ChangeWeapon;
        GameEvents.OnGameStart -= GameStart;
        GameEvents.OnGameOver -= GameOver;
        GameEvents.OnGameRunning -= GameResumed;
        GameEvents.OnGameStopped -= GamePaused;
        GameEvents.OnRestart -= Restarted;
        InventoryEvents.OnWeaponEquip -= WeaponEquiped;
    }


    void GameStart()
    {
        isGameRunning = true;
    }

    void GameOver()
    {
        isGameRunning = false;
    }

    void GameResumed()
    {
        isGameRunning = true;
    }

    void GamePaused()
    {
        isGameRunning = false;
    }

    void Restarted()
    {
        isGameRunning = true;
    }

    void Update()
    {
        // Only touch 0 is read, and only in its Began phase, so holding or dragging a finger does
        // not fire again.
        if (isGameRunning && Input.touchCount > 0)
        {
            var touch = Input.GetTouch(0);

            if (touch.phase == TouchPhase.Began)
            {
                position = camera.ScreenToWorldPoint(touch.position);
                // The UI check casts from Input.mousePosition through UICamera. A hit tagged UI
                // swallows the tap, while a hit on anything else, or no hit within 100 units,
                // fires.
                Ray ray = UICamera.ScreenPointToRay(Input.mousePosition);
                RaycastHit hit;
                if (Physics.Raycast(ray, out hit, 100))
                {
                    if (hit.collider.tag != "UI")
                    {
                        // Only x follows the touch; the weapon keeps its own y and a z of 0, so it
                        // slides along a fixed row.
                        nextPosition = new Vector3(position.x, transform.position.y, 0);
                        ShootWeapon();
                    }
                }
                else
                {
                    nextPosition = new Vector3(position.x, transform.position.y, 0);
                    ShootWeapon();   
                }
            }
        }
    }

    void ShootWeapon()
    {
        var point = new Vector2(position.x, position.y);

        // The ray starts at the touched world point, not at the weapon, so any collider straight
        // above the finger counts. The animation, extras and sound run whether or not something is
        // hit.
        RaycastHit2D hit2D = Physics2D.Raycast(point, Vector2.up, Mathf.Infinity);
        animator.Play("Hit", 0, 0f);

        ShootingExtras();

        transform.position = nextPosition;

        if (sound != null)
        {
            SoundManager.PlaySFX(sound, false, 0f, 0.1f);
        }

        if (hit2D.collider != null)
        {
            // Damage is applied only when this object is named FistWhite and the collider is
            // tagged Player; other weapons animate and play sound but deal no damage here.
            if (hit2D.collider.tag == "Player" && this.gameObject.name == "FistWhite")
            {
                var terrorist = hit2D.collider.GetComponent<TerroristBehavior>();
                if (terrorist != null)
                {
                    terrorist.Hit(CoinPercentage, damage);
                }
            }
        }
    }

    /// <summary>
    /// Overridable hook run on every shot before the weapon moves; the base version raises the
    /// global Hit event.
    /// </summary>
    protected virtual void ShootingExtras()
    {
        GameEvents.Hit();
    }

    IEnumerator DisableWeapon(bool hit)
    {
        // With a negative secondsActive it waits one frame and leaves the animation as is;
        // otherwise it returns to Idle after the delay.
        if (secondsActive < 0)
        {
            yield return null;
        }
        else
        {
            yield return new WaitForSeconds(secondsActive);
            animator.Play("Idle");
        }
    }

    void ChangeWeapon(int id)
    {
    }

    void AnimWeapon()
    {
    }
}
