
/*
 * Event signature carrying the composition view whose interaction container changed.
 */
namespace Renmevik.Component.Media
{
    public delegate void InteractionContainerChangedHandler(ICompositionView sender);
}
