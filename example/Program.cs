using System;

// The engine's player for this game: boots the menu, then runs one command a line until input ends.
Player.Start ();
string line;
while ((line = Console.ReadLine ()) != null) {
	try {
		Player.Run (line);
	} catch (Exception e) {
		Console.WriteLine (e.Message);
	}
}
Player.Quit ();
