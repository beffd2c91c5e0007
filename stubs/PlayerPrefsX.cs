// Replacement for PlayerPrefsX, the array helpers over PlayerPrefs that the game used (outside
// code that no registry serves); own code, written from its callers. Each array is kept in
// PlayerPrefs as one comma-separated string; a missing key reads as an empty array.
using System;
using UnityEngine;

public static class PlayerPrefsX
{
	public static void SetBoolArray(string key, bool[] boolArray)
	{
		SetIntArray(key, Array.ConvertAll(boolArray, value => value ? 1 : 0));
	}

	public static bool[] GetBoolArray(string key)
	{
		return Array.ConvertAll(GetIntArray(key), value => value == 1);
	}

	public static void SetIntArray(string key, int[] intArray)
	{
		PlayerPrefs.SetString(key, string.Join(",", intArray));
	}

	public static int[] GetIntArray(string key)
	{
		string stored = PlayerPrefs.GetString(key);
		return stored == "" ? new int[0] : Array.ConvertAll(stored.Split(','), int.Parse);
	}
}
