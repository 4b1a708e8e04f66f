using UnityEngine;

/// <summary>
/// Example script that will equip a random item on click.
/// </summary>

[AddComponentMenu("NGUI/Examples/Equip Random Item")]
public class EquipRandomItem : MonoBehaviour
{
	public InvEquipment equipment;

	void OnClick ()
	{
		if (equipment == null) return;
		// Items come only from the first database, so at least one database must exist.
		var items = InvDatabase.list[0].items;
		if (items.Count == 0) return;

		var max = (int)InvGameItem.Quality._LastDoNotUse;

		// In this example all items are added to the first database, and all of them are equippable.
		// If you want a more sophisticated approach where you can equip only certain items in certain
		// slots, then you will want to create custom InvBaseItem derived classes with additional
		// information such as a:
		// - .prefab to use when equipping the item to a paperdoll
		// - .slot where the item will be equipped, such as head, chest, legs, left hand, etc.
		// This way, then the player can click an item in their inventory and be able to tell which
		// slot it will go to without having to try equipping it first.

		var index = Random.Range(0, items.Count);
		// The index falls in 0 to Count − 1 because the integer Random.Range excludes Count. An
		// empty list has already returned.
		var item = items[index];

		// The list index is passed as the item ID here, not an ID looked up from the item.
		var gameItem = new InvGameItem(index, item);
		gameItem.quality = (InvGameItem.Quality)Random.Range(0, max);
		gameItem.itemLevel = NGUITools.RandomRange(item.minItemLevel, item.maxItemLevel);

		equipment.Equip(gameItem);
	}
}
