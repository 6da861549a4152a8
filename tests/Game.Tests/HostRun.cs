using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;

/// <summary>
/// Runs the host program as its own process, as a player does, with a script of commands, and
/// gives back what it printed.
/// </summary>
public static class HostRun
{
	public static string NewPrefs()
	{
		return Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N") + ".prefs");
	}

	public static string Play(string script, string prefs = null, string args = "")
	{
		ProcessStartInfo info = new ProcessStartInfo("dotnet", "Host.dll --seed 1 --prefs " + (prefs ?? NewPrefs()) + " " + args);
		info.WorkingDirectory = AppContext.BaseDirectory;
		info.RedirectStandardInput = true;
		info.RedirectStandardOutput = true;
		using (Process p = Process.Start(info))
		{
			p.StandardInput.Write(script.Replace(";", "\n") + "\n");
			p.StandardInput.Close();
			string output = p.StandardOutput.ReadToEnd();
			p.WaitForExit();
			return output;
		}
	}

	/// <summary>
	/// The lines of the last `screen` in the output.
	/// </summary>
	public static string[] LastScreen(string output)
	{
		string[] lines = output.Split('\n');
		int start = Array.FindLastIndex(lines, l => l.StartsWith("menu "));
		return lines.Skip(start).Where(l => l.Length > 0).ToArray();
	}

	/// <summary>
	/// "X Y" of the first line of the last screen that starts with what.
	/// </summary>
	public static string At(string output, string what)
	{
		string line = LastScreen(output).First(l => l.StartsWith(what));
		return line.Substring(line.LastIndexOf(" at ") + 4);
	}

	/// <summary>
	/// The blocks of output that each `screen` starts, "menu " line first.
	/// </summary>
	public static string[] Screens(string output)
	{
		return ("\n" + output).Split("\nmenu ").Skip(1).Select(s => "menu " + s).ToArray();
	}

	/// <summary>
	/// X and Y of a screen line, from the " at X Y" at its end.
	/// </summary>
	public static float[] Pos(string line)
	{
		return line.Substring(line.LastIndexOf(" at ") + 4).Split(' ').Select(s => float.Parse(s, CultureInfo.InvariantCulture)).ToArray();
	}

	/// <summary>
	/// A prefs file as a player's saved progress: one key TAB value line per key, value pair.
	/// </summary>
	public static string Prefs(params string[] keyValues)
	{
		string path = NewPrefs();
		File.WriteAllLines(path, Enumerable.Range(0, keyValues.Length / 2).Select(i => keyValues[2 * i] + "\t" + keyValues[2 * i + 1]));
		return path;
	}
}
