/*
 * Serializes an array of entries, each pairing a string name with an integer score. Param returns
 * the array itself, so callers can change its elements.
 */
using System;
using UnityEngine;

/// <summary>
/// 職一覧データ
/// </summary>
public class ClassList : DataClassBase {
	
	/// <summary>
	/// 職一覧データ構造
	/// </summary>
	[Serializable]
	public class InnerClass{
		[SerializeField] private int m_Score;			// スコア
		[SerializeField] private string m_ClassName	= string.Empty; // 職名
		
		public string ClassName	{ get{ return this.m_ClassName; } set { this.m_ClassName = value;} }
		public int Score { get {return this.m_Score; } set { this.m_Score = value; } }
	}
	
	/// <summary>
	/// 職一覧データ
	/// </summary>
	[SerializeField] private InnerClass[] m_Param;
	public InnerClass[] Param { get {return m_Param; } }

}
