using Renmevik.Component.Media;

namespace Renmevik.Application.EasyCapture
{
    /// <summary>
    /// The composition view of the tagger's player: the view box manager of what the player shows
    /// and the container it draws into (the player view's video area, handed on by the tagger view
    /// once it is shown; the player's drawing device follows a change of container).
    /// </summary>
    public class TaggerCompositionView : ICompositionView
    {
        ICompositionContainer m_compositionContainer;

        public event CompositionContainerChangedHandler CompositionContainerChanged;
        public event InteractionContainerChangedHandler InteractionContainerChanged;
        public event AudioPlayerContainerChangedHandler AudioPlayerContainerChanged;

        public ICompositionContainer CompositionContainer
        {
            get { return m_compositionContainer; }
            set
            {
                if (m_compositionContainer == value)
                    return;

                m_compositionContainer = value;
                CompositionContainerChanged?.Invoke(this);
            }
        }

        public IInteractionContainer InteractionContainer { get; set; }

        public IAudioPlayerContainer AudioPlayerContainer { get; set; }

        public IViewBoxManager ViewBoxManager { get; set; } = new ViewBoxManager();
    }
}
