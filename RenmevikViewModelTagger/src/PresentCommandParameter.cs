using Renmevik.Model.Presenter;
using Renmevik.ViewModel.Media;

namespace Renmevik.ViewModel.Tagger
{
    /// <summary>
    /// A helper class for ITaggerViewModelBase's PresentCommand.
    /// </summary>
    public class PresentCommandParameter
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PresentCommandParameter"/> class.
        /// </summary>
        public PresentCommandParameter()
        {
            // The default has no item, Normal play mode and all content, so the consumer must
            // handle a null item.
            this.PresenterItem = null;
            this.PlayMode = PlayModeEnum.Normal;
            this.EventsOnly = false;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PresentCommandParameter"/> class.
        /// </summary>
        /// <param name="presenterItem">The item to present.</param>
        /// <param name="playMode">The play mode.</param>
        /// <param name="eventsOnly">Whether to only show events in the tagger.</param>
        public PresentCommandParameter(IPresenterItem presenterItem, PlayModeEnum playMode, bool eventsOnly)
        {
            this.PresenterItem = presenterItem;
            this.PlayMode = playMode;
            this.EventsOnly = eventsOnly;
        }

        /// <summary>
        /// Gets or sets the item to present.
        /// </summary>
        public IPresenterItem PresenterItem { get; set; }

        /// <summary>
        /// Gets or sets the play mode.
        /// </summary>
        public PlayModeEnum PlayMode { get; set; }

        /// <summary>
        /// Gets or sets whether to only show events in the tagger.
        /// </summary>
        public bool EventsOnly { get; set; }
    }
}
