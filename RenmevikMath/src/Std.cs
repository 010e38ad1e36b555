namespace Renmevik.Math
{
    /// <summary>
    /// The standard functions by the names the drawing code calls them.
    /// </summary>
    public static class Std
    {
        public static double Atan2(double y, double x)
        {
            return System.Math.Atan2(y, x);
        }
        public static double Abs(double value)
        {
            return System.Math.Abs(value);
        }
        public static double Cos(double angle)
        {
            return System.Math.Cos(angle);
        }
    }
}
