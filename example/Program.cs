// The program's start: the host loads the menu, then runs the lines typed on standard input.
using System;

public static class Program
{
	public static void Main ()
	{
		GameHost host = new GameHost ();
		string line;
		while ((line = Console.ReadLine ()) != null)
			host.Run (line);
	}
}
