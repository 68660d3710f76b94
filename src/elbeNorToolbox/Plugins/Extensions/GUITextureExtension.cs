/*
 * Positions, clones, fades and swaps textures on GUITexture elements. All fades interpolate toward
 * two shared grey colors, ColorVisible and ColorHidden. Each runs as a coroutine on a
 * MonoBehaviour of the element's GameObject, adding a CoroutineHost when there is none. The
 * PrepareForAlignment overloads all funnel into one version that sets pixelInset from the screen
 * size. CrossFade and Dissolve clone the element and fade the copy out over the original. The copy
 * is destroyed slightly after the fade ends. Opacity values map onto a 0–128 alpha byte, so
 * opacity 1 matches ColorVisible's half alpha.
 */
using System;
using System.Collections;
using Assets.elbeNorToolbox.Scripts;
using JetBrains.Annotations;
using UnityEngine;

namespace Assets.elbeNorToolbox.Plugins.Extensions
{
    public static class GUITextureExtension
    {
        #region Nested type: EAlignment

        public enum EAlignment
        {
            Center,
            TopLeft,
            Top,
            TopRight,
            Right,
            BottomRight,
            Bottom,
            BottomLeft,
            Left
        }

        #endregion Nested type: EAlignment

        /// <summary>
        /// Both share grey RGB and differ only in alpha, so any texture faded here ends with these
        /// RGB values, whatever tint it had before.
        /// </summary>
        public static readonly Color ColorVisible = new Color(0.5f, 0.5f, 0.5f, 0.5f);
        public static readonly Color ColorHidden = new Color(0.5f, 0.5f, 0.5f, 0f);

        /// <summary>
        /// Makes the texture fill the entire screen.
        /// </summary>
        /// <param name="guiTexture">The gui texture.</param>
        /// <param name="texture">The texture.</param>
        /// <param name="margin">The margin.</param>
        public static void PrepareForFullScreen(this GUITexture guiTexture, Texture texture = null, float margin = 0)
        {
            // The margin is removed from all four sides; on 800×600 a margin of 10 gives the rect
            // (10, 10, 780, 580). A null texture keeps the current one.
            guiTexture.pixelInset = new Rect(margin, margin, Screen.width - 2*margin, Screen.height - 2*margin);

            if (null != texture)
            {
                guiTexture.texture = texture;
            }
        }

        /// <summary>
        /// Makes the texture appear at the specified location in an area matching its dimensions.
        /// </summary>
        /// <param name="guiTexture">The gui texture.</param>
        /// <param name="texture">The texture.</param>
        /// <param name="alignment">The alignment.</param>
        public static void PrepareForAlignment(this GUITexture guiTexture, Texture texture,
            EAlignment alignment)
        {
            // Size defaults to the texture's own pixel size and margin to 0.
            guiTexture.PrepareForAlignment(texture, alignment, 0, new Vector2(texture.width, texture.height));
        }

        /// <summary>
        /// Makes the texture appear at the specified location in an area matching its dimensions.
        /// </summary>
        /// <param name="guiTexture">The gui texture.</param>
        /// <param name="texture">The texture.</param>
        /// <param name="alignment">The alignment.</param>
        /// <param name="margin">The margin.</param>
        public static void PrepareForAlignment(this GUITexture guiTexture, Texture texture,
            EAlignment alignment, float margin)
        {
            guiTexture.PrepareForAlignment(texture, alignment, margin, new Vector2(texture.width, texture.height));
        }

        /// <summary>
        /// Makes the texture appear at the specified location in an area of the given dimensions.
        /// </summary>
        /// <param name="guiTexture">The gui texture.</param>
        /// <param name="texture">The texture.</param>
        /// <param name="alignment">The alignment.</param>
        /// <param name="size">The size.</param>
        public static void PrepareForAlignment(this GUITexture guiTexture, Texture texture,
            EAlignment alignment, Vector2 size)
        {
            guiTexture.PrepareForAlignment(texture, alignment, 0, size);
        }

        /// <summary>
        /// Makes the texture appear at the specified location in an area of the given dimensions.
        /// </summary>
        /// <param name="guiTexture">The gui texture.</param>
        /// <param name="texture">The texture.</param>
        /// <param name="alignment">The alignment.</param>
        /// <param name="margin">The margin.</param>
        /// <param name="size">The size.</param>
        public static void PrepareForAlignment(this GUITexture guiTexture, Texture texture,
            EAlignment alignment, float margin, Vector2 size)
        {
            guiTexture.PrepareForAlignment(texture, alignment, new Vector2(margin, margin), size);
        }

