using System.IO;
using UnityEngine;

/// <summary>
/// Reads and writes the game's data files (texts, tables, maps) under the data folder that ships
/// with the game. Paths are relative to that folder, e.g. "etc/GoodsPrice.pdt" or
/// "map/theme1stage01_1.map".
/// </summary>
public class CFileManager
{
	private CFileManager()
	{
	}

	public static CFileManager GetInstance
	{
		get { return Singleton<CFileManager>.GetInstance; }
	}

	/// <summary>
	/// The data folder itself; MapTemplate creates its map folder under it.
	/// </summary>
	public string ParentDirectory()
	{
		return EngineHost.DataFolder;
	}

	/// <summary>
	/// The whole file in a MemoryStream at position 0, or null when the file is missing.
	/// </summary>
	public Stream LoadFile(string path)
	{
		string fullPath = Path.Combine(ParentDirectory(), path);
		if (!File.Exists(fullPath))
		{
			Debug.Log("File not found : " + path);
			return null;
		}
		return new MemoryStream(File.ReadAllBytes(fullPath));
	}

	/// <summary>
	/// Writes the whole stream, from its start, over the file.
	/// </summary>
	public void SaveFile(string path, Stream data)
	{
		string fullPath = Path.Combine(ParentDirectory(), path);
		using (FileStream fs = new FileStream(fullPath, FileMode.Create, FileAccess.Write))
		{
			data.Position = 0;
			data.CopyTo(fs);
		}
	}

	public static bool IsExistFile(string directory, string fileName)
	{
		return File.Exists(Path.Combine(GetInstance.ParentDirectory(), directory, fileName));
	}

	public static void CreateDirectory(string path)
	{
		if (!Directory.Exists(path))
		{
			Directory.CreateDirectory(path);
		}
	}
}
