/*
 * Exercises the toolbox on bare objects without a scene. It covers the FPS counter and its
 * singleton rule, the placement and fades of GUITexture and GUIText, the curve, number, hierarchy
 * and matrix helpers, and WaitAndExecute. Timed effects are driven by Engine.Run at 0.02 s per
 * frame, so each duration maps to an exact count of frames.
 */
using System;
using System.Linq;
using Assets.elbeNorToolbox.Plugins.Extensions;
using Assets.elbeNorToolbox.Scripts;
using UnityEngine;
using Xunit;
using static Assets.elbeNorToolbox.Plugins.Extensions.GUITextureExtension;

public class ToolboxTests : EngineTest
{
    [Fact]
    public void TheFpsCounterShowsFpsAndItsAverageOrRemovesItself()
    {
        // With DisableForBuild on by default and outside the editor, the counter is destroyed as
        // it wakes.
        Assert.True(new GameObject("Off").AddComponent<FPSCounter>() == null); // DisableForBuild by default
        Application.isEditor = true;
        Assert.False(new GameObject("In editor").AddComponent<FPSCounter>() == null);
        // Reset removes the editor counter so that the scene's counter is the only one. isEditor
        // stays true.
        Engine.Reset();
        Engine.Scenes["fps"] = () =>
        {
            var counter = new GameObject("FPS").AddComponent<FPSCounter>();
            counter.DisableForBuild = false;
            counter.HistorySize = 5;
        };
        Application.LoadLevelAsync("fps");
        // Run(0.1) gives 5 frames. The rate is 1 / 0.02 = 50 FPS, and the label is drawn at y 1900
        // on the 1920-pixel screen.
        Engine.Run(0.1f);
        Assert.Equal(new Engine.Label("Avg : 0 - 50.0 FPS (0.020s)", 1900, Color.white), Engine.Drawn.Single());
        Engine.Frame();
        // With HistorySize 5 the average still reads 0 after five frames and reads 50 on the
        // sixth.
        Assert.Equal("Avg : 50 - 50.0 FPS (0.020s)", Engine.Drawn.Single().Text);

        Assert.True(new GameObject("Second").AddComponent<FPSCounter>() == null);
        Assert.Contains("[FPSCounter] Trying to duplicate 'singleton'.", Log.ToString());
    }

    [Fact]
    public void AGUITextureFillsTheScreenOrTakesEachAlignmentWithItsMarginAndSize()
    {
        Screen.width = 1000;
        Screen.height = 500;
        var gui = new GameObject("T").AddComponent<GUITexture>();
        var texture = new Texture2D(100, 50);
        gui.PrepareForFullScreen(texture, 10);
        // The margin is taken from each edge: 1000 − 2 × 10 = 980 and 500 − 2 × 10 = 480.
        Assert.Equal(new Rect(10, 10, 980, 480), gui.pixelInset);
        Assert.Same(texture, gui.texture);

        // Center, TopLeft, Top, TopRight, Right, BottomRight, Bottom, BottomLeft, Left
        var xs = new[] { 450, 10, 450, 890, 890, 890, 450, 10, 10 };
        // For the 100 x 50 texture with margin 10: centre x = (1000 − 100) / 2 = 450 and y = (500
        // − 50) / 2 = 225; right x = 1000 − 10 − 100 = 890; top y = 500 − 10 − 50 = 440. The
        // origin is at the bottom left.
        var ys = new[] { 225, 440, 440, 440, 225, 10, 10, 10, 225 };
        foreach (var alignment in Enum.GetValues<EAlignment>())
        {
            gui.PrepareForAlignment(texture, alignment, 10);
            // The (int) cast relies on the enum values following the order listed above.
            Assert.Equal(new Rect(xs[(int) alignment], ys[(int) alignment], 100, 50), gui.pixelInset);
        }
        gui.PrepareForAlignment(texture, EAlignment.TopRight, new Vector2(200, 100));
        // The overload that takes a size applies no margin here: x = 1000 − 200 = 800 and y = 500
        // − 100 = 400.
        Assert.Equal(new Rect(800, 400, 200, 100), gui.pixelInset);
    }

