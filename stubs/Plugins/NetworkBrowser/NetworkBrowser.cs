// Stand-in for NetworkBrowser (the CodeProject class that lists the computers of the local network through
// NetServerEnum). The network seen here is this machine: the list holds its host name.
using System;

public class NetworkBrowser
{
	public string[] getNetworkComputers()
	{
		return new string[] { Environment.MachineName };
	}
}
