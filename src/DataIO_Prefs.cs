using UnityEngine;

public class DataIO_Prefs : IDataIO
{
	public DataIO_Prefs ()
	{
	}

	/// <summary>
	/// A missing key returns the PlayerPrefs default, an empty string, rather than null.
	/// </summary>
	public string Load (string dataName)
	{
		string data = PlayerPrefs.GetString (dataName);
		return data;
	}

	public bool Save (string dataName, string data)
	{
		PlayerPrefs.SetString (dataName, data);
		PlayerPrefs.Save ();
		// Returns false even after a successful save, so callers cannot use the result to detect
		// success.
		return false;
	}

	public bool CheckDataExsits (string dataName)
	{
		return PlayerPrefs.HasKey (dataName);
	}
}
