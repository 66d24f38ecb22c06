namespace BelleRex.Geometry.Math
{
    public static class Util
    {
        public static void Swap<T>(ref T a, ref T b)
        {
            T tmp = a;
            a = b;
            b = tmp;
        }

        /// <summary>
        /// Linear interpolation between a (t = 0) and b (t = 1).
        /// </summary>
        public static double Interpolate(double a, double b, double t)
        {
            return a + (b - a) * t;
        }
    }
}
