// Stand-in for PlayerPrefsX (a community script): an int array kept in PlayerPrefs as one string.
using System;
using System.Linq;
using UnityEngine;

public static class PlayerPrefsX
{
	public static bool SetIntArray(string key, int[] intArray)
	{
		PlayerPrefs.SetString(key, string.Join(",", intArray));
		return true;
	}

	public static int[] GetIntArray(string key)
	{
		string guardado = PlayerPrefs.GetString(key, "");
		return guardado == "" ? new int[0] : guardado.Split(',').Select(int.Parse).ToArray();
	}
}
