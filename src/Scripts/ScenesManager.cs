/*
 * Keeps one scene manager alive across scene loads and moves between scenes behind a
 * loading-screen texture. Awake enforces a single instance through a static field. Start builds
 * the loading screen on the manager's own GameObject. It then loads FirstSceneName, either at once
 * or after an OBB downloader on the same object reports it can launch. Any later load goes through
 * the static LoadScene, which routes through that same instance. Each load fades the screen in,
 * passes through BlankSceneName, frees unused assets, loads the target and fades back out.
 */
using System.Collections;
using Assets.AndroidOBBDownloader;
using Assets.elbeNorToolbox.Plugins.Extensions;
using UnityEngine;

namespace Assets.Scripts
{
    public class ScenesManager : MonoBehaviour
    {
        #region Inspector

        [JetBrains.Annotations.UsedImplicitly]
        public string BlankSceneName = "transition";

        [JetBrains.Annotations.UsedImplicitly]
        public string FirstSceneName = "T2";

        [Range(0.1f, 3.0f)]
        [JetBrains.Annotations.UsedImplicitly]
        public float FadeDuration = 0.8f;

        [JetBrains.Annotations.UsedImplicitly]
        public Texture2D LoadingScreenTexture;
        #endregion

        private GUITexture _loadingScreen;
        private OBBDownloader _obbDownloader;

        // Use this for initialization
        [JetBrains.Annotations.UsedImplicitly]
        private void Awake()
        {
            // Singleton
            if (null == _instance)
            {
                _instance = this;
                Initialize();
            }
            else
            {
                Debug.LogWarning("[ScenesManager] Trying to duplicate 'singleton'.");
                // Only this component is destroyed; the duplicate's GameObject and its other
                // components stay.
                Destroy(this);
            }
        }

        private void Initialize()
        {
            // Keeping the object across loads also keeps the fade coroutines it hosts running
            // through the scene changes below.
            DontDestroyOnLoad(gameObject);

            _obbDownloader = GetComponent<OBBDownloader>();
        }

        [JetBrains.Annotations.UsedImplicitly]
        private void Start()
        {
            CreateLoadingScreen();

            // synchronization point - we wait for OBB download to finish
            if (null != _obbDownloader)
            {
                StartCoroutine(CheckOBBAndLaunch());
            }
            else
            {
                LoadSceneWithLoadingScreen(FirstSceneName);
            }
        }

        private void CreateLoadingScreen()
        {
            // Reuses an existing GUITexture on the object or adds one. The scale factor makes the
            // texture span the screen width and keeps its proportions; a 1280-wide screen and
            // 640×360 texture give factor 2 and a 1280×720 rect.
            _loadingScreen = null != guiTexture ? guiTexture : gameObject.AddComponent<GUITexture>();
            var aspectRatio = (float) Screen.width/LoadingScreenTexture.width;
            transform.PrepareForGUI(72f);

            // The screen starts visible, so the first FadeIn keeps it shown and the first scene
            // appears through the closing FadeOut.
            _loadingScreen.color = GUITextureExtension.ColorVisible;
            _loadingScreen.PrepareForAlignment(LoadingScreenTexture, GUITextureExtension.EAlignment.Center, new Vector2(LoadingScreenTexture.width*aspectRatio, LoadingScreenTexture.height*aspectRatio));
        }

        private IEnumerator CheckOBBAndLaunch()
        {
            // Polls every 0.1 s; if CanLaunch never becomes true, the first scene is never loaded.
            while (false == _obbDownloader.CanLaunch)
            {
                yield return new WaitForSeconds(0.1f);
            }
            LoadSceneWithLoadingScreen(FirstSceneName);
        }

        private void LoadSceneWithLoadingScreen(string sceneName)
        {
            StartCoroutine(LoadSceneWithLoadingScreenAsync(sceneName));
        }

        private IEnumerator LoadSceneWithLoadingScreenAsync(string sceneName)
        {
            _loadingScreen.FadeIn(FadeDuration);

            // With FadeDuration 0.8 this waits 0.9 s, letting the fade finish before the blank
            // scene replaces the current one.
            yield return new WaitForSeconds(FadeDuration + 0.1f);

            yield return Application.LoadLevelAsync(BlankSceneName);

            yield return new WaitForSeconds(0.2f);

            // The blank scene is loaded first, so assets from the old scene are no longer
            // referenced when they are unloaded here, before the target loads.
            Resources.UnloadUnusedAssets();

            yield return Application.LoadLevelAsync(sceneName);

            _loadingScreen.FadeOut(FadeDuration);

            yield return new WaitForSeconds(FadeDuration + 0.1f);
        }

        #region Interface

        /// <summary>
        /// Requires a ScenesManager to have run Awake; before that _instance is null.
        /// </summary>
        public static void LoadScene(string sceneName)
        {
            _instance.LoadSceneWithLoadingScreen(sceneName);
        }

        #endregion
        #region Variables

        private static ScenesManager _instance;

        #endregion
    }
}
