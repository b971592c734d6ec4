/*
 * Keeps each named string in Unity PlayerPrefs and writes the prefs to disk on every Save.
 */
using UnityEngine;

public class DataIO_Prefs : IDataIO
{
	public DataIO_Prefs ()
	{
	}

	public string Load (string dataName)
	{
		// A missing key yields an empty string.
		string data = PlayerPrefs.GetString (dataName);
		return data;
	}

	public bool Save (string dataName, string data)
	{
		PlayerPrefs.SetString (dataName, data);
		PlayerPrefs.Save ();
		return true;
	}

	public bool CheckDataExsits (string dataName)
	{
		return PlayerPrefs.HasKey (dataName);
	}
}
