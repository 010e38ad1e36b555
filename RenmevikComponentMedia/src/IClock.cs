
namespace Renmevik.Component.Media
{
    /// <summary>
    /// A time source, in reference time units.
    /// </summary>
    public interface IClock
    {
        long Time { get; }
    }
}
