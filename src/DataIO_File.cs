/*
 * Stores named text and byte data as files ending in .SAV under a folder chosen per platform in
 * the constructor. Every file operation builds its path through GetFullFilepath, so callers pass
 * bare names. Reads return null when the file or folder is missing, and text saves report failure
 * as false instead of throwing.
 */
using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;

public class DataIO_File : IDataIO
{
   
    /// <summary>
    /// Folder prefix with a trailing slash, which GetFullFilepath relies on because it joins the
    /// name directly.
    /// </summary>
    protected string dataPath;

    /// <summary>
    /// Per-instance lock, so it orders Save calls only on the same instance.
    /// </summary>
    private object _lock = new object();
    
    public DataIO_File()
    {
        switch (Application.platform)
        {
            case RuntimePlatform.OSXEditor:
            case RuntimePlatform.WindowsEditor:
            case RuntimePlatform.WindowsPlayer:
            case RuntimePlatform.OSXPlayer:
                // This path is relative to the process working directory; it is created here so
                // later writes find the folder.
                dataPath = "Data/user/";
                //     저장할 폴더의 경로 >> 파일명 >> 저장할 위치
                if (!Directory.Exists(dataPath))
                {
                    Directory.CreateDirectory(dataPath);
                }
                break;
            case RuntimePlatform.IPhonePlayer:
                // Mobile builds use Unity's persistentDataPath and create no folder here.
                dataPath = Application.persistentDataPath + "/";
                break;
            case RuntimePlatform.Android:
				dataPath = Application.persistentDataPath + "/";
                break;
            default:
                break;
        }
    }

	//	File Load, file input
    public String Load(string fileName)
    {
		String filePath = GetFullFilepath (fileName);

        // Stays null when the file or folder is missing; other IO exceptions reach the caller.
        String data = null;
        try
        {
			using (StreamReader sr = new StreamReader (filePath)) 
			{
				if (sr != null) 
				{
					data = sr.ReadToEnd();
				}
			}
        }
		catch (System.IO.DirectoryNotFoundException) {
		}
		catch (System.IO.FileNotFoundException) {
		}

		return data;
    }

	// File Save, file OutPut
    public bool Save(string fileName, String data)
    {
		string filePath = GetFullFilepath (fileName);

		// 다른 곳에서 진행되면 Lock 으로 다른 곳에서 접근할 수 없도록 함.
		lock (_lock) 
		{ 
            try
            {
				// Overwrites any existing file with the new text.
				using (StreamWriter sw = new StreamWriter (filePath)) 
				{
					sw.Write (data);
					sw.Close();
                }
            }
            catch (Exception e)
            {
                // Error
				Debug.Log ("Data Save Exception : " + e.Message);
				Debug.Log ("Data Save Help : " + e.HelpLink);
                // Any exception is logged and becomes false.
                return false;
            }
        }

        return true;
    }

	public void DeleteFile (string fileName)
	{
		// File.Delete does not throw when the file is absent.
		File.Delete (GetFullFilepath (fileName));
	}

	public byte[] LoadBinaryFile (string fileName)
	{
		string filePath = GetFullFilepath (fileName);
		byte[] data = null;
		try 
		{
			using (FileStream fs = new FileStream (filePath, FileMode.Open, FileAccess.Read)) 
			{
				if (fs != null) 
				{
					Debug.Log ("read sucess");
					// The buffer is sized to the whole file and filled by one Read call.
					data = new byte[fs.Length];
					fs.Read (data, 0, data.Length);
				}
			}
		}
		catch (System.IO.DirectoryNotFoundException) {
		}
		catch (System.IO.FileNotFoundException) {
		}

		return data;
	}

	public bool SaveBinaryFile (string fileName, byte[] data)
	{
		// Null data returns false before any file is opened.
		if (data == null) 
		{
			return false;
		}
		
		Debug.Log ("SaveLocal2");

		string filePath = GetFullFilepath (fileName);
		// FileMode.Create replaces an existing file; exceptions here are not caught.
		FileStream fsLocal = new FileStream(filePath, FileMode.Create, FileAccess.Write);
		//bytes array to file stream
		//filePath에 파일 만듦
		fsLocal.Write(data,0,data.Length);
		//쓴 파일을 컴에 저장함
		fsLocal.Close();

		return true;
	}

	public bool CheckDataExsits (string fileName)
	{
		// True only when both the folder and the file exist.
		if (Directory.Exists (dataPath)) {
			if (File.Exists (GetFullFilepath (fileName))) {
				return true;
			} else {
				return false;
			}					
		} else {
			return false;
		}
	}

	// 파일확장명은 ".SAV" 로 고정
	private string GetFullFilepath (string filename)
	{
		// For example, "Rooms" on desktop becomes "Data/user/Rooms.SAV".
		return dataPath + filename + ".SAV";
	}
}