    [Fact]
    public void AGUITextureClonesSetsItsOpacityFadesCrossFadesAndDissolves()
    {
        var gui = new GameObject("T").AddComponent<GUITexture>();
        gui.pixelInset = new Rect(1, 2, 3, 4);
        gui.texture = new Texture2D(1, 1);
        var clone = gui.Clone();
        Assert.Equal(("T Clone", gui.pixelInset, gui.texture, gui.color), (clone.name, clone.pixelInset, clone.texture, clone.color));
        Assert.NotSame(gui.gameObject, clone.gameObject);
        // Removing the clone leaves gui as the only GUITexture, which the Single lookups below
        // depend on.
        UnityEngine.Object.Destroy(clone.gameObject);

        gui.SetOpacity(0.5f);
        // Opacity 0.5 gives an alpha of 64, half of the 128 expected below after SetOpacity(1).
        Assert.Equal(64, ((Color32) gui.color).a);
        gui.FadeIn(1);
        // 1.1 s is 55 frames, which leaves the 1 s fade a margin to finish.
        Engine.Run(1.1f);
        Assert.Equal(ColorVisible, gui.color);
        gui.FadeOut(1);
        Engine.Run(1.1f);
        Assert.Equal(ColorHidden, gui.color);

        gui.SetOpacity(1);
        foreach (var change in new Action<Texture2D>[] { t => gui.CrossFade(t, 1), t => gui.Dissolve(t, 1) })
        {
            var old = gui.texture;
            var next = new Texture2D(1, 1);
            change(next);
            Assert.Same(next, gui.texture);
            Engine.Run(1);
            // After 50 frames a second GUITexture still shows the old texture over gui.
            Assert.Same(old, Resources.FindObjectsOfTypeAll<GUITexture>().Single(t => t != gui).texture);
            Engine.Run(0.2f);
            // By 1.2 s the temporary texture is gone and gui is back at opacity 1.
            Assert.Same(gui, Find<GUITexture>());
            Assert.Equal(128, ((Color32) gui.color).a);
        }
    }

    [Fact]
    public void AGUITextSetsItsOpacityAndColourAndFades()
    {
        var text = new GameObject("Text").AddComponent<GUIText>();
        text.SetColorWithOpacity(new Color(1, 0, 0, 1), 0.4f);
        // The given alpha is replaced by the opacity, and the red channel is kept.
        Assert.Equal(new Color(1, 0, 0, 0.4f), text.color);
        text.SetOpacity(0.3f);
        Assert.Equal(new Color(1, 0, 0, 0.3f), text.color);
        text.FadeOut(1);
        Engine.Run(1.1f);
        Assert.Equal(new Color(1, 0, 0, 0), text.color);
        text.FadeIn(1);
        Engine.Run(1.1f);
        // A GUIText at full opacity has alpha 1, unlike a GUITexture, which the test above expects
        // at 128.
        Assert.Equal(new Color(1, 0, 0, 1), text.color);
    }

    [Fact]
    public void CurvesNumbersHierarchyListingsMatricesAndTransforms()
    {
        var curve = new AnimationCurve { keys = new[] { new Keyframe(0, 1), new Keyframe(1, 2) }, preWrapMode = WrapMode.Loop, postWrapMode = WrapMode.PingPong };
        var copy = curve.Clone();
        Assert.NotSame(curve, copy);
        Assert.Equal(curve.keys, copy.keys);
        Assert.Equal((WrapMode.Loop, WrapMode.PingPong), (copy.preWrapMode, copy.postWrapMode));

        Assert.Equal(new[] { 0.0, 2, 3 }, new[] { -1.0, 2, 5 }.Select(v => v.Clamp(0, 3)));

        var root = new GameObject("Root");
        var child = new GameObject("Child");
        var leaf = new GameObject("Leaf");
        child.transform.parent = root.transform;
        leaf.transform.parent = child.transform;
        // The depth counts ancestors: the root has none and the leaf has two.
        Assert.Equal((0, 2), (root.GetDepth(), leaf.GetDepth()));
        root.hideFlags = HideFlags.NotEditable;
        child.hideFlags = HideFlags.HideAndDontSave;
        // No scene is loaded, so only these three objects exist. The flagged root and child are
        // left out while their unflagged child stays, and no component is listed with it.
        Assert.Equal(new[] { leaf }, GameObjectExtension.FindAllGameObjectsInScene());
        Assert.Equal(new UnityEngine.Object[] { leaf }, GameObjectExtension.FindAllObjectsInScene());

        Matrix4x4 from = new Matrix4x4(), to = new Matrix4x4();
        for (int i = 0; i < 16; i++)
        {
            from[i] = i;
            to[i] = 3 * i;
        }
        var between = Matrix4x4Extension.Lerp(from, to, 0.5f);
        // Each element is interpolated on its own: halfway between i and 3i is 2i.
        Assert.Equal(Enumerable.Range(0, 16).Select(i => 2f * i), Enumerable.Range(0, 16).Select(i => between[i]));

        leaf.transform.PrepareForGUI(5);
        // PrepareForGUI puts the transform at local depth 5 with no rotation and a scale of zero.
        Assert.Equal((new Vector3(0, 0, 5), Quaternion.identity, Vector3.zero), (leaf.transform.localPosition, leaf.transform.rotation, leaf.transform.localScale));
    }

    [Fact]
    public void WaitAndExecuteRunsTheActionAfterTheDelayAndRefusesNone()
    {
        var behaviour = new GameObject("Host").AddComponent<CoroutineHost>();
        var done = false;
        behaviour.WaitAndExecute(1, () => done = true);
        // 0.9 s is 45 frames, before the 1 s delay has passed, and the 0.2 s that follow pass it.
        Engine.Run(0.9f);
        Assert.False(done);
        Engine.Run(0.2f);
        Assert.True(done);
        Assert.Throws<ArgumentNullException>(() => behaviour.WaitAndExecute(1, null));
    }
}
