/*
 * Declares a timeline view over one IPresenterItemSection, with its progressive download manager
 * and an IsInitialized flag. It holds three pairs of Int64 bounds: the cue range with a read-only
 * Duration, a play range and a zoom range. The play and zoom pairs each have a validity flag.
 * Settable relative cue-in and cue-out Doubles accompany them. Implementations are disposable and
 * raise change notifications.
 */
using System;
using System.ComponentModel;
using Renmevik.Component.Media;
using Renmevik.Model.Presenter;


namespace Renmevik.ViewModel.Media
{
    public interface ITimelineSectionViewModel : IDisposable, INotifyPropertyChanged
    {
        IPresenterItemSection Section
        {
            get;
        }

        IProgressiveDownloadManager ProgressiveDownloadManager
        {
            get;
        }

        Boolean IsInitialized
        {
            get;
        }

        Int64 CueIn
        {
            get;
            set;
        }

        Int64 CueOut
        {
            get;
            set;
        }

        Int64 Duration
        {
            get;
        }

        Int64 PlayRangeCueIn
        {
            get;
            set;
        }

        Int64 PlayRangeCueOut
        {
            get;
            set;
        }

        Boolean IsPlayRangeValid
        {
            get;
        }

        Int64 ZoomRangeCueIn
        {
            get;
            set;
        }

        Int64 ZoomRangeCueOut
        {
            get;
            set;
        }

        Boolean IsZoomRangeValid
        {
            get;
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
    }
}
