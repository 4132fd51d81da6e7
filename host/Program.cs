using System;
using System.Globalization;

/// <summary>
/// Starts the game and reads one command a line from standard input: tap X Y, drag X1 Y1 X2 Y2,
/// wait SECONDS, back, screen, quit (screen pixels, y up). End of input ends the program.
/// </summary>
public static class Program
{
	public static void Main()
	{
		GameHost host = new GameHost();
		host.Start();
		string line;
		while (!host.Quit && (line = Console.ReadLine()) != null)
		{
			string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0) continue;
			Func<int, float> arg = i => float.Parse(words[i], CultureInfo.InvariantCulture);
			switch (words[0])
			{
				case "tap": host.Tap(arg(1), arg(2)); break;
				case "drag": host.Drag(arg(1), arg(2), arg(3), arg(4)); break;
				case "wait": host.Wait(arg(1)); break;
				case "back": host.Back(); break;
				case "screen": Console.Write(host.Screen()); Console.WriteLine("--"); break;
				case "quit": return;
				default: Console.WriteLine("unknown command: " + words[0]); break;
			}
		}
	}
}
