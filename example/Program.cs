// The start: builds the game's scenes and plays the commands typed on standard input, one a line.
using System;

Game.start();
string line;
while ((line = Console.ReadLine()) != null)
{
    Game.run(line);
}
