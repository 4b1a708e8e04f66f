// Stand-in for NGUI's example inventory class InvGameItem: one actual item, made from an item kind
// (InvBaseItem) with its own quality and level.
using System;
using UnityEngine;

[Serializable]
public class InvGameItem
{
	public enum Quality
	{
		Broken,
		Cursed,
		Damaged,
		Worn,
		Sturdy,
		Polished,
		Improved,
		Crafted,
		Superior,
		Enchanted,
		Epic,
		Legendary,
		_LastDoNotUse,
	}

	/// <summary>The id the item was made with (normally its kind's full id).</summary>
	public int id;
	public Quality quality = Quality.Sturdy;
	public int itemLevel = 1;

	InvBaseItem mBaseItem;

	InvGameItem() { }

	public InvGameItem(int id, InvBaseItem bi)
	{
		this.id = id;
		mBaseItem = bi;
	}

	/// <summary>The item's kind: the one given, or else the one its id names in the databases.</summary>
	public InvBaseItem baseItem
	{
		get
		{
			if (mBaseItem == null) mBaseItem = InvDatabase.FindByID(id);
			return mBaseItem;
		}
	}

	/// <summary>The quality and the kind's name, e.g. "Sturdy Sword"; null without a kind.</summary>
	public string name
	{
		get
		{
			InvBaseItem bi = baseItem;
			return (bi != null) ? quality.ToString() + " " + bi.name : null;
		}
	}
}
