/*
 * Shows the current presenter item of a match and mirrors the state of three collaborators: a
 * match player, an audio annotation player and recorder, and a presenter item navigator. The
 * constructor subscribes to their events, and each handler re-raises the change under this view
 * model's own property names so bindings refresh. When the navigator reports a context change, the
 * PresenterItem setter moves weak Name and Description listeners to the new item and its document
 * parent; those events come back through ReceiveWeakEvent. Play and audio toggles are exposed both
 * as methods and as command bindings added at construction, and disposal removes every
 * subscription before clearing the fields.
 */
using System;
using System.Windows;
using PropertyChangedEventArgs = System.ComponentModel.PropertyChangedEventArgs;
using PropertyChangedEventHandler = System.ComponentModel.PropertyChangedEventHandler;
using System.Windows.Input;

using Renmevik.Common;
using Renmevik.ViewModel.Media;
using Renmevik.Model.Presenter;
using Renmevik.Model.Session;
using Renmevik.Model.Drawing;

namespace Renmevik.ViewModel.Tagger
{
    #region PresentationViewModel
    /// <summary>
    /// ViewModel used to present match or other documents to user.
    /// </summary>
    class PresentationViewModel : DisposableViewModelBase, IWeakEventListener, IPresentationViewModel
    {
        #region Fields

        /// <summary>
        /// Source of play state, video position, section duration and the last-section cue out
        /// event.
        /// </summary>
        IMatchPlayerViewModel m_matchPlayerViewModel;

        /// <summary>
        /// Supplies the selected presenter item, from which the sector count and index are
        /// computed, and raises the context changes that set PresenterItem.
        /// </summary>
        IPresenterItemNavigatorViewModel m_presenterItemNavigatorViewModel;
        IAudioAnnotationPlayerAndRecorderViewModel m_audioAnnotationPlayerAndRecorderViewModel;
        /// <summary>
        /// Current item; assigned only through the PresenterItem setter and cleared on disposal, so
        /// its weak listeners always match the item held here.
        /// </summary>
        IPresenterItem m_presenterItem;

        /// <summary>
        /// Tells presentation to display slide between sections or not
        /// </summary>
        bool m_shouldDisplaySectionSlide = true;

        #endregion

        #region Events
        /// <summary>
        /// Raised when the match player reaches the cue out of its last section.
        /// </summary>
        public event EventHandler LastSectionCueOutReached;
        #endregion

        #region Constructor

        /// <summary>
        /// Each register call below runs right after its field is set, because the register methods
        /// read the field and do nothing while it is null.
        /// </summary>
        public PresentationViewModel(IMatchPlayerViewModel matchPlayerViewModel, IAudioAnnotationPlayerAndRecorderViewModel audioAnnotationPlayerAndRecorderViewModel, IPresenterItemNavigatorViewModel presenterItemNavigatorViewModel)
        {
            m_matchPlayerViewModel = matchPlayerViewModel;
            RegisterMatchPlayerViewModelPropertiesChanged();

            m_presenterItemNavigatorViewModel = presenterItemNavigatorViewModel;
            RegisterPresenterItemNavigatorViewModelPropertiesChanged();

            m_audioAnnotationPlayerAndRecorderViewModel = audioAnnotationPlayerAndRecorderViewModel;
            RegisterAudioAnnotationPlayerAndRecorderViewModelPropertiesChanged();

            // Runs last because reading TogglePlayPauseCommand dereferences
            // m_matchPlayerViewModel, so the player must already be assigned.
            InitCommandBindings();
        }

        #endregion

