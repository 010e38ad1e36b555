
namespace Renmevik.Component.Media
{
    /// <summary>
    /// A control (drawing, live preview, record transport) that the dispatcher hands to the views.
    /// </summary>
    public interface IControlInterface
    {
    }
}
