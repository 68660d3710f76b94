/*
 * Sets up a clicked pin that switches to another scene. Start checks the inspector fields and only
 * logs problems, then hooks Switch to the PointAndClickPin click event and gives the pin a fresh
 * copy of PinPrefab. Each click builds a new SceneLoader, which gets the target scene, loading
 * texture and fade time.
 */
using UnityEngine;

[RequireComponent(typeof (PointAndClickPin))]
public class SceneSwitcherPin : MonoBehaviour
{
    public string TargetSceneName;

    public Texture2D LoadingScreen;

    public GUITexture PinPrefab;

    public float FadeDuration = 1.2f;

    // Use this for initialization
    private void Start()
    {
        // These checks only log errors and do not return, so Start still subscribes the handler
        // and creates the pin even when a check fails.
        if (string.IsNullOrEmpty(TargetSceneName))
        {
            Debug.LogError("[SceneSwitcherPin] No target scene defined.");
        }

        if (TargetSceneName == Application.loadedLevelName)
        {
            Debug.LogError("[SceneSwitcherPin] Target scene is current scene.");
        }

        if (null == LoadingScreen)
        {
            Debug.LogError("[SceneSwitcherPin] No loading screen texture defined.");
        }

        PointAndClickPin pin = GetComponent<PointAndClickPin>();

        // The handler is attached only here, so clicks raised before Start runs do not trigger a
        // switch.
        pin.EventClicked += Switch;

        // instantiate pin
        pin.PinTexture = (GUITexture) Instantiate(PinPrefab, Vector3.zero, Quaternion.identity);
    }

    public void Switch()
    {
        GameObject loader = new GameObject("Loading Screen"); // monobehaviours cannot use coroutines resulting in strange behaviours
        // Each call makes a separate loader object, and Switch keeps no reference to it.
        SceneLoader sceneLoader = loader.AddComponent<SceneLoader>();

        sceneLoader.LoadScene(TargetSceneName, LoadingScreen, FadeDuration);
    }
}
