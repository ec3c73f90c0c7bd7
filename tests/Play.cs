/*
 * Runs scenes for the tests, each with its own preferences, and captures what the program prints.
 * Start and Run change static state that all tests share, such as Console.Out, the preferences
 * path and sound, so tests run one at a time.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Starts a scene through the host with preferences of the test's own, and plays typed commands.
static class Play
{
	public static void Start(string scene, bool android = false, string prefs = "")
	{
		// A new GUID file for each start keeps one test's preferences away from the next, and
		// spaces become newlines so each key=value pair sits on its own line.
		string path = Path.Combine(Path.GetTempPath(), "sling-tests", Guid.NewGuid() + ".txt");
		Directory.CreateDirectory(Path.GetDirectoryName(path));
		File.WriteAllText(path, prefs.Replace(' ', '\n'));
		PreviewLabs.PlayerPrefs.FilePath = path;
		SoundManager.SetSoundEnabled(true);
		Run(() => Commands.Start(scene, android));
	}

	// Runs the commands and returns what the program printed.
	public static string Do(params string[] commands)
	{
		return Run(() => { foreach (string command in commands) Commands.Execute(command); });
	}

	static string Run(Action action)
	{
		TextWriter console = Console.Out;
		StringWriter output = new StringWriter();
		Console.SetOut(output);
		try { action(); }
		finally { Console.SetOut(console); }
		return output.ToString();
	}

	public static GameObject Find(string name)
	{
		return GameObject.Find(name);
	}

	public static string Texture(string name)
	{
		return Find(name).renderer.sharedMaterial.mainTexture.name;
	}

	public static int Pref(string key)
	{
		// The preferences path is set again before the read. Missing keys give -1.
		PreviewLabs.PlayerPrefs.FilePath = PreviewLabs.PlayerPrefs.FilePath;
		return PreviewLabs.PlayerPrefs.GetInt(key, -1);
	}
}
