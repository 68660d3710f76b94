/*
 * Loads a scene behind a full-screen loading texture. The object fades the texture in, loads the
 * scene asynchronously, fades out and destroys itself. LoadScene is the entry point, and the
 * coroutine owns the GUITexture it adds.
 */
using System.Collections;
using Assets.elbeNorToolbox.Plugins.Extensions;
using UnityEngine;

public class SceneLoader : MonoBehaviour
{
    public void LoadScene(string sceneName, Texture2D loadingScreen, float fadeDuration)
    {
        // Without this, the object and its coroutine would be destroyed with the old scene partway
        // through the load.
        DontDestroyOnLoad(gameObject);

        StartCoroutine(LoadSceneAsync(sceneName, loadingScreen, fadeDuration));
    }

    private IEnumerator LoadSceneAsync(string sceneName, Texture2D loadingScreen, float fadeDuration)
    {
        GUITexture screen = gameObject.AddComponent<GUITexture>();
        transform.PrepareForGUI(72f);
        screen.color = GUITextureExtension.ColorHidden;
        screen.PrepareForFullScreen(loadingScreen);
        screen.FadeIn(fadeDuration);

        // Waits slightly longer than the fade: a fade of 1 second gives a wait of 1.1 seconds.
        yield return new WaitForSeconds(fadeDuration + 0.1f);

        yield return Application.LoadLevelAsync(sceneName);

        screen.FadeOut(fadeDuration);

        yield return new WaitForSeconds(fadeDuration + 0.1f);

        Destroy(gameObject);
    }
}
