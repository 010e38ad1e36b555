
namespace Renmevik.Component.Media
{
    /// <summary>
    /// The preview of a recorder that supports one (its live picture before and during recording).
    /// </summary>
    public interface IPreviewTransportControl : IControlInterface
    {
    }
}
