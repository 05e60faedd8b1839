using System;

// Starts the play scene with KEY=VALUE PlayerPrefs, then reads one command a line from standard
// input and prints a status line after each.
Game game = new Game(args);
Console.WriteLine(game.Status());
string line;
while (!game.Ended && (line = Console.ReadLine()) != null)
{
    Console.WriteLine(game.Execute(line));
}
