// Stand-in for NGUI's example inventory class InvDatabase: a component holding a list of item kinds
// under a database id. Every database registers itself when it wakes or is enabled; a full item id
// packs the database id in its high 16 bits and the item's id16 in its low 16 bits.
using System.Collections.Generic;
using UnityEngine;

public class InvDatabase : MonoBehaviour
{
	static readonly List<InvDatabase> mAll = new List<InvDatabase>();

	public int databaseID = 0;
	public List<InvBaseItem> items = new List<InvBaseItem>();

	/// <summary>All live databases, in the order they registered.</summary>
	public static InvDatabase[] list
	{
		get
		{
			mAll.RemoveAll(db => db == null);
			return mAll.ToArray();
		}
	}

	void Awake()
	{
		Register();
	}

	void OnEnable()
	{
		Register();
	}

	void OnDisable()
	{
		mAll.Remove(this);
	}

	void OnDestroy()
	{
		mAll.Remove(this);
	}

	void Register()
	{
		if (!mAll.Contains(this)) mAll.Add(this);
	}

	/// <summary>The item of this database with the given id16, or null.</summary>
	public InvBaseItem GetItem(int id16)
	{
		if (items == null) return null;
		foreach (InvBaseItem item in items)
			if (item != null && item.id16 == id16) return item;
		return null;
	}

	/// <summary>The database with the given id, or null.</summary>
	public static InvDatabase GetDatabase(int dbID)
	{
		foreach (InvDatabase db in list)
			if (db.databaseID == dbID) return db;
		return null;
	}

	/// <summary>The item of a full id (database id &lt;&lt; 16 | id16), or null.</summary>
	public static InvBaseItem FindByID(int id32)
	{
		InvDatabase db = GetDatabase((id32 >> 16) & 0xFFFF);
		return (db != null) ? db.GetItem(id32 & 0xFFFF) : null;
	}
}
