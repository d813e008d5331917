/*
 * Plain holders for listing network storage. NetDrive groups a name, a path and a root directory
 * with lists of the folders and files found under it. NetFolder records one folder's full name,
 * short name and parent, a link flag and a target path, all passed to its constructor as given.
 */
using System.Collections.Generic;
using System.IO;

public class NetDrive
{
	public string name = string.Empty;
	public string path = string.Empty;
	public DirectoryInfo root;
	public List<DirectoryInfo> netFolders = new List<DirectoryInfo>();
	public List<FileInfo> netFiles = new List<FileInfo>();
}

public class NetFolder
{
	public bool isLink;
	public string fullName = string.Empty;
	public string shortName = string.Empty;
	public string parent = string.Empty;
	/// <summary>
	/// Empty by default; it holds only what the caller passes in.
	/// </summary>
	public string targetPath = string.Empty;

	public NetFolder() { }

	public NetFolder(string _fullName, string _shortName, bool _isLink, string _parent, string _targetPath)
	{
		fullName = _fullName;
		shortName = _shortName;
		isLink = _isLink;
		parent = _parent;
		targetPath = _targetPath;
	}
}
