using UnityEngine;
using Bigfoot;

public class Continue : MonoBehaviour {

	//Cost of continuing
	public int cost;
	public UILabel amount;

	//Controllers that might trigger Continue
	public SurvivalController controller;
	public SurvivalLevelController LevelController;
	public BossController bossController;

	//Used to grab CoinBalance
	private InventoryController inventory;

	// Use this for initialization
	void Start () {
		inventory = InventoryController.Instance;
		amount.text = cost.ToString();
	}

	void OnClick() {
		// A balance exactly equal to the cost is enough; coins are deducted before continuing.
		if (cost <= inventory.Coins) {
			ShopEvents.Instance.CoinBalanceChanged(-1 * cost);

			// The first assigned controller wins; bossController must be set when the other two
			// are null.
			if (controller != null)
				controller.Continue();
			else if (LevelController != null)
				LevelController.Continue();
			else
				bossController.Continue();
		} else {
			Debug.Log("Not Enough Coins");
			GameEvents.Instance.CoinsNeeded();
		}
	}
}
