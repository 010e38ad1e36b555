/*
 * A plain pair of int bounds, Min and Max, as public mutable fields.
 */
namespace Renmevik.Component.MonoDroidMedia
{
    public struct Range
    {
        public int Min;
        public int Max;
    }
}
