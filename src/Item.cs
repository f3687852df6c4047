/// <summary>
/// A store item: its store id and how many of it a purchase gives.
/// </summary>
public class Item {

	public string ItemId;
	public int Quantity;

	public Item(string itemId, int quantity) {
		ItemId = itemId;
		Quantity = quantity;
	}
}
