// The start: does the engine's part and no more. It loads scene 0 and runs frames while it reads
// commands from standard input, one a line: wait S, click X Y, key NAME..., show.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
Scenes.Register();
Engine.Load(0);
string line;
while (!Engine.quit && (line = Console.ReadLine()) != null)
{
    string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    try
    {
        switch (words.FirstOrDefault())
        {
            case "wait": Engine.Run(float.Parse(words[1])); break;
            case "click": Engine.Click(float.Parse(words[1]), float.Parse(words[2])); break;
            case "key": Engine.Press(words.Skip(1).Select(Enum.Parse<KeyCode>).ToArray()); break;
            case "show": Console.Write(Engine.Show()); break;
            case null: break;
            default: throw new FormatException("unknown command");
        }
    }
    catch (Exception e) when (e is FormatException || e is ArgumentException || e is IndexOutOfRangeException)
    {
        Console.Error.WriteLine($"{line}: {e.Message} (commands: wait S, click X Y, key NAME..., show)");
    }
}
