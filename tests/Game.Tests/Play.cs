using System;
using System.IO;
using System.Linq;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Runs the Player as a user would: a level started, commands typed, and what it printed.</summary>
public static class Play
{
	static readonly object gate = new object();

	public static string Run(string commands, bool google = false, string level = null)
	{
		return Capture(() => { Levels.Start(google, level); Type(commands); });
	}

	/// <summary>Types more commands into the run that is up.</summary>
	public static string Continue(string commands) { return Capture(() => Type(commands)); }

	static void Type(string commands)
	{
		foreach (string line in commands.Split('\n'))
			if (!Commands.Run(line)) break;
	}

	public static string Capture(Action run)
	{
		lock (gate)
		{
			TextWriter console = Console.Out;
			StringWriter output = new StringWriter();
			Console.SetOut(output);
			try { run(); }
			finally { Console.SetOut(console); }
			return output.ToString();
		}
	}
}
