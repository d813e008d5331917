// Stand-in for Share (the CodeProject Trinet.Networking class for one network share): a drive or mounted folder
// of this machine. Disk shares are file system shares; pseudo file systems (proc, sysfs, tmpfs...) are listed
// as the non-disk shares (IPC$ and the like) are.
using System;
using System.IO;

public class Share
{
	readonly string server;
	readonly string netName;

	public string Path { get; private set; }
	public bool IsFileSystem { get; private set; }
	public DirectoryInfo Root { get { return new DirectoryInfo(Path); } }

	public Share(string server, string path, bool isFileSystem)
	{
		this.server = server;
		Path = path;
		IsFileSystem = isFileSystem;
		string trimmed = path.TrimEnd('\\', '/');
		netName = trimmed == string.Empty ? path : trimmed.Replace(":", "$");
	}

	public override string ToString()
	{
		return @"\\" + (string.IsNullOrEmpty(server) ? Environment.MachineName : server) + @"\" + netName;
	}
}
