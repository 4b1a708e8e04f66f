/*
 * ScriptableObject base that gives derived data assets an integer version field.
 */
using UnityEngine;

public class DataClassBase : ScriptableObject {
	public int DATA_VERSION;
}
