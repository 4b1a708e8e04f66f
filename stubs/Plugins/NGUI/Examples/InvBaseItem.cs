// Stand-in for NGUI's example inventory class InvBaseItem: the description of an item kind held in
// an InvDatabase (its id within the database, name, slot, level range, look).
using System;
using UnityEngine;

[Serializable]
public class InvBaseItem
{
	public enum Slot
	{
		None,
		Weapon,
		Shield,
		Body,
		Shoulders,
		Bracers,
		Boots,
		Trinket,
		_LastDoNotUse,
	}

	/// <summary>The item's id within its database (the low 16 bits of a full item id).</summary>
	public int id16;
	public string name;
	public Slot slot = Slot.None;
	public int minItemLevel = 1;
	public int maxItemLevel = 50;
	/// <summary>The model put on an attachment point of the item's slot when it is equipped.</summary>
	public GameObject attachment;
	public Color color = Color.white;
}
