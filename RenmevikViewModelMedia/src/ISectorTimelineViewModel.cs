/*
 * Declares an editable timeline over one IPresenterItemSector with a zoomable range. Cue points
 * appear as read-only absolute Int64 values and as settable relative Doubles bounded by the Max
 * and Min properties. CanSetRelativeCueIn and CanSetRelativeCueOut check a proposed value before
 * it is set. Zooming in and out is offered as commands, methods and Can properties, and changes
 * are reported through ZoomRangeChanged. IsDirty tracks pending edits, which end in either a save
 * or a discard.
 */
using System;
using System.ComponentModel;
using System.Windows.Input;
using Renmevik.Model.Presenter;

namespace Renmevik.ViewModel.Media
{
    /// <summary>
    /// A predicate that decides whether a given sector is accepted.
    /// </summary>
    public delegate bool AcceptSectorDelegate(IPresenterItemSector sector);

    public interface ISectorTimelineViewModel : INotifyPropertyChanged,
                                                IExpandable,
                                                IDisposable
    {
        ICommand ZoomRangeZoomInCommand
        {
            get;
        }

        ICommand ZoomRangeZoomOutCommand
        {
            get;
        }

        IPresenterItemSector Sector
        {
            get;
            set;
        }

        Int64 ZoomRangeCueIn
        {
            get;
        }

        Int64 ZoomRangeCueOut
        {
            get;
        }

        Int64 CueIn
        {
            get;
        }

        Int64 CueOut
        {
            get;
        }

        Int64 ZoomRangeDuration
        {
            get;
        }

        Int64 SectorDuration
        {
            get;
        }

        Boolean IsPlayheadVisible
        {
            get;
        }

        Double RelativeVideoPosition
        {
            get;
            set;
        }

        Double RelativeCueIn
        {
            get;
            set;
        }

        Double RelativeCueOut
        {
            get;
            set;
        }

        Double RelativeCueInOut
        {
            get;
            set;
        }

        Double MaxRelativeCueIn
        {
            get;
        }

        Double MinRelativeCueOut
        {
            get;
        }

        Double MaxRelativeCueInOut
        {
            get;
        }

        Boolean CanZoomRangeZoomIn
        {
            get;
        }

        Boolean CanZoomRangeZoomOut
        {
            get;
        }

        Boolean IsDirty
        {
            get;
        }

        Int32 PositioningDelayMS
        {
            get;
        }

        event ZoomRangeChangedHandler ZoomRangeChanged;

        Boolean CanSetRelativeCueIn(Double relativeCueIn);

        Boolean CanSetRelativeCueOut(Double relativeCueOut);

        void ZoomRangeZoomIn();

        void ZoomRangeZoomOut();

        /// <summary>
        /// The property flags are passed by ref, so the implementation can write to the caller's
        /// PresenterItemPropertyEnum value.
        /// </summary>
        void SaveEditedContent(ref PresenterItemPropertyEnum presenterItemProperties);

        void DiscardEditedContent();
    }
}
