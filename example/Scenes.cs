// The project's scenes, written as code for the stand-in engine (scenes are not written): art is blank placeholders named after their fields.
using Assets.AndroidOBBDownloader;
using Assets.elbeNorToolbox.Plugins.Extensions;
using Assets.elbeNorToolbox.Scripts;
using Assets.Navigation.Scripts;
using Assets.Scripts;
using UnityEngine;

public static class Scenes
{
    // boot, the blank "transition", the visit "T2" and a second visit "T3", each with a scene switcher pin to the other
    public static void Register(string obbPath)
    {
        // The boot scene gets the ScenesManager with a 1024 by 512 loading screen. It gets an
        // OBBDownloader only when a path was given on the command line.
        Engine.Scenes["boot"] = () =>
        {
            var boot = new GameObject("Scenes Manager");
            boot.AddComponent<ScenesManager>().LoadingScreenTexture = Art("LoadingScreenTexture", 1024, 512);
            if (null != obbPath) boot.AddComponent<OBBDownloader>().ObbPath = obbPath;
        };
        Engine.Scenes["transition"] = () => { };
        // T2 and T3 build the same visit and differ only in the switcher's target, so following
        // the switcher alternates between them.
        Engine.Scenes["T2"] = () => Visit("T3");
        Engine.Scenes["T3"] = () => Visit("T2");
    }

    /// <summary>
    /// Builds one visit: a ground plane camera, a camera with PointAndClickMouse and
    /// PointAndClickGraph, and the navigation object, whose MobileGUI receives every texture and
    /// the ground plane camera. It also adds two pins, a scene switcher pin and an FPS counter.
    /// </summary>
    private static void Visit(string nextScene)
    {
        var groundPlaneCamera = new GameObject("Ground Plane Camera");
        groundPlaneCamera.AddComponent<GroundPlaneManager>();

        var camera = new GameObject("Camera");
        camera.AddComponent<PointAndClickMouse>();
        camera.AddComponent<PointAndClickGraph>();

        var navigation = new GameObject("Navigation");
        navigation.AddComponent<NavigationManager>();
        var gui = navigation.AddComponent<MobileGUI>();
        gui.GroundPlaneCamera = groundPlaneCamera;
        gui.Background = Art("Background");
        gui.ModeBackground = Art("ModeBackground");
        gui.AerialButton = Button("AerialButton");
        gui.InterestPointsButton = Button("InterestPointsButton");
        gui.GroundPlaneButton = Button("GroundPlaneButton");
        gui.AutomaticButton = Button("AutomaticButton");
        gui.TactileButton = Button("TactileButton");
        gui.ImmersiveButton = Button("ImmersiveButton");

        // A pin's world x matches the screen x of its texture. Clicks are hit-tested against the
        // texture, not against the world position.
        foreach (var x in new[] { 500, 800 })
        {
            var pin = new GameObject("Pin " + x).AddComponent<PointAndClickPin>();
            pin.transform.position = new Vector3(x, 0, 600);
            pin.PinTexture = OnScreen("Pin " + x + " Texture", Art("PinTexture"), x, 600);
        }

        var switcher = new GameObject("Scene Switcher Pin").AddComponent<SceneSwitcherPin>();
        switcher.TargetSceneName = nextScene;
        switcher.LoadingScreen = Art("LoadingScreen");
        switcher.PinPrefab = OnScreen("Pin Prefab", Art("PinPrefab"), 650, 300);

        new GameObject("FPS Counter").AddComponent<FPSCounter>().DisableForBuild = false;
    }

    /// <summary>
    /// Textures default to 100 by 100 and carry their field's name, which the state command prints.
    /// </summary>
    private static Texture2D Art(string name, int width = 100, int height = 100) => new Texture2D(width, height) { name = name };

    /// <summary>
    /// Each button gets two textures named with a suffix, such as "AerialButton.Normal" and
    /// "AerialButton.Active".
    /// </summary>
    private static MobileGUI.ButtonTextures Button(string name) =>
        new MobileGUI.ButtonTextures { Normal = Art(name + ".Normal"), Active = Art(name + ".Active") };

    private static GUITexture OnScreen(string name, Texture2D art, float x, float y)
    {
        var texture = new GameObject(name).AddComponent<GUITexture>();
        texture.transform.PrepareForGUI(3);
        // Places the art with its bottom-left corner at pixel (x, y), using the art's own size.
        texture.PrepareForAlignment(art, GUITextureExtension.EAlignment.BottomLeft, new Vector2(x, y), art.GetSize());
        return texture;
    }
}
