/*
 * Interpolates two 4×4 matrices element by element; t = 0.5 averages each of the sixteen pairs.
 */
using UnityEngine;

namespace Assets.elbeNorToolbox.Plugins.Extensions
{
    public static class Matrix4x4Extension
    {
        public static Matrix4x4 Lerp(Matrix4x4 from, Matrix4x4 to, float t)
        {
            var matrix4X4 = new Matrix4x4();
            for (int i = 0; i < 16; i++)
            {
                matrix4X4[i] = Mathf.Lerp(from[i], to[i], t);
            }
            return matrix4X4;
        }
    }
}
