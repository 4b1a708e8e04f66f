/*
 * Keeps the custom save record in one static field and writes or reads it through SaveData's
 * generic Save and Load calls.
 */
using System;
using UnityEngine;

// カスタム用の入出力関数
public static class CustomSaveData
{
	// セーブするもの
	[System.Serializable] public class SaveField
	{
		// アレンジすればいいと思ってる
		public bool reviewFlag = false;
		public bool tutorialFlag = false;
	}
	
	public static SaveField save_field = new SaveField();	// ゲーム内で参照するユーザーデータ
		

	// カスタムはここを変える
	public static bool Save()
	{
		SaveData.Save<SaveField>(save_field);
		return true;
	}
	
	// カスタムはここを変える
	public static bool Load()
	{
		SaveField tmp = SaveData.Load<SaveField>();
		// A null load leaves the default or previously loaded record in place.
		if(tmp != null){
			save_field = tmp;
		}
		return true;
	}
	
	// 便利な関数と定数郡
	public const int RESULT_COUNT_MAX = 2;	// リザルト表示回数の最大（2回しか表示しない）
	public const int COIN_MAX = 9999;
}
