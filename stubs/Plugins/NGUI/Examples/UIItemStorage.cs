// Stand-in for NGUI's example inventory class UIItemStorage: a bag of maxItemCount item places. When
// it starts with a template, it lays out one copy of the template per place (maxColumns a row, at
// most maxRows rows, `spacing` apart after `padding`) and points each copy's slot component (the
// game's UIStorageSlot: fields `storage` and `slot`, set by reflection) at this storage and place.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public class UIItemStorage : MonoBehaviour
{
	public int maxItemCount = 8;
	public int maxRows = 4;
	public int maxColumns = 4;
	public GameObject template;
	public int spacing = 128;
	public int padding = 10;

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

	void Start()
	{
		if (template == null) return;
		int count = 0;
		for (int y = 0; y < maxRows; ++y)
		{
			for (int x = 0; x < maxColumns; ++x)
			{
				if (count >= maxItemCount) return;
				GameObject go = NGUITools.AddChild(gameObject, template);
				go.transform.localPosition = new Vector3(padding + (x + 0.5f) * spacing, -padding - (y + 0.5f) * spacing, 0f);
				BindSlot(go, count);
				++count;
			}
		}
	}

	void BindSlot(GameObject go, int place)
	{
		foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour>())
		{
			if (mb == null) continue;
			const BindingFlags flags = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;
			FieldInfo storageField = mb.GetType().GetField("storage", flags);
			FieldInfo slotField = mb.GetType().GetField("slot", flags);
			if (storageField == null || slotField == null) continue;
			if (!storageField.FieldType.IsAssignableFrom(typeof(UIItemStorage)) || slotField.FieldType != typeof(int)) continue;
			storageField.SetValue(mb, this);
			slotField.SetValue(mb, place);
		}
	}
}
