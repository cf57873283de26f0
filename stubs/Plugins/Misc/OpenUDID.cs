// Stand-in for the OpenUDID plugin: one id per device, made once at random and kept in the game's data folder
// (Application.persistentDataPath), so each data folder is a device of its own.
using System;
using System.IO;
using UnityEngine;

public class OpenUDID
{
	// 32 hex digits.
	public static string GetUDID()
	{
		string path = Path.Combine(Application.persistentDataPath, "OpenUDID");
		if (!File.Exists(path))
			File.WriteAllText(path, Guid.NewGuid().ToString("N"));
		return File.ReadAllText(path).Trim();
	}
}
