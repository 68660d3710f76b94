/*
 * Clamps a double into [min, max]; 5 with range 0..3 gives 3.
 */
namespace Assets.elbeNorToolbox.Plugins.Extensions
{
    public static class DoubleExtension
    {
        public static double Clamp(this double val, double min, double max)
        {
            return val < min ? min : val > max ? max : val;
        }
    }
}
