// The start: loads "menu" and plays the game from commands on standard input, one a line, until
// its end, "quit" or the game quitting.
using System;

public static class Program
{
	public static void Main()
	{
		Game.Start();
		Game.PrintScreen();
		string line;
		while ((line = Console.ReadLine()) != null && Game.Run(line)) { }
	}
}
