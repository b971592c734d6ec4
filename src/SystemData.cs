/*
 * Holds system settings keyed by enum names and persists them through a DataIO_File under the name
 * SYSTEM. The constructor fills defaults via InitData before any Load.
 */
using UnityEngine;

public class SystemData : IData {

	public enum DATATYPE
	{
		MUTE_BGM = 0,
		MUTE_SE,
		USER_NUMBER,
		USER_NAME,
		USER_PICTURE_URL,
        ENABLE_PUSH,
	}

	private DataIO_File dataIO = new DataIO_File ();

	public SystemData ()
	{
		InitData ();
	}

	public void InitData ()
	{
		SetData<string> (DATATYPE.MUTE_BGM, "0");
		SetData<string> (DATATYPE.MUTE_SE, "0");
		SetData<string> (DATATYPE.USER_NUMBER, "0");
		SetData<string> (DATATYPE.USER_NAME, "GUEST");
		SetData<string> (DATATYPE.USER_PICTURE_URL, string.Empty);
        SetData<string>(DATATYPE.ENABLE_PUSH, "1");
    }

	public string GetData (DATATYPE key)
	{
		return GetData (key.ToString ());
	}

	public void SetData<T> (DATATYPE key, T value)
	{
		SetData<T> (key.ToString (), value);
	}

	public void Save ()
	{
		string data = ExportSaveData (true);
		// On desktop this writes Data/user/SYSTEM.SAV.
		dataIO.Save ("SYSTEM", data);
	}

	public void Load ()
	{
		// A missing file gives null, which is still passed to ImportSaveData.
		string data = dataIO.Load ("SYSTEM");
		ImportSaveData (data, true);
	}
}
