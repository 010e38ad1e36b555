/*
 * A brush has only one operation: Clone, which returns another IBrush.
 */
namespace Renmevik.Model.Drawing
{
    public interface IBrush
    {
        IBrush Clone();
    }
}
