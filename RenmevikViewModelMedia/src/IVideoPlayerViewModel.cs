using System;
using System.Collections.ObjectModel;
using System.Windows.Input;
using Renmevik.Component.Media;
using Renmevik.Library.Base;
using Renmevik.Model.Presenter;

namespace Renmevik.ViewModel.Media
{
    /// <summary>
    /// A video player for presenter item documents: it opens a document, plays, pauses, seeks and
    /// navigates its sections and sectors, and gives each section a timeline view model. Positions
    /// are in reference time; relative positions are fractions of a section's duration.
    /// </summary>
    public interface IVideoPlayerViewModel : IPlaybackStateViewModel, ISectorNavigationFilter, IDisposable
    {
        IVideoPlayerInterfaceProvider VideoPlayerInterfaceProvider { get; }

        IViewBoxManager ViewBoxManager { get; }

        Boolean IsActivated { get; }

        Boolean IsBusy { get; }

        Boolean IsDocumentLoaded { get; }

        Boolean IsLive { get; }

        Boolean IsLiveReplay { get; set; }

        Boolean IsJogging { get; set; }

        Boolean IsMultiPlay { get; set; }

        Boolean CanMultiPlay { get; }

        Boolean CanTogglePlayPause { get; }

        ICommand TogglePlayPauseCommand { get; }

        Double PlaybackRate { get; set; }

        Int64 LiveOffset { get; set; }

        Int64 LiveOffsetTolerance { get; set; }

        Double VideoAspectRatio { get; }

        Boolean IsVideoLandscape { get; }

        IPresenterItemSection CurrentSection { get; }

        Int32 CurrentSectionIndex { get; }

        Int32 CurrentTimelineSectionIndex { get; }

        Boolean CanGotoNextSection { get; }

        ObservableCollection<ITimelineSectionViewModel> TimelineSectionViewModelList { get; }

        Int64 SectionDuration { get; }

        Int64 CompositionDuration { get; }

        Double RelativeVideoPosition { get; }

        /// <summary>
        /// The sector being presented (played or shown), null when none is.
        /// </summary>
        IPresenterItemSector SpecialSector { get; }

        IPresenterItemSector SingleSector { get; }

        Boolean IsSingleSectorMode { get; }

        Int32[] AvailableSectionViews { get; }

        Int32 EnabledSectionViewIndex { get; set; }

        Boolean IsResetPlayRangeOnPlayEnabled { get; set; }

        Boolean MustConstrainVideoPositionToPlayRangeOnPlay { get; set; }

        Boolean PauseOnLastSectionCueOutReached { get; set; }

        Boolean KeepSpecialSectorWhenAddingSector { get; set; }

        Boolean MustShowTemporarySectorDrawingOnPlaySector { get; set; }

        Boolean MustConstrainSingleSectorNavigationToSingleSection { get; set; }

        event VideoExceptionEventHandler ErrorOccurred;

        event CueOutReachedHandler LastSectionCueOutReached;

        event CueOutReachedHandler CurrentSectorCueOutReached;

        event PlayToSectorReachedHandler PlayToSectorReached;

        void Activate(Boolean activate);

        void OpenDocument(IPresenterItemDocument document);

        void OpenDocument(IPresenterItemDocument document, DCPReference initContentReference, PlayModeEnum playMode);

        void CloseDocument();

        void Play();

        void Pause();

        void Stop();

        void TogglePlayPause();

        void RepaintVideo();

        void StepFrames(Int32 frameCount, PositioningMode positioningMode);

        void SetVideoPosition(Int64 videoPosition, SetPositionPlayMode playMode);

        void SetVideoPosition(Int64 videoPosition, SetPositionPlayMode playMode, PositioningMode positioningMode);

        void SetRelativeVideoPosition(Double relativeVideoPosition, PositioningMode positioningMode);

        /// <summary>
        /// Moves the position by offset within the current section; a live section stays liveOffset
        /// behind its live edge.
        /// </summary>
        void JumpInCurrentSection(Int64 offset, Int64 liveOffset, PlayModeEnum playMode);

        Double GetRelativeVideoPosition(Int32 sectionIndex, Int64 videoPosition);

        Int32 GetSectionIndex(IPresenterItemSection section);

        void GetSectionIndexFromRelativeVideoPosition(Double relativeVideoPosition, out Int32 sectionIndex, out Double relativeSectionPosition, out Int64 sectionPosition);

        Int32 GetEnabledViewIndex(IPresenterItemSection section);

        void SetMaxViewCount(Int32 maxViewCount);

        void GotoSection(IPresenterItemSection section, PlayModeEnum playMode);

        /// <summary>
        /// Presents the sector; with useNavigationFilter the sector must pass the player's
        /// navigation filter.
        /// </summary>
        void GotoSector(IPresenterItemSector sector, PlayModeEnum playMode, Boolean useNavigationFilter = true);

        void SetSingleSector(IPresenterItemSector sector, PlayModeEnum playMode);

        void ClearSpecialSector();

        void SetPlayRange(IPresenterItemSection section, Int64 cueIn, Int64 cueOut);

        void GetPlayRange(IPresenterItemSection section, ref Int64 cueIn, ref Int64 cueOut);
    }
}
