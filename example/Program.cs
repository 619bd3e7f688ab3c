using System;
using UnityEngine;

// dotnet run --project example [-- SCENE] [--data DIR] [--seed N]; typed commands from standard input, one a line.
public static class Program
{
	public static void Main(string[] args)
	{
		string scene = "MainMenu", data = "save";
		int seed = 0;
		for (int i = 0; i < args.Length; i++)
		{
			if (args[i] == "--data")
				data = args[++i];
			else if (args[i] == "--seed")
				seed = int.Parse(args[++i]);
			else
				scene = args[i];
		}
		Host.Boot(data, seed);
		Host.Load(scene);
		string line;
		while (!EngineHost.QuitRequested && (line = Console.ReadLine()) != null)
			Host.Command(line);
		if (!EngineHost.QuitRequested)
			EngineHost.Quit();
	}
}
