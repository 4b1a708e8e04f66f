/*
 * Links a UI item slot to one InvEquipment slot, reading the shown item from it and routing swaps
 * through it; without equipment, Replace returns the item unchanged.
 */
using UnityEngine;

/// <summary>
/// Inventory slot used by the UIEquipment.
/// </summary>

[AddComponentMenu("NGUI/Examples/UI Equipment Slot")]
public class UIEquipmentSlot : UIItemSlot
{
	public InvEquipment equipment;
	public InvBaseItem.Slot slot;

	protected override InvGameItem observedItem { get { return (equipment != null) ? equipment.GetItem(slot) : null; } }

	protected override InvGameItem Replace (InvGameItem item) { return (equipment != null) ? equipment.Replace(slot, item) : item; }
}
