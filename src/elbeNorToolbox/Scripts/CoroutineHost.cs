using UnityEngine;

namespace Assets.elbeNorToolbox.Scripts
{
    /// <summary>
    /// Runs the extensions' coroutines on an object that has no script of its own.
    /// </summary>
    public class CoroutineHost : MonoBehaviour
    {
    }
}
