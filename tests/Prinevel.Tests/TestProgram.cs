using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Starts the program as Program.Main does, in a folder of its own, and drives it with input commands.
public static class TestProgram
{
	/// <summary>
	/// Static state shared by all tests (this folder, PlayerLoop, current directory, default
	/// proxies), which is why parallel runs are turned off.
	/// </summary>
	public static string folder;

	public static Links Start(GUIMode _mode = GUIMode.Mobile, bool _keepFolder = false, string _dataPath = null)
	{
		PlayerLoop.Reset();
		if (!_keepFolder)
		{
			// Each fresh start gets its own folder, so no state carries over between tests.
			folder = Path.Combine(Path.GetTempPath(), "prinevel-tests", Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(folder);
		}
		// Relative paths of the program resolve inside the test folder.
		Directory.SetCurrentDirectory(folder);
		PlayerLoop.Configure(_dataPath ?? Path.Combine(folder, "Prinevel_Data"), Path.Combine(folder, "persistent"));
		return Program.CreateScene(_mode);
	}

	// Starts the program and waits until the catalogue is loaded and the first room is laid with tiles.
	public static Links StartLaid(GUIMode _mode = GUIMode.Mobile)
	{
		Links links = Start(_mode);
		// Either flag counts as the first layout being done.
		Assert.True(WaitFor(() => links.general.firstLayoutFinished || links.layouter.firstLayoutDone, 60), "the first layout was not made");
		// Answers the measurement-system dialog shown on first start.
		Run("click \"Метрическая\"", "frames 5");
		return links;
	}

	// StartLaid with the first-launch dialog answered and the learn tips turned off
	public static Links StartWithoutTips()
	{
		Links links = StartLaid();
		Run("wait 1", "click \"Метрическая\"", "frames 5", "click \"Отключить подсказки\"", "frames 3");
		return links;
	}

	public static void Run(params string[] _commands)
	{
		foreach (string command in _commands) PlayerLoop.Execute(command);
	}

	public static bool WaitFor(Func<bool> _condition, float _seconds)
	{
		// Time advances by Time.frameStep each frame, so _seconds is program time, not wall time;
		// the condition is checked once more after the last frame.
		for (float t = 0; t < _seconds; t += Time.frameStep)
		{
			if (_condition()) return true;
			PlayerLoop.Frame();
		}
		return _condition();
	}

	public static string Screen() { return GUI.DescribeLastFrame(); }

	// прямоугольник элемента последнего кадра по тексту или имени текстуры
	public static Rect Control(string _text, bool _last = false)
	{
		// LINQ First and Last throw when no line holds the text.
		IEnumerable<string> lines = Screen().Split('\n').Where(l => l.Contains(_text));
		// x and y may be negative; width and height may not.
		Match m = Regex.Match(_last ? lines.Last() : lines.First(), @"\[(-?\d+),(-?\d+),(\d+),(\d+)\]");
		return new Rect(float.Parse(m.Groups[1].Value), float.Parse(m.Groups[2].Value), float.Parse(m.Groups[3].Value), float.Parse(m.Groups[4].Value));
	}

	// щелчок справа от надписи: переключатель или поле её строки
	public static void ToggleRightOf(string _label)
	{
		Rect r = Control(_label);
		// 20 pixels past the label's right edge, on its middle line.
		Run("click " + (r.xMax + 20) + " " + r.center.y, "frames 2");
	}
}

// The stand-in for the product's servers (stubs/Server) on a free port, with a data folder of the test's own;
// the program reaches it as its HTTP proxy, as http_proxy would point it.
public sealed class TestServer : IDisposable
{
	public readonly string data;
	readonly Process process;

	public TestServer()
	{
		data = Path.Combine(TestProgram.folder ?? Path.GetTempPath(), "server-data-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(data);
		// Port 0 lets the server take a free port; its first output line holds the proxy address.
		process = Process.Start(new ProcessStartInfo("dotnet", "\"" + Path.Combine(AppContext.BaseDirectory, "Server.dll") + "\" 0 \"" + data + "\"")
		{
			RedirectStandardOutput = true,
			UseShellExecute = false
		});
		string first = process.StandardOutput.ReadLine();
		string proxy = first.Substring(first.IndexOf("http://")).Split(' ')[0];
		// The rest of the output is drained so the child process never blocks on a full pipe.
		System.Threading.Tasks.Task.Run(() => process.StandardOutput.ReadToEnd());
		HttpClient.DefaultProxy = new WebProxy(proxy);
	}

	public void Write(string _relativePath, string _text)
	{
		string path = Path.Combine(data, _relativePath);
		Directory.CreateDirectory(Path.GetDirectoryName(path));
		File.WriteAllText(path, _text);
	}

	public void Dispose()
	{
		// The proxy is reset before the process is killed, so later requests do not go to a dead
		// port.
		HttpClient.DefaultProxy = new WebProxy();
		process.Kill();
		process.WaitForExit();
	}
}
