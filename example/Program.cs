// The start: plays the engine's part. Builds the scene named on the command line (default Title2),
// reads a key script from standard input and runs frames. See README.md.
using System;
using UnityEngine;

public static class Program
{
	public static void Main(string[] args)
	{
		string scene = "Title2", language = "english";
		int seed = -1;
		bool exportObj = false;
		for (int i = 0; i < args.Length; i++)
		{
			switch (args[i])
			{
				case "--language": language = args[++i]; break;
				case "--seed": seed = int.Parse(args[++i]); break;
				case "--export-obj": exportObj = true; break;
				default: scene = args[i]; break;
			}
		}
		Host.Start(scene, language, seed, exportObj);
		Host.RunScript(Console.In);
		Console.Write(Host.Dump());
		PlayerPrefs.Save();
	}
}
