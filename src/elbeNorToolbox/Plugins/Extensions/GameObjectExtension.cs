using System.Linq;
using UnityEngine;

namespace Assets.elbeNorToolbox.Plugins.Extensions
{
    public static class GameObjectExtension
    {
        /// <summary>
        /// Gets the depth of given GameObject.
        /// </summary>
        /// <param name="go">The go.</param>
        /// <returns>
        /// An int containing the depth of that object. Parentless object ar at depth 0.
        /// </returns>
        public static int GetDepth(this GameObject go)
        {
            int i = 0;
            // Counts ancestors, so a direct child of a root object gives 1.
            for (Transform p = go.transform; null != p.parent; p = p.parent)
            {
                i++;
            }
            return i;
        }

        public static GameObject[] FindAllGameObjectsInScene()
        {
            // FindObjectsOfTypeAll also returns assets and hidden objects. These filters drop only
            // objects whose flags equal exactly NotEditable or HideAndDontSave. Other flag
            // combinations pass.
            return Resources.FindObjectsOfTypeAll(typeof(GameObject))
                .Where(o => o.hideFlags != HideFlags.NotEditable)
                .Where(o => o.hideFlags != HideFlags.HideAndDontSave)
                .Select(o => (GameObject)o).ToArray();
        }

        /// <summary>
        /// Same query as FindAllGameObjectsInScene, returned as Object without the GameObject cast.
        /// </summary>
        public static Object[] FindAllObjectsInScene()
        {
            return Resources.FindObjectsOfTypeAll(typeof(GameObject))
                .Where(o => o.hideFlags != HideFlags.NotEditable)
                .Where(o => o.hideFlags != HideFlags.HideAndDontSave)
                .ToArray();
        }
    }
}
