using System;
using UnityEngine;

/// <summary>
/// The host's part of the game: registers the scenes and prefabs, starts the first scene and runs
/// the frame loop on typed commands, one per line.
/// </summary>
public static class Program
{
	public static int Main(string[] args)
	{
		Host.Start(args.Length > 0 ? args[0] : "Splash");
		string line;
		while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
		{
			try
			{
				Host.Run(line);
			}
			catch (Exception e)
			{
				Console.WriteLine("error: " + e.Message);
			}
		}
		return 0;
	}
}
