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
		lock (gate)
		{
			TextWriter console = Console.Out;
			StringWriter output = new StringWriter();
			Console.SetOut(output);
			try
			{
				Levels.Start(google, level);
				foreach (string line in commands.Split('\n'))
					if (!Commands.Run(line)) break;
			}
			finally { Console.SetOut(console); }
			return output.ToString();
		}
	}
}
