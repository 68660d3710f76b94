/*
 * Checks the navigation scene T2 through its menu on the test phone. It covers where the menu and
 * the control panel sit for a given dpi and device, which mode each button sets, when the touch or
 * the gyroscope control runs, how a ground-plane pin leads to interest points, when idle interest
 * points turn automatic, and which presses count as on the GUI. Each test loads T2 through Visit,
 * presses textures at their centres through the engine and reads back modes, textures, colours and
 * positions.
 */
using System;
using System.Linq;
using Assets.Navigation.Scripts;
using UnityEngine;
using Xunit;
using static Assets.Navigation.Scripts.NavigationManager.ENavigationMode;

public class NavigationTests : EngineTest
{
    /// <summary>
    /// Load builds the scene at once, and the one frame that follows runs every Start. A second
    /// Visit works because Load destroys the objects that are not kept, so Find's Single still sees
    /// exactly one MobileGUI.
    /// </summary>
    private static MobileGUI Visit()
    {
        Application.LoadLevelAsync("T2");
        Engine.Frame();
        return Find<MobileGUI>();
    }

    /// <summary>
    /// Rounding to two decimals lets scaled float values such as 246.4 match the literals exactly.
    /// </summary>
    private static double[] Place(GUITexture texture) =>
        new[] { texture.pixelInset.x, texture.pixelInset.y, texture.pixelInset.width, texture.pixelInset.height }.Select(v => Math.Round(v, 2)).ToArray();

    private static GUITexture Named(string name) => Resources.FindObjectsOfTypeAll<GUITexture>().Single(t => t.name == name);

    [Fact]
    public void TheMenuIsPlacedFromItsInspectorValuesScaledByTheScreenDpi()
    {
        var gui = Visit(); // 480 dpi: twice the design DPI
        // The menu is placed from the top of the screen. At dpi 0 the background is 20 from the
        // left, 20 from the top and 176 x 275, so y = 1920 − 20 − 275 = 1625. Doubled it becomes
        // 40, 1920 − 40 − 550 = 1330, 352 x 550.
        Assert.Equal(new double[] { 40, 1330, 352, 550 }, Place(Named("GUI BG")));
        // The button's offset of 130 from the top (1920 − 1750 − 40) doubles to 260, so y = 1920 −
        // 260 − 80 = 1580.
        Assert.Equal(new double[] { 88, 1580, 260, 80 }, Place(gui.AerialButton.Texture));
        Assert.Equal(new double[] { 88, 1480, 260, 80 }, Place(gui.InterestPointsButton.Texture));
        Assert.Equal(new double[] { 40, 720, 352, 550 }, Place(Named("GUI Control Mode BG")));
        Assert.Equal(new double[] { 88, 970, 260, 80 }, Place(gui.TactileButton.Texture));
        Assert.Equal(new double[] { 88, 870, 260, 80 }, Place(gui.ImmersiveButton.Texture));

        Screen.dpi = 0; // unknown: the design sizes
        gui = Visit();
        Assert.Equal(new double[] { 20, 1625, 176, 275 }, Place(Named("GUI BG")));
        Assert.Equal(new double[] { 44, 1750, 130, 40 }, Place(gui.AerialButton.Texture));

        Screen.dpi = 240;
        SystemInfo.deviceModel = "iPad4,1";
        gui = Visit();
        // This device at 240 dpi is expected to scale by 1.4: 20 × 1.4 = 28, 176 × 1.4 = 246.4,
        // 275 × 1.4 = 385 and 1920 − 28 − 385 = 1507.
        Assert.Equal(new double[] { 28, 1507, 246.4, 385 }, Place(Named("GUI BG")));
        Assert.Equal(new double[] { 61.6, 1682, 182, 56 }, Place(gui.AerialButton.Texture));
    }

    [Fact]
    public void EachNavigationButtonSetsItsModeAndShowsItsActiveTexture()
    {
        var gui = Visit();
        var buttons = new[] { gui.AerialButton, gui.InterestPointsButton, gui.GroundPlaneButton, gui.AutomaticButton };
        // The modes are paired with the buttons by index, and the ground-plane button sets None.
        var modes = new[] { Aerial, PointAndClick, None, PointAndClickAuto };
        // The order starts away from Aerial, which is the mode after Visit (see the pin test), and
        // ends back on it.
        foreach (var i in new[] { 1, 2, 3, 0 })
        {
            Press(buttons[i].Texture);
            Engine.Frame();
            Assert.Equal(modes[i], Find<NavigationManager>().CurrentNavigationMode);
            // The ground-plane camera is active only after the ground-plane button, index 2.
            Assert.Equal(i == 2, gui.GroundPlaneCamera.activeSelf);
            // The pressed button is expected to show its Active texture and every other button its
            // Normal one. The cast gives both sequences the element type Texture.
            Assert.Equal(buttons.Select((b, j) => (Texture) (i == j ? b.Active : b.Normal)), buttons.Select(b => b.Texture.texture));
        }
    }

