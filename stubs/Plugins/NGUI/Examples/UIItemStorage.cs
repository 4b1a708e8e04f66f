// Stand-in for NGUI's example inventory class UIItemStorage: a bag of maxItemCount item places.
using System.Collections.Generic;
using UnityEngine;

public class UIItemStorage : MonoBehaviour
{
	public int maxItemCount = 8;

	List<InvGameItem> mItems = new List<InvGameItem>();

	/// <summary>The places, maxItemCount of them; null where a place is empty.</summary>
	public List<InvGameItem> items
	{
		get
		{
			while (mItems.Count < maxItemCount) mItems.Add(null);
			return mItems;
		}
	}

	public InvGameItem GetItem(int slot)
	{
		return (slot >= 0 && slot < items.Count) ? items[slot] : null;
	}

	/// <summary>Puts the item in the place; returns the old one (or the given one when the place does not exist).</summary>
	public InvGameItem Replace(int slot, InvGameItem item)
	{
		if (slot < 0 || slot >= items.Count) return item;
		InvGameItem prev = mItems[slot];
		mItems[slot] = item;
		return prev;
	}
}
