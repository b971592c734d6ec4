using System;
using System.IO;
using UnityEngine;
using System.Security.Cryptography;

public class UserSaveFileIO
{
	protected string dataPath;
	/// <summary>
	/// This class keeps its own single file, ROOMS.SAV, separate from the files DataIO_File names.
	/// </summary>
	protected readonly string dataName = "ROOMS.SAV";

	private object _lock = new object ();

	public UserSaveFileIO ()
	{
		// On other platforms dataPath stays null, so the path becomes just the file name, relative
		// to the working directory.
		switch (Application.platform) {
		case RuntimePlatform.OSXEditor:
		case RuntimePlatform.WindowsEditor:
		case RuntimePlatform.WindowsPlayer:
		case RuntimePlatform.OSXPlayer:
			// Desktop and editor builds save to a relative folder, which is created here because
			// StreamWriter does not create directories.
			dataPath = "Data/user/";
			//     저장할 폴더의 경로 >> 파일명 >> 저장할 위치
			if (!Directory.Exists (dataPath)) {
				Directory.CreateDirectory (dataPath);
			}
			break;
		case RuntimePlatform.IPhonePlayer:
			dataPath = Application.persistentDataPath + "/";
			break;
		case RuntimePlatform.Android:
			dataPath = Application.persistentDataPath + "/";
			break;
		default:
			break;
		}
		//     저장할 폴더의 경로 >> 파일명
		dataPath += dataName;
		//파일이 만약 존재하지 않다면 파일을 생성한다
		if (File.Exists (dataPath) == false) {
			using (StreamWriter sw = File.CreateText (dataPath)) {
			}
		}
	}

	// File Save, file OutPut
	public virtual String ReadFile ()
	{
		String data = null;
		try {
			using (StreamReader sr = new StreamReader (dataPath)) {
				if (sr != null) {
					data = sr.ReadToEnd ();
				}
			}
		} catch (System.IO.DirectoryNotFoundException) {
		} catch (System.IO.FileNotFoundException) {
		}

		return data;
	}

	public virtual bool WriteFile (string data)
	{
		// 다른 곳에서 진행되면 Lock 으로 다른 곳에서 접근할 수 없도록 함.
		lock (_lock) { 
			try {
				using (StreamWriter sw = new StreamWriter (dataPath)) {
					sw.Write (data);
				}
			} catch (Exception e) {
				// Error
				Debug.Log (e.Message);
				Debug.Log (e.HelpLink);
				return false;
			}
		}

		return true;
	}
}