    [Fact]
    public void TheControlPanelShowsInInterestPointsModeWithAGyroscopeAndSwitchesTheControl()
    {
        var gui = Visit();
        var touch = Find<PointAndClickMouse>();
        var gyroscope = Find<PointAndClickGyro>();
        // An alpha of 0 means the control panel's buttons are hidden, as they are in aerial mode.
        Assert.Equal(0, ((Color32) gui.TactileButton.Texture.color).a);
        Press(gui.ImmersiveButton.Texture); // hidden in aerial mode
        Assert.Equal((true, false), (touch.enabled, gyroscope.enabled));

        Press(gui.InterestPointsButton.Texture);
        Engine.Frame();
        // This alpha is the same one that ToolboxTests expects for a GUITexture at opacity 1.
        Assert.Equal(128, ((Color32) Named("GUI Control Mode BG").color).a);
        Press(gui.ImmersiveButton.Texture);
        // The attitude is set after the press, so the following frame's gyroscope Update reads it.
        // The stub's gyroscope gives identity while disabled.
        Input.gyro.attitude = new Quaternion(0.1f, 0.2f, 0.3f, 0.9f);
        Engine.Frame();
        Assert.Equal((false, true), (touch.enabled, gyroscope.enabled));
        // The touch and gyroscope controls share one transform, so the gyroscope's rotation is
        // read through touch.
        Assert.Equal(new Quaternion(0.1f, 0.2f, -0.3f, -0.9f), touch.transform.rotation); // right-handed to Unity's left-handed
        Assert.Same(gui.ImmersiveButton.Active, gui.ImmersiveButton.Texture.texture);

        Press(gui.TactileButton.Texture);
        Assert.Equal((true, false), (touch.enabled, gyroscope.enabled));
        // Once the device reports no gyroscope, one frame is enough for the immersive button to
        // hide.
        SystemInfo.supportsGyroscope = false;
        Engine.Frame();
        Assert.Equal(0, ((Color32) gui.ImmersiveButton.Texture.color).a);
    }

    [Fact]
    public void AGroundPlanePinPressGoesToInterestPointsAtThatPin()
    {
        var gui = Visit();
        var navigation = Find<NavigationManager>();
        var pin = Resources.FindObjectsOfTypeAll<PointAndClickPin>().Single(p => p.name == "Pin 800");
        Press(pin.PinTexture); // not in ground-plane mode: nothing
        Assert.Equal(Aerial, navigation.CurrentNavigationMode);

        Press(gui.GroundPlaneButton.Texture);
        Engine.Frame();
        Press(pin.PinTexture);
        // In ground-plane mode the pin press switches to interest points, turns the ground-plane
        // camera off and moves the navigation to the pin.
        Assert.Equal(PointAndClick, navigation.CurrentNavigationMode);
        Assert.False(gui.GroundPlaneCamera.activeSelf);
        Assert.Equal(new Vector3(800, 0, 600), navigation.transform.position);

        Press(gui.AerialButton.Texture);
        // ForcePointAndClickMode reaches the pin from aerial mode as well, with no press on the
        // pin.
        gui.ForcePointAndClickMode(Resources.FindObjectsOfTypeAll<PointAndClickPin>().Single(p => p.name == "Pin 500"));
        Assert.Equal(PointAndClick, navigation.CurrentNavigationMode);
        Assert.Equal(new Vector3(500, 0, 600), navigation.transform.position);
    }

    [Fact]
    public void IdleInterestPointsTurnAutomaticWhenEnabledAndAPressReturns()
    {
        var gui = Visit();
        var navigation = Find<NavigationManager>();
        Press(gui.InterestPointsButton.Texture);
        // Run(29) is 1450 frames of 0.02 s, so the switch to automatic mode lies between 29 and 31
        // idle seconds.
        Engine.Run(29);
        Assert.Equal(PointAndClick, navigation.CurrentNavigationMode);
        Engine.Run(2);
        Assert.Equal(PointAndClickAuto, navigation.CurrentNavigationMode);
        // A point at the bottom right lies outside the menu and is enough to return to interest
        // points.
        Engine.Press(900, 100);
        Assert.Equal(PointAndClick, navigation.CurrentNavigationMode);

        // Without PointAndClickAuto in the allowed modes, 31 idle seconds no longer switch the
        // mode.
        navigation.NavigationModes = new[] { Aerial, PointAndClick };
        Engine.Run(31);
        Assert.Equal(PointAndClick, navigation.CurrentNavigationMode);
    }

    [Fact]
    public void APressOnTheMenuOrTheShownControlPanelIsOnTheGuiAndNoWishToMove()
    {
        var gui = Visit();
        // At 480 dpi the menu background spans x 40 to 392 and y 1330 to 1880.
        Engine.Press(60, 1860); // the menu's background
        Assert.True(gui.IsMouseOnGUI());
        // The control panel's background spans y 720 to 1270, but the panel is not shown in aerial
        // mode.
        Engine.Press(60, 740); // the control panel, hidden in aerial mode
        Assert.False(gui.IsMouseOnGUI());

        Press(gui.AutomaticButton.Texture);
        Engine.Press(60, 1860);
        // A press on the menu does not leave automatic mode, unlike the press elsewhere in the
        // idle test.
        Assert.Equal(PointAndClickAuto, Find<NavigationManager>().CurrentNavigationMode);
        Press(gui.InterestPointsButton.Texture);
        Engine.Press(60, 740);
        Assert.True(gui.IsMouseOnGUI());
    }
}
