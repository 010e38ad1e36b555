
/*
 * Declares the callback that passes the changed view box manager itself as its only argument.
 */
namespace Renmevik.Component.Media
{
    public delegate void ViewBoxManagerChangedHandler(IViewBoxManager sender);
}