        /// <summary>
        /// Makes the texture appear at the specified location in an area of the given dimensions.
        /// </summary>
        /// <param name="guiTexture">The gui texture.</param>
        /// <param name="texture">The texture.</param>
        /// <param name="alignment">The alignment.</param>
        /// <param name="margin">The margin.</param>
        /// <param name="size">The size.</param>
        public static void PrepareForAlignment(this GUITexture guiTexture, Texture texture,
            EAlignment alignment, Vector2 margin, Vector2 size)
        {
            // pixelInset has its origin bottom-left with y growing up, so top alignments subtract
            // size and margin from the screen height. On 800×600 a 200×100 size with margin 10
            // gives (590, 490) for TopRight and (300, 250) for Center. Center ignores the margin,
            // Top and Bottom use only margin.y, and Left and Right use only margin.x. A value
            // outside the enum assigns the texture but leaves pixelInset unchanged.
            guiTexture.texture = texture;
            switch (alignment)
            {
                case EAlignment.Center:
                    guiTexture.pixelInset =
                        new Rect((Screen.width - size.x) / 2, (Screen.height - size.y) / 2, size.x, size.y);
                    break;
                case EAlignment.TopLeft:
                    guiTexture.pixelInset = new Rect(margin.x, Screen.height - size.y - margin.y, size.x, size.y);
                    break;
                case EAlignment.Top:
                    guiTexture.pixelInset = new Rect((Screen.width - size.x) / 2,
                        Screen.height - size.y - margin.y, size.x, size.y);
                    break;
                case EAlignment.TopRight:
                    guiTexture.pixelInset = new Rect(Screen.width - size.x - margin.x,
                        Screen.height - size.y - margin.y, size.x, size.y);
                    break;
                case EAlignment.Right:
                    guiTexture.pixelInset = new Rect(Screen.width - size.x - margin.x,
                        (Screen.height - size.y) / 2, size.x, size.y);
                    break;
                case EAlignment.BottomRight:
                    guiTexture.pixelInset = new Rect(Screen.width - size.x - margin.x, margin.y, size.x, size.y);
                    break;
                case EAlignment.Bottom:
                    guiTexture.pixelInset = new Rect((Screen.width - size.x) / 2, margin.y, size.x, size.y);
                    break;
                case EAlignment.BottomLeft:
                    guiTexture.pixelInset = new Rect(margin.x, margin.y, size.x, size.y);
                    break;
                case EAlignment.Left:
                    guiTexture.pixelInset = new Rect(margin.x, (Screen.height - size.y) / 2, size.x, size.y);
                    break;
            }
        }

        /// <summary>
        /// Clones the specified GUITexture.
        /// </summary>
        /// <param name="guiTexture">The gui texture.</param>
        /// <param name="onTargetObject">The on target object to add or null to create a new GameObject to hold the copy.</param>
        /// <returns></returns>
        [UsedImplicitly]
        public static GUITexture Clone(this GUITexture guiTexture, GameObject onTargetObject = null)
        {
            // With a target object the component is added there, and that object's transform is
            // overwritten below. Otherwise a new object named after the source is created.
            GUITexture dst = (onTargetObject ?? new GameObject(String.Format("{0} Clone", guiTexture.name)))
                .AddComponent<GUITexture>();

            // transform
            dst.transform.parent = guiTexture.transform.parent;
            dst.transform.localPosition = guiTexture.transform.localPosition;
            dst.transform.localScale = guiTexture.transform.localScale;
            // Position and scale are copied as local values, but rotation is copied as the world
            // rotation.
            dst.transform.rotation = guiTexture.transform.rotation;

            // geometry/texture
            dst.pixelInset = guiTexture.pixelInset;
            dst.texture = guiTexture.texture;
            dst.color = guiTexture.color;
            dst.border = guiTexture.border;

            return dst;
        }

        public static void FadeIn(this GUITexture guiTexture, float fadeDuration, bool forceStartColor = false,
            float toOpacity = 1)
        {
            // The fade stops if the hosting component's object is destroyed or deactivated.
            MonoBehaviour mb = guiTexture.gameObject.GetComponent<MonoBehaviour>() ??
                               guiTexture.gameObject.AddComponent<CoroutineHost>();
            mb.StartCoroutine(FadeInAsync(guiTexture, fadeDuration, forceStartColor, toOpacity));
        }

