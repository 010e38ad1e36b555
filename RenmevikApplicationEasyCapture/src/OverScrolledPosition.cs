/*
 * Identifies the edge, top or bottom, passed to OverScrolledHandler callbacks.
 */
namespace Renmevik.Application.EasyCapture
{
    public enum OverScrolledPosition
    {
        Top, 
        Bottom,
    }
}
