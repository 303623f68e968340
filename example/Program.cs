// The start: builds the scene, runs its first frame, then runs one typed command a line (see README).
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

Scene.Build();
Scene.Run(1);
Console.WriteLine(Scene.Screen());
string line;
// The loop ends when input runs out or once the game quits, since Scene.Run stops at the frame
// that calls Quit.
while (!Application.isQuitting && (line = Console.ReadLine()) != null)
{
    // RemoveEmptyEntries keeps extra spaces from making empty words; an empty line gives no words
    // and falls through to "unknown command".
    string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    // The name is every word after the first, so "click One Player" gives "One Player".
    string name = string.Join(" ", words.Skip(1));
    // Click, key and axis commands advance one frame; only "run N" replaces this count.
    int frames = 1;
    if (words.Length > 1 && words[0] == "click")
    {
        if (!Scene.Click(name)) Console.WriteLine($"no button '{name}' is shown");
    }
    else if (words.Length > 1 && words[0] == "key")
    {
        Input.PressKey(name);
    }
    else if (words.Length > 2 && words[0] == "axis" &&
        float.TryParse(words[^1], NumberStyles.Float, CultureInfo.InvariantCulture, out float value) &&
        value >= -1 && value <= 1)
    {
        Input.HoldAxis(string.Join(" ", words[1..^1]), value);
    }
    else if (!(words.Length == 2 && words[0] == "run" && int.TryParse(words[1], out frames) && frames > 0))
    {
        Console.WriteLine("unknown command: " + line);
        continue;
    }
    Scene.Run(frames);
    Console.WriteLine(Scene.Screen());
}
