// Stand-in for NGUI's example inventory class UIItemSlot: the base of a clickable inventory slot
// (the game's UIEquipmentSlot and UIStorageSlot say what the slot observes and how an item is put
// in). Clicking a slot swaps the item being carried (mDraggedItem) with the slot's item; each frame
// the slot shows its item's name on its label.
using UnityEngine;

public abstract class UIItemSlot : MonoBehaviour
{
	public UILabel label;

	/// <summary>The item picked up and carried by the pointer, shared by all slots; null when none.</summary>
	public static InvGameItem mDraggedItem;

	static UIItemSlot()
	{
		Engine.Resetting += () => mDraggedItem = null;
	}

	InvGameItem mItem;
	string mEmptyText;
	bool mShown;

	/// <summary>The item the slot shows.</summary>
	protected abstract InvGameItem observedItem { get; }

	/// <summary>Puts the item in the slot; returns the item that comes out (the old one, or the given one when refused).</summary>
	protected abstract InvGameItem Replace(InvGameItem item);

	protected virtual void OnClick()
	{
		mDraggedItem = Replace(mDraggedItem);
	}

	protected virtual void Update()
	{
		InvGameItem item = observedItem;
		if (mShown && item == mItem) return;
		mShown = true;
		mItem = item;
		if (label != null)
		{
			// The label's own text is shown while the slot is empty.
			if (mEmptyText == null) mEmptyText = label.text ?? "";
			label.text = (item != null && item.name != null) ? item.name : mEmptyText;
		}
	}
}
