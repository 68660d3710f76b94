/*
 * Resets a Transform's position, rotation or scale in world or local space, and sets one up for
 * use by a GUI element. Each method overwrites only the values it names.
 */
using UnityEngine;

namespace Assets.elbeNorToolbox.Plugins.Extensions
{
    public static class TransformExtension
    {
        #region Reset position and rotation
        public static void ResetGlobalPosition(this Transform t)
        {
            t.position = Vector3.zero;
        }

       public static void ResetGlobalRotation(this Transform t)
        {
            t.rotation = Quaternion.identity;
        }
        
        public static void ResetGlobal(this Transform t)
        {
            t.position = Vector3.zero;
            t.rotation = Quaternion.identity;
            // Scale is set locally even in the global reset, so under a scaled parent the world
            // scale need not become one.
            t.localScale = Vector3.one;
        }

        public static void ResetLocalPosition(this Transform t)
        {
            t.localPosition = Vector3.zero;
        }

        public static void ResetLocalRotation(this Transform t)
        {
            t.localRotation = Quaternion.identity;
        }

        public static void ResetLocalScale(this Transform t)
        {
            t.localScale = Vector3.one;
        }

        public static void ResetLocal(this Transform t)
        {
            t.localPosition = Vector3.zero;
            t.localRotation = Quaternion.identity;
            t.localScale = Vector3.one;
        }
        #endregion

        public static void PrepareForGUI(this Transform t, float depth = 0)
        {
            // The depth goes into local z, rotation is cleared in world space, and scale is set to
            // zero. A GUITexture on a zero-scaled transform is then sized by its pixelInset alone.
            t.localPosition = Vector3.forward*depth;
            t.rotation = Quaternion.identity;
            t.localScale = Vector3.zero;
        }
    }
}
