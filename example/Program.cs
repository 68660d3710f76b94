// Plays the Unity engine's part with the stand-in engine: a phone with a gyroscope, the boot scene, then one command a line from standard input.
using System;
using System.Linq;
using Assets.Navigation.Scripts;
using UnityEngine;

public static class Program
{
    public static void Main(string[] args)
    {
        // Sets up a portrait phone before anything loads. The model "Phone" does not contain
        // "iPad", so PlatformUtils.IsIpad returns false.
        Screen.width = 1080;
        Screen.height = 1920;
        Screen.dpi = 480;
        SystemInfo.deviceModel = "Phone";
        SystemInfo.supportsGyroscope = true;
        // Only the exact arguments "--obb PATH" give a path: "--obb main.obb" gives "main.obb".
        // Any other arguments give null, and the boot scene then adds no OBBDownloader.
        Scenes.Register(args.Length == 2 && args[0] == "--obb" ? args[1] : null);
        Application.LoadLevelAsync("boot");

        // Reads until the end of input, when ReadLine returns null.
        for (string line; null != (line = Console.ReadLine());)
        {
            // Empty entries are dropped, so "click  10   20" still splits into three words.
            var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            // A command with a number that does not parse, or with the wrong word count, falls
            // through to the usage line.
            if (words.Length == 2 && words[0] == "wait" && float.TryParse(words[1], out var seconds)) Engine.Run(seconds);
            else if (words.Length == 3 && words[0] == "click" && float.TryParse(words[1], out var x) && float.TryParse(words[2], out var y)) Engine.Press(x, y);
            else if (words.Length == 1 && words[0] == "state") PrintState();
            else Console.WriteLine("usage: wait SECONDS | click X Y (pixels, origin bottom left) | state");
        }
    }

    private static void PrintState()
    {
        var navigation = Resources.FindObjectsOfTypeAll<NavigationManager>().FirstOrDefault();
        var touch = Resources.FindObjectsOfTypeAll<PointAndClickMouse>().Any(c => c.enabled) ? " touch" : "";
        var gyroscope = Resources.FindObjectsOfTypeAll<PointAndClickGyro>().Any(c => c.enabled) ? " gyroscope" : "";
        Console.WriteLine($"scene {Application.loadedLevelName}, navigation {navigation?.CurrentNavigationMode}, control{touch}{gyroscope}");
        foreach (var t in Resources.FindObjectsOfTypeAll<GUITexture>().Where(t => t.enabled && t.gameObject.activeSelf))
            Console.WriteLine($"  {t.name}: {t.texture?.name} at {t.pixelInset}, opacity {((Color32) t.color).a / 128f:0.##}");
        foreach (var label in Engine.Drawn) Console.WriteLine($"  label: {label.Text}");
    }
}