        #region DisposableViewModelBase
        /// <summary>
        /// Every handler is removed while its reference is still set, because each unregister
        /// method skips when the field is null.
        /// </summary>
        protected override void DisposeDerived()
        {
            // Runs first, while m_presenterItem still points at the item whose weak listeners must
            // be removed.
            UnRegisterPresenterItemPropertiesChanged();
            if (m_presenterItem != null)
            {
                m_presenterItem = null;
            }

            UnRegisterMatchPlayerViewModelPropertiesChanged();
            if (m_matchPlayerViewModel != null)
            {
                m_matchPlayerViewModel = null;
            }

            // Removes both navigator subscriptions, including the context change handler that
            // would otherwise keep setting PresenterItem.
            UnRegisterSectorNavigatorViewModelPropertiesChanged();
            if (m_presenterItemNavigatorViewModel != null)
            {
                m_presenterItemNavigatorViewModel = null;
            }

            UnRegisterAudioAnnotationPlayerAndRecorderViewModelPropertiesChanged();
            if (m_audioAnnotationPlayerAndRecorderViewModel != null)
            {
                m_audioAnnotationPlayerAndRecorderViewModel = null;
            }
        }

        #endregion

        #region Register and UnRegister observable properties on ViewModel

        void RegisterMatchPlayerViewModelPropertiesChanged()
        {
            // Register on changes on m_matchPlayerViewModel
            if (m_matchPlayerViewModel != null)
            {
                // These are ordinary strong subscriptions, so the player holds a reference to this
                // view model until DisposeDerived removes them.
                m_matchPlayerViewModel.PropertyChanged += new PropertyChangedEventHandler(m_matchPlayerViewModel_PropertyChanged);
                // Routed to HandleLastSectionCueOutReached, which re-raises it as this class's own
                // LastSectionCueOutReached event.
                m_matchPlayerViewModel.LastSectionCueOutReached += new CueOutReachedHandler(HandleLastSectionCueOutReached);
            }
        }

        void UnRegisterMatchPlayerViewModelPropertiesChanged()
        {
            // Unregister on changes on m_matchPlayerViewModel
            if (m_matchPlayerViewModel != null)
            {
                // Removing a freshly built delegate works because delegates compare equal when
                // target and method match.
                m_matchPlayerViewModel.PropertyChanged -= new PropertyChangedEventHandler(m_matchPlayerViewModel_PropertyChanged);
                m_matchPlayerViewModel.LastSectionCueOutReached -= new CueOutReachedHandler(HandleLastSectionCueOutReached);
            }
        }

        void RegisterPresenterItemNavigatorViewModelPropertiesChanged()
        {
            // Register on changes on m_PresenterItemNavigatorViewModel
            if (m_presenterItemNavigatorViewModel != null)
            {
                m_presenterItemNavigatorViewModel.PropertyChanged += new PropertyChangedEventHandler(m_presenterItemNavigatorViewModel_PropertyChanged);
                // Each context change assigns the new context to PresenterItem through
                // HandlePresenterItemContextChanged.
                m_presenterItemNavigatorViewModel.PresenterItemContextChanged += new PresenterItemContextChangedEventHandler(HandlePresenterItemContextChanged);
            }
        }

        void UnRegisterSectorNavigatorViewModelPropertiesChanged()
        {
            // Unregister on changes on m_PresenterItemNavigatorViewModel
            if(m_presenterItemNavigatorViewModel != null)
            {
                m_presenterItemNavigatorViewModel.PropertyChanged -= new PropertyChangedEventHandler(m_presenterItemNavigatorViewModel_PropertyChanged);
                m_presenterItemNavigatorViewModel.PresenterItemContextChanged -= new PresenterItemContextChangedEventHandler(HandlePresenterItemContextChanged);
            }
        }

        void RegisterAudioAnnotationPlayerAndRecorderViewModelPropertiesChanged()
        {
            // Register on changes on m_audioAnnotationPlayerAndRecorderViewModel
            if (m_audioAnnotationPlayerAndRecorderViewModel != null)
            {
                // Only IsPlayingEnabled and IsPlaying are acted on in the handler; other property
                // names are ignored.
                m_audioAnnotationPlayerAndRecorderViewModel.PropertyChanged += new PropertyChangedEventHandler(m_audioAnnotationPlayerAndRecorderViewModel_PropertyChanged);
            }
        }

