// The player, written for this project: it does the engine's part in place of Unity. It makes the
// start scene's one object (ViewRoot), runs a frame, then turns each line of standard input into a
// command and runs a frame after it:
//   wait S | click PATH | drag PATH X Y | press PATH | release PATH | leave PATH | type PATH TEXT | screen
using System;
using System.Globalization;
using UnityEngine;

new GameObject("ViewRoot").AddComponent<ViewRoot>();
Engine.Frame();

string line;
while ((line = Console.ReadLine()) != null)
{
    string[] parts = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
    if (parts.Length == 0)
    {
        continue;
    }
    try
    {
        float Number(string s) => float.Parse(s, CultureInfo.InvariantCulture);
        switch (parts[0])
        {
            case "wait": Engine.Run(Number(parts[1])); continue;
            case "click": Engine.Click(parts[1]); break;
            case "drag":
                string[] xy = parts[2].Split(' ');
                Engine.Drag(parts[1], Number(xy[0]), Number(xy[1]));
                break;
            case "press": Engine.Press(parts[1]); break;
            case "release": Engine.Release(parts[1]); break;
            case "leave": Engine.Leave(parts[1]); break;
            case "type": Engine.Type(parts[1], parts.Length > 2 ? parts[2] : ""); break;
            case "screen": Console.Write(Engine.Screen()); break;
            default: Console.WriteLine("unknown command: " + parts[0]); continue;
        }
        Engine.Frame();
    }
    catch (Exception e) when (e is ArgumentException || e is IndexOutOfRangeException || e is FormatException)
    {
        Console.WriteLine(e.Message);
    }
    catch (Exception e)
    {
        // As in Unity, a script's exception is logged and the game goes on.
        Debug.Log(e);
    }
}
