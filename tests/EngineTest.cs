using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// the engine's state is static: one test at a time
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// each test starts on a new phone with a gyroscope, the example's scenes registered and the engine's log captured
public abstract class EngineTest
{
    protected readonly StringWriter Log = new StringWriter();

    protected EngineTest()
    {
        Engine.Reset();
        // Debug writes to the console, so the log is read back from this writer.
        Console.SetOut(Log);
        Screen.width = 1080;
        Screen.height = 1920;
        Screen.dpi = 480;
        SystemInfo.deviceModel = "Phone";
        SystemInfo.supportsGyroscope = true;
        Application.isEditor = false;
        Scenes.Register(null);
    }

    /// <summary>
    /// Single throws unless exactly one object of T exists, so a duplicate fails the test.
    /// </summary>
    protected static T Find<T>() => Resources.FindObjectsOfTypeAll<T>().Single();

    /// <summary>
    /// Presses the centre of the texture's pixel inset, so the press falls inside it.
    /// </summary>
    protected static void Press(GUITexture texture) =>
        Engine.Press(texture.pixelInset.x + texture.pixelInset.width / 2, texture.pixelInset.y + texture.pixelInset.height / 2);
}
