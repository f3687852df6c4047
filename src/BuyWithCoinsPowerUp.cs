/*
 * Shop button that buys a power-up identified by key and value, spending coins and broadcasting
 * the purchase through GameEvents. Its handler is attached only while the object is enabled. Reset
 * restores the unbought look and can run before Start, which is why it looks up the sprite
 * component itself.
 */
using UnityEngine;
using Bigfoot;

public class BuyWithCoinsPowerUp : MonoBehaviour {
	public PowerUps.KeyEnum key;
	public int value;

	InventoryController inventory;
	public int coinsAmount;
	public UILabel label;
	public Sprite toBuy, bought;

	UI2DSprite sprite2d;
	public bool isMultiplier;

	TweenAlpha tween;
	Vector3 startPos;

	void Start()
	{
		inventory = Singleton<InventoryController>.Instance;
		sprite2d = GetComponent<UI2DSprite>();
		sprite2d.sprite2D = toBuy;
		label.text = coinsAmount.ToString();
		startPos = label.transform.localPosition;
	}

	void OnEnable()
	{
		GameEvents.OnPowerUpBought += PowerUpBought;
	}
	
	void OnDisable()
	{
		GameEvents.OnPowerUpBought -= PowerUpBought;
	}

	void PowerUpBought(string k, int v)
	{
		if(k == key.ToString())
		{
			// Every multiplier button with the same key fades and stops taking clicks, but only
			// the one whose value matches shows "BOUGHT"; non-multiplier buttons ignore the
			// broadcast.
			if(isMultiplier)
			{
				if(v == value)
				{
					label.text = "BOUGHT";
					label.transform.localPosition = new Vector3(0, startPos.y, 0);
				}
				tween = TweenAlpha.Begin(label.gameObject, 0.5f, 0.5f);
				collider.enabled = false;
			}

		}
	}

	public void Reset()
	{

		if(sprite2d == null)
		{
			sprite2d = GetComponent<UI2DSprite>();
		}
		sprite2d.sprite2D = toBuy;
		label.text = coinsAmount.ToString();
		collider.enabled = true;

		if(tween != null)
		{
			tween.ResetToBeginning();
		}
		label.transform.localPosition = startPos;
	}

	void OnClick()
	{
		if (coinsAmount <= inventory.Coins)
        {
			if(isMultiplier)
			{
				// The bought sprite is set here rather than in the handler, so only the clicked
				// button changes its sprite.
				sprite2d.sprite2D = bought;
			}
            Singleton<ShopEvents>.Instance.CoinBalanceChanged(-1 * coinsAmount);
			Singleton<GameEvents>.Instance.PowerUpBought(key.ToString(), value);
        }
        else
        {
            Debug.Log("Not Enough Coins");
            Singleton<GameEvents>.Instance.CoinsNeeded();
        }
	}
}
