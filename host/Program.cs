using System;
using UnityEngine;

/// <summary>
/// The start of the program: dotnet run --project host -- [Menu|Levels|GamePlay] [--android],
/// then one command a line on standard input.
/// </summary>
public static class Program
{
	public static void Main(string[] args)
	{
		string scene = "Menu";
		bool android = false;
		foreach (string arg in args)
		{
			if (arg == "--android")
				android = true;
			else
				scene = arg;
		}
		Commands.Start(scene, android);
		string line;
		while ((line = Console.ReadLine()) != null)
			if (!Commands.Execute(line))
				return;
		Engine.Quit();
	}
}
