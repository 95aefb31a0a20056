// Plays the game from a console: builds the scene, runs one frame, then reads one command a line.
using System;
using UnityEngine;

public static class Program
{
    public static void Main()
    {
        Scene.Build();
        Engine.Frame(Scene.Step);
        string line;
        while (!Engine.HasQuit && (line = Console.ReadLine()) != null)
        {
            var words = line.Trim().Split(new[] { ' ' }, 2);
            var arg = words.Length > 1 ? words[1] : string.Empty;
            KeyCode key;
            float seconds;
            if (words[0] == "click" && !Engine.Click(arg))
                Console.WriteLine("nothing to click called " + arg);
            else if (words[0] == "key" && Enum.TryParse(arg, out key))
                Engine.PressKey(key, Scene.Step);
            else if (words[0] == "wait" && float.TryParse(arg, out seconds))
                Scene.Wait(seconds);
            else if (words[0] == "look")
                Look();
            else if (words[0] != "click")
                Console.WriteLine("commands: click NAME, key KEYCODE, wait SECONDS, look");
        }

        if (!Engine.HasQuit)
            Engine.Quit();
    }

    // One line for each active widget: name, sprite or text, position, and alpha or rotation where they changed.
    private static void Look()
    {
        foreach (var widget in UnityEngine.Object.FindObjectsOfType<UIWidget>())
        {
            var label = widget as UILabel;
            var line = widget.name + " " + (label != null ? "\"" + label.text + "\"" : ((UISprite)widget).spriteName) +
                       " " + widget.transform.position;
            if (widget.alpha != 1)
                line += " alpha " + widget.alpha.ToString("0.00");
            if (widget.transform.localRotation.eulerAngles.z != 0)
                line += " rotation " + widget.transform.localRotation.eulerAngles.z.ToString("0");
            Console.WriteLine(line);
        }
    }
}