        void UnRegisterAudioAnnotationPlayerAndRecorderViewModelPropertiesChanged()
        {
            // Unregister on changes on m_audioAnnotationPlayerAndRecorderViewModel
            if (m_audioAnnotationPlayerAndRecorderViewModel != null)
            {
                m_audioAnnotationPlayerAndRecorderViewModel.PropertyChanged -= new PropertyChangedEventHandler(m_audioAnnotationPlayerAndRecorderViewModel_PropertyChanged);
            }
        }

        /// <summary>
        /// The parent is watched too, so name or description changes on the owning document also
        /// refresh the presenter item properties.
        /// </summary>
        void RegisterPresenterItemPropertiesChanged()
        {
            if (m_presenterItem != null)
            {
                // The weak event manager does not let the item keep this view model alive;
                // matching changes arrive through ReceiveWeakEvent, filtered to the named
                // property.
                PropertyChangedEventManager.AddListener(m_presenterItem, this, "Name");
                PropertyChangedEventManager.AddListener(m_presenterItem, this, "Description");
                // A parent of any other type gets no listeners, so its changes are not forwarded.
                if (m_presenterItem.Parent != null && m_presenterItem.Parent is IPresenterItemDocument)
                {
                    PropertyChangedEventManager.AddListener(m_presenterItem.Parent, this, "Name");
                    PropertyChangedEventManager.AddListener(m_presenterItem.Parent, this, "Description");
                }
            }
        }

        void UnRegisterPresenterItemPropertiesChanged()
        {
            if (m_presenterItem != null)
            {
                PropertyChangedEventManager.RemoveListener(m_presenterItem, this, "Name");
                PropertyChangedEventManager.RemoveListener(m_presenterItem, this, "Description");
                // Must mirror the registration test exactly, so listeners added on the parent are
                // the ones removed.
                if (m_presenterItem.Parent != null && m_presenterItem.Parent is IPresenterItemDocument)
                {
                    PropertyChangedEventManager.RemoveListener(m_presenterItem.Parent, this, "Name");
                    PropertyChangedEventManager.RemoveListener(m_presenterItem.Parent, this, "Description");
                }
            }
        }

        #endregion

        #region Public properties

        public string PresenterItemName
        {
            get
            {
                if (m_presenterItem != null)
                {
                    // With no item set, the empty string is returned instead of null, so bindings
                    // show blank text.
                    return m_presenterItem.Name;
                }
                return String.Empty;
            }
        }

        public string PresenterItemDescription
        {
            get
            {
                if (m_presenterItem != null)
                {
                    return m_presenterItem.Description;
                }
                return String.Empty;
            }
        }

        public IPresenterItem PresenterItem
        {
            get
            {
                return m_presenterItem;
            }
            // Listeners of the old item are removed before the field is replaced; after the swap
            // the old item could no longer be unregistered.
            set
            {
                UnRegisterPresenterItemPropertiesChanged();

                // Update PresenterItem
                m_presenterItem = value;

                // Update Name and Description properties
                RegisterPresenterItemPropertiesChanged();
                // Raised after the new item is registered, so bindings reading the name already
                // see the new item.
                RaisePropertyChanged("PresenterItemName");
                RaisePropertyChanged("PresenterItemDescription");
                // The index depends on the navigator's selection, but the item must be non-null
                // for it to be anything other than -1.
                RaisePropertyChanged("PresenterItemIndex");
            }
        }

