using System;
using Renmevik.Model.Presenter;
using Renmevik.Component.Media;

namespace Renmevik.ViewModel.Media
{
    using Math = System.Math;

    /// <summary>
    /// Viewmodel for timelines of Season player, Competition player, and Match player.
    /// </summary>
    /// <remarks>
    /// An alternative, but less efficient, design would raise a PropertyChanged event whenever one of the timing properties is changed.
    /// This way we wouldn't need to keep track of which matches can potentially be visible (only event handler needs the info to do its job).
    /// But there might be more than 1000 matches that we display in a Season Player, so raising property change events might be remarkably slower.
    /// </remarks>
    public class TimelineSectionViewModel : DisposableViewModelBase, ITimelineSectionViewModel
    {
        private Renmevik.Model.Presenter.IPresenterItemSection m_section;
        private Renmevik.Component.Media.IProgressiveDownloadManager m_progressiveDownloadManager;

        // Note: For performance we don't notify when the following properties are updated.
        private long m_cueIn;
        private long m_cueOut;
        private long m_playRangeCueIn;
        private long m_playRangeCueOut;
        private long m_zoomRangeCueIn;
        private long m_zoomRangeCueOut;
        private double m_relativeCueIn;
        private double m_relativeCueOut;

        /// <summary>
        /// Initializes a TimelineSectionViewModel.
        /// </summary>
        public TimelineSectionViewModel(IPresenterItemSection section, IProgressiveDownloadManager progressiveDownloadManager)
        {
            m_section = section;
            m_progressiveDownloadManager = progressiveDownloadManager;

            m_cueIn = m_section.CueIn;
            m_cueOut = m_section.CueOut;
            
            // The extreme values mean "not set"; IsPlayRangeValid and IsZoomRangeValid test for
            // exactly these sentinels.
            m_playRangeCueIn = long.MinValue;
            m_playRangeCueOut = long.MaxValue;

            m_zoomRangeCueIn = long.MinValue;
            m_zoomRangeCueOut = long.MaxValue;

            // Negative infinity keeps IsInitialized false until a relative value of 0 or more is
            // assigned.
            m_relativeCueIn = double.NegativeInfinity;
            m_relativeCueOut = double.NegativeInfinity;

            if (m_progressiveDownloadManager != null)
            {
                m_progressiveDownloadManager.DownloadProgressChanged += new DownloadProgressChangedHandler(m_progressiveDownloadManager_DownloadProgressChanged);
            }
        }

        /// <summary>
        /// The ViewModelLocator calls this method to report when the view model is no longer needed and can be disposed.
        /// </summary>
        protected override void DisposeDerived()
        {
            if (m_progressiveDownloadManager != null)
            {
                m_progressiveDownloadManager.DownloadProgressChanged -= new DownloadProgressChangedHandler(m_progressiveDownloadManager_DownloadProgressChanged);
            }
        }

        /// <summary>Gets or sets the section to display.</summary>
        public Renmevik.Model.Presenter.IPresenterItemSection Section
        {
            get
            {
                return m_section;
            }
            set
            {
                m_section = value;
            }
        }

        /// <summary>
        /// Gets or sets the progressive download manager to use to report download status.
        /// </summary>
        public Renmevik.Component.Media.IProgressiveDownloadManager ProgressiveDownloadManager
        {
            get
            {
                return m_progressiveDownloadManager;
            }
            set
            {
                m_progressiveDownloadManager = value;
            }
        }

        /// <summary>
        /// Gets a value that indicates whether the timeline has been initialized.
        /// </summary>
        public bool IsInitialized
        {
            get
            {
                // Only RelativeCueIn decides this; RelativeCueOut is not checked.
                return m_relativeCueIn >= 0;
            }
        }

        /// <summary>
        /// Gets or sets the in value of the timeline (ie the absolute start time of this item). 
        /// </summary>
        public long CueIn
        {
            get
            {
                return m_cueIn;
            }
            set
            {
                m_cueIn = value;
            }
        }

        /// <summary>
        /// Gets or sets the out value of the timeline.
        /// </summary>
        public long CueOut
        {
            get
            {
                return m_cueOut;
            }
            set
            {
                m_cueOut = value;
            }
        }

        /// <summary>
        /// Gets the duration of the timeline.
        /// </summary>
        public long Duration
        {
            get
            {
                // When the duration is zero we increase it by 1 as it simplifies the calculation of <see cref="m_relativeCueOut"/>
                // and therefore of the width (see TimelineSectionViewModelConverter).
                return Math.Max(m_cueOut - m_cueIn, 1);
            }
            set
            {
                // The setter stores the value as a length measured from the in point.
                m_cueOut = m_cueIn + value;
            }
        }

        /// <summary>
        /// Gets or sets the PlayRangeCueIn property.
        /// </summary>
        public long PlayRangeCueIn
        {
            // The play range is clamped to the timeline, so an unset range reads as the whole
            // section.
            get { return Math.Max(m_playRangeCueIn, m_cueIn); }
            set 
            { 
                m_playRangeCueIn = value;
            }
        }

        /// <summary>
        /// Gets or sets the PlayRangeCueOut property.
        /// </summary>
        public long PlayRangeCueOut
        {
            get { return Math.Min(m_playRangeCueOut, m_cueOut); }
            set 
            { 
                m_playRangeCueOut = value;
            }
        }

        /// <summary>
        /// Gets a value that indicates whether both PlayRangeCueIn and PlayRangeCueOut are valid, i.e. have been set to some value.
        /// </summary>
        public bool IsPlayRangeValid
        {
            get { return m_playRangeCueIn != long.MinValue && m_playRangeCueOut != long.MaxValue; }
        }

        /// <summary>
        /// Gets or sets the ZoomRangeCueIn property.
        /// </summary>
        public long ZoomRangeCueIn
        {
            // The zoom range is clamped to the timeline in the same way as the play range.
            get { return Math.Max(m_zoomRangeCueIn, m_cueIn); }
            set { m_zoomRangeCueIn = value; }
        }

        /// <summary>
        /// Gets or sets the ZoomRangeCueOut property.
        /// </summary>
        public long ZoomRangeCueOut
        {
            get { return Math.Min(m_zoomRangeCueOut, m_cueOut); }
            set { m_zoomRangeCueOut = value; }
        }

        /// <summary>
        /// Gets a value that indicates whether both ZoomRangeCueIn and ZoomRangeCueOut are valid, i.e. have been set to some value.
        /// </summary>
        public bool IsZoomRangeValid
        {
            get { return m_zoomRangeCueIn != long.MinValue && m_zoomRangeCueOut != long.MaxValue; }
        }

        /// <summary>
        /// Gets or sets the relative <see cref="CueIn"/> value.
        /// </summary>
        public double RelativeCueIn
        {
            get
            {
                // Note: We don't notify this property because it is only used during initialization.
                // If we made it a notifying property it would need to be set before the video view range is changed.
                // That way double the notifications would be sent.
                return m_relativeCueIn;
            }
            set
            {
                m_relativeCueIn = value;
            }
        }

        /// <summary>
        /// Gets or sets the relative <see cref="CueOut"/> value.
        /// </summary>
        public double RelativeCueOut
        {
            get
            {
                return m_relativeCueOut;
            }
            set
            {
                m_relativeCueOut = value;
            }
        }

        //
        // Event handlers
        //

        void m_progressiveDownloadManager_DownloadProgressChanged(IProgressiveDownloadManager sender)
        {
            // Only the manager property is notified, so bound views re-read the download status
            // from it.
            RaisePropertyChanged("ProgressiveDownloadManager");
        }
    }
}