        private static IEnumerator FadeInAsync(GUITexture guiTexture, float fadeDuration, bool forceStartColor,
            float toOpacity)
        {
            float t = 0;

            Color startColor = forceStartColor ? ColorHidden : guiTexture.color;
            // Every fade target uses ColorVisible's RGB, and toOpacity scales its 0.5 alpha: 1
            // gives ColorVisible, and 0.5 gives alpha 0.25.
            Color destColor = Math.Abs(toOpacity - 1) < Single.Epsilon
                ? ColorVisible
                : new Color(ColorVisible.r, ColorVisible.g, ColorVisible.b, ColorVisible.a*toOpacity);

            // The factor t/fadeDuration rises by deltaTime each frame; a 1.2 s fade at 60 FPS
            // takes about 72 steps.
            while (t <= fadeDuration)
            {
                guiTexture.color = Color.Lerp(startColor, destColor, t/fadeDuration);

                t += Time.deltaTime;
                yield return new WaitForEndOfFrame();
            }

            // The loop usually exits short of factor 1, so the exact target is set at the end.
            guiTexture.color = destColor;
        }

        public static void FadeOut(this GUITexture guiTexture, float fadeDuration, bool forceStartColor = false,
            float toOpacity = 0)
        {
            MonoBehaviour mb = guiTexture.gameObject.GetComponent<MonoBehaviour>() ??
                               guiTexture.gameObject.AddComponent<CoroutineHost>();
            mb.StartCoroutine(FadeOutAsync(guiTexture, fadeDuration, forceStartColor, toOpacity));
        }

        private static IEnumerator FadeOutAsync(GUITexture guiTexture, float fadeDuration, bool forceStartColor,
            float toOpacity)
        {
            float t = 0;

            Color startColor = forceStartColor ? ColorVisible : guiTexture.color;
            // An opacity of 0 targets ColorHidden; other values scale ColorVisible's alpha, so 0.5
            // ends at alpha 0.25.
            Color destColor = Math.Abs(toOpacity) < Single.Epsilon
                ? ColorHidden
                : new Color(ColorVisible.r, ColorVisible.g, ColorVisible.b, ColorVisible.a*toOpacity);

            while (t <= fadeDuration)
            {
                guiTexture.color = Color.Lerp(startColor, destColor, t/fadeDuration);
                
                t += Time.deltaTime;
                yield return new WaitForEndOfFrame();
            }
            
            guiTexture.color = destColor;
        }

        public static void CrossFade(this GUITexture guiTexture, Texture2D newTexture, float fadeDuration,
            float toOpacity = -1)
        {
            // A negative toOpacity means keep the current opacity, read back as alpha byte / 128
            // on SetOpacity's scale: byte 128 gives 1, and byte 64 gives 0.5.
            float opacity = toOpacity >= 0 ? toOpacity : ((Color32) guiTexture.color).a/128f;
            GUITexture clone = guiTexture.Clone();
            // The copy still shows the old texture and is moved one unit along z, so it sits at a
            // different GUI depth than the original.
            clone.transform.localPosition += Vector3.forward;
            guiTexture.color = ColorHidden;
            guiTexture.texture = newTexture;

            // FadeOut must run first: the clone's new GameObject has no MonoBehaviour until
            // FadeOut adds a CoroutineHost, which GetComponent below then finds to host the
            // delayed destroy.
            clone.FadeOut(fadeDuration);
            guiTexture.FadeIn(fadeDuration, toOpacity: opacity);
            // Destroys the copy at 1.1× the fade time, so a 0.8 s fade removes it at 0.88 s, after
            // its fade has ended.
            clone.gameObject.GetComponent<MonoBehaviour>().WaitAndExecute(fadeDuration*1.1f,
                () => UnityEngine.Object.Destroy(clone.gameObject));
        }

        public static void Dissolve(this GUITexture guiTexture, Texture2D newTexture, float fadeDuration,
            float toOpacity = -1)
        {
            // Unlike CrossFade, the original shows the new texture at full target opacity at once,
            // and only the copy fades out.
            float opacity = toOpacity >= 0 ? toOpacity : ((Color32) guiTexture.color).a/128f;
            GUITexture clone = guiTexture.Clone();
            clone.transform.localPosition += Vector3.forward;

            guiTexture.texture = newTexture;
            guiTexture.SetOpacity(opacity);
            clone.FadeOut(fadeDuration);
            clone.gameObject.GetComponent<MonoBehaviour>().WaitAndExecute(fadeDuration*1.1f,
                () => UnityEngine.Object.Destroy(clone.gameObject));
        }

        public static void SetOpacity(this GUITexture guiTexture, float opacity)
        {
            Color32 c = guiTexture.color;
            // Scales by 128, not 255, so opacity 1 gives byte 128, close to ColorVisible's 0.5
            // alpha, and 0.5 gives 64.
            c.a = (byte) (128f*opacity);
            guiTexture.color = c;
        }
    }
}
