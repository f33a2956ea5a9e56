// The example's command line: Example [dataFolder] [scriptFile]. Commands come from the script or
// standard input; without HTTP_PROXY the studio server stand-in runs in-process and the game's web
// requests go to it.
using System;
using System.IO;
using UnityEngine;

static class Program
{
	static void Main(string[] args)
	{
		StudioServer server = null;
		if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable("HTTP_PROXY")))
		{
			server = StudioServer.Start();
			Environment.SetEnvironmentVariable("HTTP_PROXY", "http://127.0.0.1:" + server.Port);
		}
		TextReader input = args.Length > 1 ? File.OpenText(args[1]) : Console.In;
		Console.Write(Example.Start(args.Length > 0 ? args[0] : Directory.GetCurrentDirectory()));
		for (string line; !Host.Quitting && (line = input.ReadLine()) != null;)
		{
			if (line.Trim() == "" || line.TrimStart().StartsWith("#"))
				continue;
			Console.WriteLine("> " + line.Trim());
			Console.Write(Example.Do(line));
		}
		server?.Stop();
	}
}
