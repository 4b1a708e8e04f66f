using UnityEngine;

/// <summary>
/// Example script that will give such items to the player when the game starts.
/// </summary>

[AddComponentMenu("NGUI/Examples/Equip Items")]
public class EquipItems : MonoBehaviour
{
	public int[] itemIDs;

	void Start ()
	{
		// With a null or empty list nothing is equipped, but the component is still removed.
		if (itemIDs != null && itemIDs.Length > 0)
		{
			var eq = GetComponent<InvEquipment>();
			if (eq == null) eq = gameObject.AddComponent<InvEquipment>(); 

			// The integer Random.Range excludes its upper bound, so quality is 0–11.
			var max = (int)InvGameItem.Quality._LastDoNotUse;

			for (int i = 0, imax = itemIDs.Length; i < imax; ++i)
			{
				var itemID = itemIDs[i];
				var item = InvDatabase.FindByID(itemID);

				if (item != null)
				{
					var gameItem = new InvGameItem(itemID, item);
					gameItem.quality = (InvGameItem.Quality)Random.Range(0, max);
					gameItem.itemLevel = NGUITools.RandomRange(item.minItemLevel, item.maxItemLevel);
					eq.Equip(gameItem);
				}
				else Debug.LogWarning("Can't resolve the item ID of " + itemID);
			}
		}
		// This script is no longer needed
		Destroy(this);
	}
}
