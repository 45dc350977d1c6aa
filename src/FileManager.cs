using System.IO;
using UnityEngine;

/// <summary>
/// ファイル管理
/// </summary>
public class FileManager
{
	public static readonly FileManager Instance = new FileManager();

	public static string PersistentPath { get { return Application.persistentDataPath; } }

	/// <summary>
	/// Creates the folder when needed; true when the file is written.
	/// </summary>
	public bool Write(string path, string fileName, byte[] data)
	{
		try
		{
			Directory.CreateDirectory(path);
			File.WriteAllBytes(Path.Combine(path, fileName), data);
			return true;
		}
		catch (System.Exception e) when (e is IOException || e is System.UnauthorizedAccessException)
		{
			return false;
		}
	}

	/// <summary>
	/// null when there is no file.
	/// </summary>
	public byte[] Read(string path, string fileName)
	{
		var file = Path.Combine(path, fileName);
		return File.Exists(file) ? File.ReadAllBytes(file) : null;
	}
}
