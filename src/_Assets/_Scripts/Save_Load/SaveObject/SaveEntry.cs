/*
 * Serializable record of one save, holding its user name, save name and save time as strings that
 * start empty.
 */
using System;
using UnityEngine;

[Serializable]
public class SaveEntry
{
	public string userName = string.Empty;
	public string saveName = string.Empty;
	public string saveTime = string.Empty;

	public SaveEntry() { }

	public SaveEntry(string _userName, string _saveName, string _saveTime)
	{
		userName = _userName;
		saveName = _saveName;
		saveTime = _saveTime;
	}
}
