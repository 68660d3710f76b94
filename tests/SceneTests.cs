/*
 * Checks the scene changes of the example. These are the start-up from boot through transition to
 * T2, the wait for the expansion file, ScenesManager.LoadScene, the scene-switcher pins with their
 * loading screen, and the errors logged for misconfigured pins. Every registered scene build is
 * wrapped so that each test can assert the exact order in which scenes were built.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Assets.Scripts;
using Assets.elbeNorToolbox.Plugins.Extensions;
using UnityEngine;
using Xunit;

public class SceneTests : EngineTest
{
    private readonly List<string> _loaded = new List<string>();

    /// <summary>
    /// The base constructor has already run and registered the scenes, so they can be wrapped here.
    /// ToList is needed because assigning to the dictionary while enumerating its keys would throw.
    /// </summary>
    public SceneTests()
    {
        foreach (var name in Engine.Scenes.Keys.ToList())
        {
            var build = Engine.Scenes[name];
            Engine.Scenes[name] = () => { _loaded.Add(name); build(); };
        }
    }

    [Fact]
    public void StartUpLoadsTheBlankThenTheFirstSceneBehindTheLoadingScreen()
    {
        Application.LoadLevelAsync("boot");
        Engine.Frame();
        var manager = Find<ScenesManager>();
        var screen = manager.guiTexture;
        Assert.Equal("LoadingScreenTexture", screen.texture.name);
        // The centring is (1920 − 540) / 2 = 690.
        Assert.Equal(new Rect(0, 690, 1080, 540), screen.pixelInset); // 1024 x 512 scaled to the width, centred
        Engine.Run(0.8f);
        // After 0.8 s only boot has been built, and the loading screen is fully shown.
        Assert.Equal(new[] { "boot" }, _loaded);
        Assert.Equal(GUITextureExtension.ColorVisible, screen.color);

        Engine.Run(2);
        Assert.Equal(new[] { "boot", "transition", "T2" }, _loaded);
        Assert.Equal(GUITextureExtension.ColorHidden, screen.color);
        // The manager survives both loads, since a destroyed one would compare equal to null.
        Assert.True(manager != null);
    }

    [Fact]
    public void TheFirstSceneWaitsForTheExpansionFile()
    {
        // A fresh file name guarantees that the file is missing at first. Registering again makes
        // the scenes wait for this path, where the base constructor registered them without one.
        var obb = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".obb");
        Scenes.Register(obb);
        Application.LoadLevelAsync("boot");
        Engine.Run(3);
        Assert.Equal("boot", Application.loadedLevelName);

        File.WriteAllText(obb, "");
        Engine.Run(3);
        File.Delete(obb);
        Assert.Equal("T2", Application.loadedLevelName);
    }

    [Fact]
    public void LoadSceneChangesSceneBehindTheLoadingScreenAndASecondManagerIsRefused()
    {
        Application.LoadLevelAsync("boot");
        Engine.Run(3);
        ScenesManager.LoadScene("T3");
        // Half a second in, T2 is still loaded while the loading screen fades in above alpha 0.25.
        Engine.Run(0.5f);
        Assert.Equal("T2", Application.loadedLevelName);
        Assert.True(Find<ScenesManager>().guiTexture.color.a > 0.25f);

        Engine.Run(3);
        Assert.Equal(new[] { "boot", "transition", "T2", "transition", "T3" }, _loaded);
        // A second manager is destroyed as it wakes, so the returned component compares equal to
        // null.
        Assert.True(new GameObject("Second").AddComponent<ScenesManager>() == null);
        Assert.Contains("[ScenesManager] Trying to duplicate 'singleton'.", Log.ToString());
    }

    [Fact]
    public void ASceneSwitcherPinLoadsItsTargetBehindItsLoadingScreen()
    {
        Application.LoadLevelAsync("T2");
        Engine.Frame();
        var pin = Find<SceneSwitcherPin>().GetComponent<PointAndClickPin>();
        // The pin's texture is a copy of its prefab, hence the "(Clone)" suffix.
        Assert.Equal("Pin Prefab(Clone)", pin.PinTexture.name);
        Press(pin.PinTexture);
        Engine.Run(0.5f);
        var loader = Find<SceneLoader>().guiTexture;
        Assert.Equal("LoadingScreen", loader.texture.name);
        Assert.Equal(new Rect(0, 0, 1080, 1920), loader.pixelInset);

        Engine.Run(3);
        Assert.Equal("T3", Application.loadedLevelName);
        // The loader removes itself once the target scene is loaded.
        Assert.Empty(Resources.FindObjectsOfTypeAll<SceneLoader>());
    }

    [Fact]
    public void EachMisconfiguredSceneSwitcherPinIsLogged()
    {
        Engine.Scenes["pins"] = () =>
        {
            // Each pin is wrong in one way: no target, the current scene "pins" as its own target,
            // or no loading screen.
            foreach (var (target, screen) in new[] { (null, new Texture2D(1, 1)), ("pins", new Texture2D(1, 1)), ("T2", (Texture2D) null) })
            {
                var pin = new GameObject("Pin").AddComponent<SceneSwitcherPin>();
                pin.TargetSceneName = target;
                pin.LoadingScreen = screen;
                pin.PinPrefab = new GameObject("Prefab").AddComponent<GUITexture>();
            }
        };
        Application.LoadLevelAsync("pins");
        Engine.Frame();
        Assert.Contains("[SceneSwitcherPin] No target scene defined.", Log.ToString());
        Assert.Contains("[SceneSwitcherPin] Target scene is current scene.", Log.ToString());
        Assert.Contains("[SceneSwitcherPin] No loading screen texture defined.", Log.ToString());
    }
}
