/*
 * Returns a texture's width and height as a Vector2; 256×128 gives (256, 128).
 */
using UnityEngine;

namespace Assets.elbeNorToolbox.Plugins.Extensions
{
    public static class Texture2DExtension
    {
        public static Vector2 GetSize(this Texture2D tex)
        {
            return new Vector2(tex.width, tex.height);
        }
    }
}
