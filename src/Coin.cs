/*
 * A tappable coin that credits the player either when tapped or after a timeout. Each time it is
 * enabled, two coroutines start: one stops its flight after a second and tweens it to a fixed
 * point, and the other collects it after AutoPickupTime. Collecting a coin raises the coin events
 * for objects tagged "Coin", then returns objects named "coin" to ObjectPool and destroys any
 * other.
 */
using System.Collections;
using Bigfoot;
using UnityEngine;

public class Coin : MonoBehaviour {

    private Vector3 position;
	private Vector3 mousePos;
	private Camera camera;
	private bool dragged;
    public AudioClip sound;
    public float AutoPickupTime = 3f;
	public int coinAmount=1;
    /// <summary>
    /// Bitmask with only bit 10 set, so the pickup raycast tests layer 10 alone.
    /// </summary>
    int masklayer = 1<<10;

    void Start() {
		camera = Camera.main;
	}

	void OnEnable () {
        StartCoroutine(AutoPickUpAfterSeconds(AutoPickupTime));
        StartCoroutine(GoToMiddle());

        
	}

    /// <summary>
    /// Pooled coins are disabled rather than destroyed, so pending timers must stop here or they
    /// would fire on a reused coin.
    /// </summary>
    void OnDisable() {
        StopAllCoroutines();
    }

	void Update(){
        if (Input.touchCount > 0) {
            Touch touch = Input.GetTouch(0);

            // A tap is a touch that ends without having moved; a touch that moved counts as a
            // drag, and its end only clears the flag.
            if (touch.phase == TouchPhase.Ended) {
                if (!dragged) {
                    position = camera.ScreenToWorldPoint(touch.position);
                    PickUp();
                }
                else {
                    dragged = false;
                }
            }

            if (touch.phase == TouchPhase.Moved) {
                dragged = true;
            }

        }
	}

    private void PickUp() {
        Vector2 pos = new Vector2(position.x, position.y);
        // The tap counts only if a ray cast upward from the tapped world point on layer 10 hits
        // this coin's own collider.
        RaycastHit2D hit = Physics2D.Raycast(pos, Vector2.up, Mathf.Infinity, masklayer);
        
        if (hit.collider != null && hit.collider == collider2D) {
            if (gameObject.tag == "Coin") {
                Singleton<TerroristEvents>.Instance.CoinPickedUp();
                Singleton<ShopEvents>.Instance.CoinBalanceChanged(coinAmount);
            }

            if (gameObject.name == "coin") {
                StopAllCoroutines();
                // Clears the kinematic flag set by GoToMiddle so physics moves the coin again when
                // it is reused.
                rigidbody2D.isKinematic = false;
                ObjectPool.Instance.PoolObject(gameObject);
                
            }
            else {
                Destroy(gameObject);
            }
        }
    }

    private IEnumerator AutoPickUpAfterSeconds(float secs) {
        yield return new WaitForSeconds(secs);
        
        if (gameObject != null) {
            if (gameObject.tag == "Coin") {
                Singleton<TerroristEvents>.Instance.CoinPickedUp();
                Singleton<ShopEvents>.Instance.CoinBalanceChanged(coinAmount);
            }

            if (gameObject.name == "coin") {
                StopAllCoroutines();
                rigidbody2D.isKinematic = false;
                ObjectPool.Instance.PoolObject(gameObject);

            }
            else {
                Destroy(gameObject);
            }
        }
    }

    private IEnumerator GoToMiddle() {
        yield return new WaitForSeconds(1f);
        if(sound != null && this.gameObject.activeSelf){
            SoundManager.PlaySFX(sound, false, 0f, 0.1f);
        }
        rigidbody2D.velocity = new Vector2(0, 0);
        rigidbody2D.isKinematic = true;
        TweenPosition.Begin(gameObject, .5f, new Vector3(0, -6, 0));

    }
}
