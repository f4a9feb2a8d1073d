// The start: plays the host's part. It loads the startup level, runs frames and reads one command a
// line from standard input (see README).
using System;
using System.Linq;

public static class Program
{
	public static int Main(string[] args)
	{
		int level = Array.IndexOf(args, "--level");
		Levels.Start(args.Contains("--google"), level >= 0 && level + 1 < args.Length ? args[level + 1] : null);
		string line;
		while ((line = Console.ReadLine()) != null)
			if (!Commands.Run(line)) break;
		return 0;
	}
}
