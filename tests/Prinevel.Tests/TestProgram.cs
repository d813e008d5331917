using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Starts the program as Program.Main does, in a folder of its own, and drives it with input commands.
public static class TestProgram
{
	public static string folder;

	public static Links Start(GUIMode _mode = GUIMode.Mobile, bool _keepFolder = false)
	{
		PlayerLoop.Reset();
		if (!_keepFolder)
		{
			folder = Path.Combine(Path.GetTempPath(), "prinevel-tests", Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(folder);
		}
		Directory.SetCurrentDirectory(folder);
		PlayerLoop.Configure(Path.Combine(folder, "Prinevel_Data"), Path.Combine(folder, "persistent"));
		return Program.CreateScene(_mode);
	}

	// Starts the program and waits until the catalogue is loaded and the first room is laid with tiles.
	public static Links StartLaid(GUIMode _mode = GUIMode.Mobile)
	{
		Links links = Start(_mode);
		Assert.True(WaitFor(() => links.general.firstLayoutFinished || links.layouter.firstLayoutDone, 60), "the first layout was not made");
		Run("click \"Метрическая\"", "frames 5");
		return links;
	}

	public static void Run(params string[] _commands)
	{
		foreach (string command in _commands) PlayerLoop.Execute(command);
	}

	public static bool WaitFor(Func<bool> _condition, float _seconds)
	{
		for (float t = 0; t < _seconds; t += Time.frameStep)
		{
			if (_condition()) return true;
			PlayerLoop.Frame();
		}
		return _condition();
	}

	public static string Screen() { return GUI.DescribeLastFrame(); }
}