        /// <summary>
        /// Counts only when the selection is a sector whose parent is a section; any other
        /// selection gives 0.
        /// </summary>
        public int TotalPresenterItemCount
        {
            get
            {
                if (m_presenterItemNavigatorViewModel != null)
                {
                    // The list must exist even though the count itself is read from the parent
                    // section.
                    if (m_presenterItemNavigatorViewModel.PresenterItemList != null)
                    {
                        if (m_presenterItemNavigatorViewModel.SelectedPresenterItem != null && m_presenterItemNavigatorViewModel.SelectedPresenterItem is IPresenterItemSector)
                        {
                            // A sector whose parent is not a section gives null here, and the
                            // count falls through to 0.
                            IPresenterItemSection section = m_presenterItemNavigatorViewModel.SelectedPresenterItem.Parent as IPresenterItemSection;
                            if (section != null)
                            {
                                // For example, a selected sector in a section holding 5 sectors
                                // gives 5.
                                return section.SectorList.Count;
                            }
                        }
                    }
                }
                return 0;
            }
        }

        /// <summary>
        /// Returns -1 when there is no item, no navigator, or the selection is not a sector within
        /// a section.
        /// </summary>
        public int PresenterItemIndex
        {
            get
            {
                // Both the current item and the navigator must be present; the index itself comes
                // from the navigator's selection.
                if (m_presenterItem != null && m_presenterItemNavigatorViewModel != null)
                {
                    if (m_presenterItemNavigatorViewModel.SelectedPresenterItem != null && m_presenterItemNavigatorViewModel.SelectedPresenterItem is IPresenterItemSector)
                    {
                        IPresenterItemSection section = m_presenterItemNavigatorViewModel.SelectedPresenterItem.Parent as IPresenterItemSection;
                        if (section != null)
                        {
                            // For example, selecting the third sector of a section gives 2.
                            return section.SectorList.IndexOf(m_presenterItemNavigatorViewModel.SelectedPresenterItem as IPresenterItemSector);
                        }
                    }
                }
                return -1;
            }
        }

        public bool ShouldDisplaySectionSlide
        {
            get { return m_shouldDisplaySectionSlide; }
            // No change notification is raised here, so bindings only see the value read at
            // binding time.
            set { m_shouldDisplaySectionSlide = value; }
        }

        #endregion

        #region IPresentationViewModel

        public bool IsPlaying
        {
            get
            {
                // False when there is no player, so views show a stopped state instead of failing.
                return m_matchPlayerViewModel != null && m_matchPlayerViewModel.IsPlaying;
            }
        }

        public bool IsReady
        {
            get
            {
                return m_matchPlayerViewModel != null && m_matchPlayerViewModel.IsReady;
            }
        }

        public bool HasAudioComment
        {
            get
            {
                // Exposes the audio view model's IsPlayingEnabled; its change handler raises
                // HasAudioComment.
                return m_audioAnnotationPlayerAndRecorderViewModel != null && m_audioAnnotationPlayerAndRecorderViewModel.IsPlayingEnabled;
            }
        }

        public bool IsAudioCommentPlaying
        {
            get
            {
                return m_audioAnnotationPlayerAndRecorderViewModel != null && m_audioAnnotationPlayerAndRecorderViewModel.IsPlaying;
            }
        }

        /// <summary>
        /// Fewer decimals for longer sections: 2 below 600 seconds, 1 from 600 to under 3600, 0
        /// from 3600 up. For example, a 700 second section shows the position with one decimal.
        /// </summary>
        public string FormattedVideoPosition
        {
            get
            {
                if (m_matchPlayerViewModel != null)
                {
                    int nbDecimals = 2;
                    // The section duration, not the video position, picks the precision, so the
                    // decimals stay fixed while playback moves.
                    double duration = (TimeConversion.ReferenceTimeToSeconds(m_matchPlayerViewModel.SectionDuration));
                    if (duration >= 3600)
                        nbDecimals = 0;

                    else if (duration >= 600)
                        nbDecimals = 1;

                    // The position uses the chosen number of decimals and the duration always 0,
                    // joined as "position / duration".
                    return DataFormatter.FormatReferenceTime(m_matchPlayerViewModel.VideoPosition, nbDecimals, false) + " / " + DataFormatter.FormatReferenceTime(m_matchPlayerViewModel.SectionDuration, 0, true);
                }
                // Empty text when no player is attached.
                return String.Empty;
            }
        }

