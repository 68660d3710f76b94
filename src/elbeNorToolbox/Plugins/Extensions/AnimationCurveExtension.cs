using UnityEngine;

namespace Assets.elbeNorToolbox.Plugins.Extensions
{
    public static class AnimationCurveExtension
    {

        /// <summary>
        /// Copies src on dst.
        /// </summary>
        /// <param name="src">The source.</param>
        /// <param name="dst">The dest.</param>
        public static void CopyTo(this AnimationCurve src, AnimationCurve dst)
        {
            // Copies the keys and both wrap modes. Nothing else on the curve is transferred.
            dst.keys = src.keys;
            dst.preWrapMode = src.preWrapMode;
            dst.postWrapMode = src.postWrapMode;
        }

        /// <summary>
        /// Clones the specified one.
        /// </summary>
        /// <param name="src">The source.</param>
        /// <returns>A copy of src</returns>
        public static AnimationCurve Clone(this AnimationCurve src)
        {
            // The result is a separate curve object, so later edits to it leave src as it is.
            var dst = new AnimationCurve();
            src.CopyTo(dst);
            return dst;
        }
    }
}
