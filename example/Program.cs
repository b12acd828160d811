using System;
using UnityEngine;

// Reads "click X Y" and "wait SECONDS", one a line, and prints the scene after each.
LevelScene.Build(args.Length > 1 ? int.Parse(args[0]) : 480, args.Length > 1 ? int.Parse(args[1]) : 800);
LevelScene.Wait(0.05f);
LevelScene.Print();
string line;
while (Application.loadedLevelName == null && !Application.hasQuit && (line = Console.ReadLine()) != null)
{
    var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    if (words.Length == 3 && words[0] == "click") LevelScene.Click(float.Parse(words[1]), float.Parse(words[2]));
    else if (words.Length == 2 && words[0] == "wait") LevelScene.Wait(float.Parse(words[1]));
    else Console.WriteLine("commands: click X Y, wait SECONDS");
    LevelScene.Print();
}
