namespace Renmevik.Math
{
    /// <summary>
    /// The smaller or larger of a value and another, written as a call on the first.
    /// </summary>
    public static class NumericExtensions
    {
        public static double Minimum(this double value, double other)
        {
            return System.Math.Min(value, other);
        }
        public static int Minimum(this int value, int other)
        {
            return System.Math.Min(value, other);
        }
        public static int Maximum(this int value, int other)
        {
            return System.Math.Max(value, other);
        }
    }
}
