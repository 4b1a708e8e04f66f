/*
 * Links a UI item slot to one UIItemStorage index, reading and swapping items there; without
 * storage nothing shows and Replace returns the item unchanged.
 */
using UnityEngine;

/// <summary>
/// Inventory slot used by the UIItemStorage.
/// </summary>

[AddComponentMenu("NGUI/Examples/UI Storage Slot")]
public class UIStorageSlot : UIItemSlot
{
	public UIItemStorage storage;
	public int slot;

	protected override InvGameItem observedItem { get { return (storage != null) ? storage.GetItem(slot) : null; } }

	protected override InvGameItem Replace (InvGameItem item) { return (storage != null) ? storage.Replace(slot, item) : item; }
}
