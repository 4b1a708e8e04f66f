// Stand-in for NGUI's example inventory class InvEquipment: the items a character wears, one per
// slot. When a slot's item changes, every attachment point below the object that serves that slot
// (the game's InvAttachmentPoint: a component with a `slot` field and an `Attach(GameObject)`
// method, reached by reflection since the game's scripts are not visible from here) is given the
// new item's attachment model, or null to take the old one off; the new model takes the item's colour.
using System.Reflection;
using UnityEngine;

public class InvEquipment : MonoBehaviour
{
	InvGameItem[] mItems = new InvGameItem[(int)InvBaseItem.Slot._LastDoNotUse - 1];

	/// <summary>Puts the item in its kind's slot; returns the item that was there before.</summary>
	public InvGameItem Equip(InvGameItem item)
	{
		if (item == null || item.baseItem == null) return null;
		return Replace(item.baseItem.slot, item);
	}

	/// <summary>
	/// Puts the item (or nothing) in the slot and returns the previous item. An item whose kind
	/// belongs to another slot, or any item for Slot.None, is not placed and is handed back.
	/// </summary>
	public InvGameItem Replace(InvBaseItem.Slot slot, InvGameItem item)
	{
		InvBaseItem bi = (item != null) ? item.baseItem : null;
		if (!IsRealSlot(slot))
		{
			if (item != null) Debug.LogWarning("Can't equip \"" + item.name + "\": it has no usable slot");
			return item;
		}
		if (bi != null && bi.slot != slot) return item;

		InvGameItem prev = mItems[(int)slot - 1];
		mItems[(int)slot - 1] = item;
		UpdateAttachments(slot, bi);
		return prev;
	}

	public InvGameItem GetItem(InvBaseItem.Slot slot)
	{
		return IsRealSlot(slot) ? mItems[(int)slot - 1] : null;
	}

	static bool IsRealSlot(InvBaseItem.Slot slot)
	{
		return slot > InvBaseItem.Slot.None && slot < InvBaseItem.Slot._LastDoNotUse;
	}

	void UpdateAttachments(InvBaseItem.Slot slot, InvBaseItem bi)
	{
		GameObject prefab = (bi != null) ? bi.attachment : null;
		foreach (MonoBehaviour mb in GetComponentsInChildren<MonoBehaviour>())
		{
			if (mb == null) continue;
			System.Type type = mb.GetType();
			FieldInfo slotField = type.GetField("slot", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
			MethodInfo attach = type.GetMethod("Attach", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance,
				null, new[] { typeof(GameObject) }, null);
			if (slotField == null || attach == null || slotField.FieldType != typeof(InvBaseItem.Slot)) continue;
			if ((InvBaseItem.Slot)slotField.GetValue(mb) != slot) continue;

			GameObject model = attach.Invoke(mb, new object[] { prefab }) as GameObject;
			if (bi != null && model != null)
			{
				Renderer ren = model.GetComponent<Renderer>();
				if (ren != null && ren.material != null) ren.material.color = bi.color;
			}
		}
	}
}