        /// <summary>
        /// Starts playback when it can, otherwise stops, so one command serves as a toggle.
        /// </summary>
        public void TogglePlayPauseAudioComment()
        {
            if (m_audioAnnotationPlayerAndRecorderViewModel == null)
                return;

            // When playback cannot start, the else path calls StopPlay even if nothing is playing.
            if (m_audioAnnotationPlayerAndRecorderViewModel.CanStartPlay)
            {
                m_audioAnnotationPlayerAndRecorderViewModel.StartPlay();
                return;
            }

            m_audioAnnotationPlayerAndRecorderViewModel.StopPlay();
        }

        public void TogglePlayPause()
        {
            // Quietly does nothing when no player was supplied or after disposal.
            if (m_matchPlayerViewModel == null)
                return;

            m_matchPlayerViewModel.TogglePlayPause();
        }

        #endregion

        #region Match player observable handling

        /// <summary>
        /// Position and duration changes both refresh the formatted text; IsPlaying and
        /// PlayPauseState both map to IsPlaying.
        /// </summary>
        void m_matchPlayerViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "VideoPosition")
            {
                // Position and duration both feed the formatted text, so both raise the same
                // notification.
                RaisePropertyChanged("FormattedVideoPosition");
            }
            else if (e.PropertyName == "VideoDuration")
            {
                RaisePropertyChanged("FormattedVideoPosition");
            }
            else if (e.PropertyName == "IsPlaying")
            {
                RaisePropertyChanged("IsPlaying");
            }
            else if (e.PropertyName == "PlayPauseState")
            {
                // Play/pause state changes are reported as IsPlaying, the only play flag this view
                // model exposes.
                RaisePropertyChanged("IsPlaying");
            }
        }

        #endregion

        #region PresenterItemNavigator observable handling

        void m_presenterItemNavigatorViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "SectorList")
            {
                // Only sector list changes refresh the total; other navigator property changes are
                // ignored here.
                RaisePropertyChanged("TotalPresenterItemCount");
            }
        }

        #endregion

        #region AudioAnnotationPlayerAndRecorder observable handling

        void m_audioAnnotationPlayerAndRecorderViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "IsPlayingEnabled")
            {
                // HasAudioComment reads IsPlayingEnabled, so it is refreshed when that changes.
                RaisePropertyChanged("HasAudioComment");
            }
            else if (e.PropertyName == "IsPlaying")
            {
                // IsPlaying from the audio view model maps to IsAudioCommentPlaying, distinct from
                // this class's match IsPlaying.
                RaisePropertyChanged("IsAudioCommentPlaying");
            }
        }
        #endregion

        #region Weak Event listener handling for PresenterItem
        /// <summary>
        /// Events from the current item and from its parent are forwarded and reported handled.
        /// </summary>
        public bool ReceiveWeakEvent(Type managerType, object sender, EventArgs e)
        {
            bool handled = false;
            // Events from any other manager type are reported as not handled.
            if (managerType == typeof(PropertyChangedEventManager))
            {
                // Compares by reference, so events from an item that was already replaced are not
                // forwarded here.
                if (sender != null && sender == m_presenterItem)
                {
                    if (BindableObject.IsProperty(sender, e as PropertyChangedEventArgs, "Name"))
                    {
                        // The item's own Name change is reported as PresenterItemName, the bound
                        // property.
                        RaisePropertyChanged("PresenterItemName");
                    }
                    else if (BindableObject.IsProperty(sender, e as PropertyChangedEventArgs, "Description"))
                    {
                        RaisePropertyChanged("PresenterItemDescription");
                    }
                    // Reported handled even when the property is neither Name nor Description.
                    handled = true;
                }
                else if (sender != null && sender == m_presenterItem.Parent)
                {
                    if (BindableObject.IsProperty(sender, e as PropertyChangedEventArgs, "Name"))
                    {
                        RaisePropertyChanged("PresenterItemName");
                    }
                    else if (BindableObject.IsProperty(sender, e as PropertyChangedEventArgs, "Description"))
                    {
                        RaisePropertyChanged("PresenterItemDescription");
                    }
                    // The parent path raises the same notifications as the item path, because both
                    // change what the name and description bindings show.
                    handled = true;
                }
            }
            return handled;
        }

        #endregion

        #region Event handling

        private void HandleLastSectionCueOutReached()
        {
            // Without subscribers nothing is raised.
            if (LastSectionCueOutReached != null)
            {
                // Turns the player's parameterless cue out callback into a standard event with
                // this view model as sender.
                LastSectionCueOutReached(this, new EventArgs());
            }
        }

        void HandlePresenterItemContextChanged(object sender, PresenterItemContextChangedEventArgs e)
        {
            // Assigned through the property, not the field, so the weak listeners move and the
            // bound properties are raised.
            this.PresenterItem = e.PresentertItemContext;
        }
        #endregion

        #region ICommands

        /// <summary>
        /// Relies on CanExecute having confirmed that the player exists.
        /// </summary>
        void TogglePlayPauseCommand_Execute(object sender, ExecutedRoutedEventArgs e)
        {
            m_matchPlayerViewModel.TogglePlayPause();
            // Marking the routed event handled stops it from routing on to other bindings.
            e.Handled = true;
        }

        void TogglePlayPauseCommand_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Disabled when there is no player or the player reports it cannot toggle.
            e.CanExecute = m_matchPlayerViewModel != null && m_matchPlayerViewModel.CanTogglePlayPause;
        }

        /// <summary>
        /// Returns the match player's own command, so this throws if the player view model is null
        /// or has been disposed.
        /// </summary>
        public ICommand TogglePlayPauseCommand
        {
            get { return m_matchPlayerViewModel.TogglePlayPauseCommand; }
        }


        void TogglePlayPauseAudioCommand_Execute(object sender, ExecutedRoutedEventArgs e)
        {
            // Shares the toggle logic with the public method, so start or stop is decided by
            // CanStartPlay.
            TogglePlayPauseAudioComment();
            e.Handled = true;
        }

        void TogglePlayPauseAudioCommand_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Enabled whenever the audio view model exists; whether that starts or stops playback
            // is decided when it runs.
            e.CanExecute = m_audioAnnotationPlayerAndRecorderViewModel != null;
        }

        /// <summary>
        /// Created lazily and kept, so the same command instance is used for binding and for
        /// callers.
        /// </summary>
        ICommand m_TogglePlayPauseAudioCommand;
        public ICommand TogglePlayPauseAudioCommand
        {
            get
            {
                // Created on the first read, which is InitCommandBindings during construction.
                if (m_TogglePlayPauseAudioCommand == null)
                {
                    // Registered under the PresenterCommands type so that routing can find it.
                    m_TogglePlayPauseAudioCommand = new RoutedCommand("Presentation.TogglePlayPauseAudioCommand", typeof(PresenterCommands));
                }
                return m_TogglePlayPauseAudioCommand;
            }
        }

        /// <summary>
        /// Both commands are bound to local handlers at construction.
        /// </summary>
        void InitCommandBindings()
        {
            // The match player's own command is bound here, so executing it through this view
            // model's bindings runs the local handlers.
            AddLocalCommandBinding(TogglePlayPauseCommand, TogglePlayPauseCommand_Execute, TogglePlayPauseCommand_CanExecute);
            // The getter creates the audio command on this first call, so later reads return this
            // same bound instance.
            AddLocalCommandBinding(TogglePlayPauseAudioCommand, TogglePlayPauseAudioCommand_Execute, TogglePlayPauseAudioCommand_CanExecute);
        }
        #endregion
    }
    #endregion
}
