// Stand-in for ShareCollection (the CodeProject Trinet.Networking class that lists a computer's shares through
// NetShareEnum). The shares are this machine's drives and mounted folders (DriveInfo); another computer's name
// gives an empty collection, as an unreachable server does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

public class ShareCollection : IEnumerable<Share>
{
	static ShareCollection localShares;
	readonly List<Share> shares = new List<Share>();

	public static ShareCollection LocalShares
	{
		get { return localShares ?? (localShares = new ShareCollection(string.Empty)); }
	}

	public static ShareCollection GetShares(string server)
	{
		return new ShareCollection(server);
	}

	ShareCollection(string server)
	{
		string name = (server ?? string.Empty).TrimStart('\\');
		if (name != string.Empty && name != "." && !name.Equals("localhost", StringComparison.OrdinalIgnoreCase)
			&& !name.Equals(Environment.MachineName, StringComparison.OrdinalIgnoreCase))
			return;

		HashSet<string> seen = new HashSet<string>();
		foreach (DriveInfo drive in DriveInfo.GetDrives())
		{
			if (!seen.Add(drive.Name) || !Directory.Exists(drive.Name)) continue;
			bool disk = drive.DriveType == DriveType.Fixed || drive.DriveType == DriveType.Removable
				|| drive.DriveType == DriveType.CDRom || drive.DriveType == DriveType.Network;
			shares.Add(new Share(name, drive.Name, disk));
		}
	}

	public IEnumerator<Share> GetEnumerator() { return shares.GetEnumerator(); }
	IEnumerator IEnumerable.GetEnumerator() { return shares.GetEnumerator(); }
}
