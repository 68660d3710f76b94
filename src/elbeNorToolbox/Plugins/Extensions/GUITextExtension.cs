/*
 * Adds opacity helpers and timed fades to GUIText. Fades run as coroutines hosted on a
 * MonoBehaviour of the text's GameObject; a CoroutineHost is added when it has none. Each step
 * interpolates the color and waits for the end of the frame.
 */
using System.Collections;
using Assets.elbeNorToolbox.Scripts;
using UnityEngine;

namespace Assets.elbeNorToolbox.Plugins.Extensions
{
    public static class GUITextExtension
    {
        public static void SetOpacity(this GUIText guiText, float opacity)
        {
            // Only alpha changes; the text's current RGB is kept.
            guiText.color = new Color(guiText.color.r, guiText.color.g, guiText.color.b, opacity);
        }

        public static void SetColorWithOpacity(this GUIText guiText, Color color, float opacity)
        {
            guiText.color = new Color(color.r, color.g, color.b, opacity);
        }

        public static void FadeIn(this GUIText guiText, float fadeDuration, bool forceStartOpacity = false,
            float toOpacity = 1)
        {
            // The coroutine runs on the first MonoBehaviour found on the object, so it stops if
            // that component's object is destroyed or deactivated.
            MonoBehaviour mb = guiText.gameObject.GetComponent<MonoBehaviour>() ?? guiText.gameObject.AddComponent<CoroutineHost>();
            mb.StartCoroutine(FadeInAsync(guiText, fadeDuration, forceStartOpacity, toOpacity));
        }

        private static IEnumerator FadeInAsync(GUIText guiText, float fadeDuration, bool forceStartOpacity,
            float toOpacity)
        {
            float t = 0;

            // With forceStartOpacity the fade starts from alpha 0 in the current RGB. Otherwise it
            // starts from the current color. RGB is never changed, only alpha moves toward
            // toOpacity.
            Color startColor = forceStartOpacity
                ? new Color(guiText.color.r, guiText.color.g, guiText.color.b, 0)
                : guiText.color;
            Color destColor = new Color(guiText.color.r, guiText.color.g, guiText.color.b, toOpacity);
            
            // The factor t/fadeDuration grows by each frame's deltaTime; a 1 s fade at 60 FPS
            // takes about 60 steps.
            while (t <= fadeDuration)
            {
                guiText.color = Color.Lerp(startColor, destColor, t / fadeDuration);
               
                t += Time.deltaTime;
                yield return new WaitForEndOfFrame();
            }
            
            // The last loop step usually stops short of 1, so the exact target color is set here.
            guiText.color = destColor;
        }

        public static void FadeOut(this GUIText guiText, float fadeDuration, bool forceStartOpacity = false,
            float toOpacity = 0)
        {
            MonoBehaviour mb = guiText.gameObject.GetComponent<MonoBehaviour>() ??
                               guiText.gameObject.AddComponent<CoroutineHost>();
            mb.StartCoroutine(FadeOutAsync(guiText, fadeDuration, forceStartOpacity, toOpacity));
        }

        private static IEnumerator FadeOutAsync(GUIText guiText, float fadeDuration, bool forceStartOpacity,
            float toOpacity)
        {
            float t = 0;

            // The mirror of FadeIn: forcing starts from alpha 1, and the default target is alpha
            // 0.
            Color startColor = forceStartOpacity
                ? new Color(guiText.color.r, guiText.color.g, guiText.color.b, 1)
                : guiText.color;
            Color destColor = new Color(guiText.color.r, guiText.color.g, guiText.color.b, toOpacity);

            while (t <= fadeDuration)
            {
                guiText.color = Color.Lerp(startColor, destColor, t / fadeDuration);

                t += Time.deltaTime;
                yield return new WaitForEndOfFrame();
            }

            guiText.color = destColor;
        }
    }
}
