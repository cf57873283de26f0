using System.IO;
using UnityEngine;

/// <summary>
/// Keeps small text files (options, auto toggles, tutorial state, the typed UDID) in the user's
/// data folder, one file per name.
/// </summary>
public class FileIO : MonoBehaviour
{
	public void writeStringToFile(string str, string filename)
	{
		File.WriteAllText(pathForDocumentsFile(filename), str);
	}

	/// <summary>
	/// Returns null when the file was never written, so callers keep their defaults.
	/// </summary>
	public string readStringFromFile(string filename)
	{
		string path = pathForDocumentsFile(filename);
		if (!File.Exists(path))
		{
			return null;
		}
		return File.ReadAllText(path);
	}

	private string pathForDocumentsFile(string filename)
	{
		return Path.Combine(Application.persistentDataPath, filename);
	}
}
