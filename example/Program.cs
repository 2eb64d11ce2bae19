// Starts the game as the Unity host does and reads the player's actions from standard input, one
// a line: tap NAME [ARG], wait SECONDS, show. It ends at the end of input or at Application.Quit.
using System;
using System.Globalization;
using UnityEngine;

Host.Start();
string line;
while (!Engine.quit && (line = Console.ReadLine()) != null)
{
    Console.WriteLine("> " + line);
    var words = line.Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
    if (words.Length > 1 && words[0] == "tap")
    {
        Host.Tap(words[1], words.Length > 2 ? words[2] : null);
    }
    else if (words.Length > 1 && words[0] == "wait" && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds))
    {
        Host.Wait(seconds);
    }
    else if (words.Length > 0 && words[0] == "show")
    {
        Host.Show();
    }
    else
    {
        Console.WriteLine("tap NAME [ARG] | wait SECONDS | show");
    }
}
