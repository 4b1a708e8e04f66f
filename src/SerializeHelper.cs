/*
 * Saves any value to PlayerPrefs as JSON under a key and reads it back.
 */
using UnityEngine;
using System.Text.Json;

/// <summary>
/// Stores values in PlayerPrefs as JSON text.
/// </summary>
public static class SerializeHelper
{
	/// <summary>
	/// Public fields are written and read too, not only properties.
	/// </summary>
	static readonly JsonSerializerOptions m_Options = new JsonSerializerOptions { IncludeFields = true };

	public static void Serialize<T>(string key, T value)
	{
		PlayerPrefs.SetString(key, JsonSerializer.Serialize(value, m_Options));
	}

	public static T Deserialize<T>(string key) where T : class
	{
		// A missing key gives null instead of parsing absent text.
		if (!PlayerPrefs.HasKey(key))
		{
			return null;
		}
		return JsonSerializer.Deserialize<T>(PlayerPrefs.GetString(key), m_Options);
	}
}
