/*
 * Runs an external program without a shell or window and returns everything it wrote to standard
 * output once it exits.
 */
using System.Diagnostics;
using UnityEngine;
public static class ShellCommand
{
	public static string Shell(string fileName, string arguments)
	{
		
		UnityEngine.Debug.Log ("Running: "+fileName+arguments);
		Process proc = ShellP (fileName, arguments);
		// Starts asynchronous reading of standard error, so that stream keeps draining while
		// ReadToEnd blocks on standard output.
		proc.BeginErrorReadLine();
		string result = proc.StandardOutput.ReadToEnd();
		
		proc.WaitForExit();
		
		return result;
	}
	
	private static Process ShellP(string fileName, string arguments)
	{
		Process process = new Process();
		process.StartInfo.Arguments = arguments;
		process.StartInfo.CreateNoWindow = true;
		process.StartInfo.UseShellExecute = false;
		process.StartInfo.RedirectStandardError = true;
		process.StartInfo.RedirectStandardInput = true;
		process.StartInfo.RedirectStandardOutput = true;
		process.StartInfo.FileName = fileName;
		process.Start();
		
		return process;
	}
}
