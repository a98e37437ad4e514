// The start: does the engine host's part. Registers the scenes, loads scene 0, then reads commands
// from a file named on the command line or from standard input and prints what the game shows.
using System;
using System.Globalization;
using System.IO;
using UnityEngine;

static class Program
{
	static int Main(string[] args)
	{
		Engine.Echo = true;
		Scenes.Register();
		Engine.LoadScene(0);
		Engine.Frame();
		TextReader input = args.Length > 0 ? File.OpenText(args[0]) : Console.In;
		string line;
		// Stops at end of input or once the game asks to quit; either way the exit code is 0.
		while (!Engine.QuitRequested && (line = input.ReadLine()) != null)
		{
			line = line.Trim();
			if (line == "" || line.StartsWith("#")) continue;
			Console.WriteLine("> " + line);
			// Splits at the first space only, so "type" keeps the spaces inside its text.
			string[] w = line.Split(new[] { ' ' }, 2);
			string arg = w.Length > 1 ? w[1] : "";
			// Only malformed arguments are reported and skipped; any other exception ends the
			// program.
			try { if (!Run(w[0], arg)) return 0; }
			catch (Exception e) when (e is ArgumentException || e is FormatException || e is IndexOutOfRangeException) { Console.WriteLine("bad command: " + e.Message); }
		}
		return 0;
	}

	static bool Run(string command, string arg)
	{
			switch (command)
			{
				case "frames": Engine.Frames(int.Parse(arg)); break;
				case "down": Engine.KeyDown(arg); Engine.Frame(); break;
				case "up": Engine.KeyUp(arg); Engine.Frame(); break;
				case "tap": Engine.Tap(arg); break;
				case "click": Engine.Click(Coord(arg, 0), Coord(arg, 1)); break;
				case "move": Engine.MoveMouse(Coord(arg, 0), Coord(arg, 1)); Engine.Frame(); break;
				case "type": Engine.Type(arg); Engine.Frame(); break;
				case "screen": Screen(); break;
				case "quit": return false;
				default: Console.WriteLine("unknown command: " + command); break;
			}
			return true;
	}

	/// <summary>
	/// Takes the i-th of two space-separated numbers, e.g. "120 40"; a missing second number throws
	/// IndexOutOfRangeException, which Main reports.
	/// </summary>
	static float Coord(string arg, int i) { return float.Parse(arg.Split(' ')[i], CultureInfo.InvariantCulture); }

	static void Screen()
	{
		Console.WriteLine("[screen] scene " + Application.loadedLevelName);
		if (GameLogic.player) Console.WriteLine("player at " + GameLogic.player.transform.position);
		Console.WriteLine(Engine.ScreenText());
	}
}
