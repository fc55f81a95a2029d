using System;
using System.IO;

// The console host: loads the scene named on the command line, then runs the typed commands of standard input.
public static class Program
{
	public static int Main(string[] args)
	{
		string scene = args.Length > 0 ? args[0] : "Middle";
		string prefs = Environment.GetEnvironmentVariable("PLAY_PREFS")
			?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "play", "prefs.txt");
		Host.Start(scene, prefs);
		string line;
		while ((line = Console.In.ReadLine()) != null)
		{
			try { Host.Run(line); }
			catch (Exception e) { Console.WriteLine("[host] " + e.Message); }
		}
		return 0;
	}
}
