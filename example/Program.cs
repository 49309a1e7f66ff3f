// The start: plays the engine's part for the scripts of src/. Loads scene INDEX (default 0), then
// takes a command a line on standard input (key, wait S, hit A B, move A X Y) and shows the scene.
using System;
using UnityEngine;

bool quit = false;
Application.quitting += () => quit = true;
Host.Start(args.Length > 0 ? int.Parse(args[0]) : 0);
Console.Write(Host.Show());
string line;
while (!quit && (line = Console.ReadLine()) != null)
{
    Host.Do(line);
    Console.Write(Host.Show());
}
