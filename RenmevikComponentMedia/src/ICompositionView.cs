
namespace Renmevik.Component.Media
{
    /// <summary>
    /// The view that a player draws into: its containers and the view box manager of what it shows.
    /// </summary>
    public interface ICompositionView
    {
        event CompositionContainerChangedHandler CompositionContainerChanged;
        event InteractionContainerChangedHandler InteractionContainerChanged;
        event AudioPlayerContainerChangedHandler AudioPlayerContainerChanged;

        ICompositionContainer CompositionContainer { get; set; }
        IInteractionContainer InteractionContainer { get; set; }
        IAudioPlayerContainer AudioPlayerContainer { get; set; }
        IViewBoxManager ViewBoxManager { get; set; }
    }
}
