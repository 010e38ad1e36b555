/*
 * Holds the tagger view models the activity hands it and passes them on to the TaggerView. Each
 * setter stores the value and forwards it only when the view exists. OnCreateView inflates the
 * view, runs InitializeLate, then applies every stored value. OnStart and OnStop turn the view's
 * UI handlers on and off, and OnDestroyView drops the view, after which the setters only store.
 * UpdateView and the split screen call forward to the view and do nothing when there is none.
 */
using System;
using Android.OS;
using Android.Runtime;
using Android.Views;
using AndroidX.Fragment.App;
using Renmevik.ViewModel.Media;
using Renmevik.ViewModel.Tagger;

namespace Renmevik.Application.EasyCapture
{
    /// <summary>
    /// The tagger screen's content: the TaggerView over the tagger view model, its configuration
    /// and the screen recorder the activity gives it (kept until the view exists).
    /// </summary>
    public class TaggerFragment : Fragment
    {
        ITaggerViewModel m_taggerViewModel;
        TaggerViewModelConfiguration m_taggerViewModelConfiguration;
        IScreenRecorderViewModel m_screenRecorderViewModel;
        ILiveReplayViewModel m_liveReplayViewModel;

        public TaggerFragment() : base()
        {
        }

        protected TaggerFragment(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        /// <summary>The view, null until the fragment's view is created.</summary>
        public TaggerView TaggerView { get; private set; }

        public ITaggerViewModel TaggerViewModel
        {
            get { return m_taggerViewModel; }
            set
            {
                m_taggerViewModel = value;
                if (TaggerView != null)
                    TaggerView.TaggerViewModel = value;
            }
        }

        public TaggerViewModelConfiguration TaggerViewModelConfiguration
        {
            get { return m_taggerViewModelConfiguration; }
            set
            {
                m_taggerViewModelConfiguration = value;
                if (TaggerView != null)
                    TaggerView.TaggerViewModelConfiguration = value;
            }
        }

        public IScreenRecorderViewModel ScreenRecorderViewModel
        {
            get { return m_screenRecorderViewModel; }
            set
            {
                m_screenRecorderViewModel = value;
                if (TaggerView != null)
                    TaggerView.ScreenRecorderViewModel = value;
            }
        }

        public ILiveReplayViewModel LiveReplayViewModel
        {
            get { return m_liveReplayViewModel; }
            set
            {
                m_liveReplayViewModel = value;
                if (TaggerView != null)
                    TaggerView.LiveReplayViewModel = value;
            }
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // Not attached to the container; the fragment machinery adds the returned view itself.
            TaggerView = (TaggerView)inflater.Inflate(Resource.Layout.tagger_view, container, false);
            // The toolbar and search bar views are looked up once the layout's children are in.
            TaggerView.InitializeLate();
            // Values set before the view existed are applied here, with the tagger view model
            // applied last, after its configuration and the other view models.
            TaggerView.TaggerViewModelConfiguration = m_taggerViewModelConfiguration;
            TaggerView.ScreenRecorderViewModel = m_screenRecorderViewModel;
            TaggerView.LiveReplayViewModel = m_liveReplayViewModel;
            TaggerView.TaggerViewModel = m_taggerViewModel;
            return TaggerView;
        }

        public override void OnStart()
        {
            base.OnStart();
            // Null-conditional because the fragment can start without a created view; OnStop
            // mirrors it, so registrations stay paired.
            TaggerView?.RegisterUIEventHandlers(true);
        }

        public override void OnStop()
        {
            TaggerView?.RegisterUIEventHandlers(false);
            base.OnStop();
        }

        public override void OnDestroyView()
        {
            // Without this, later setters would keep forwarding to a discarded view.
            TaggerView = null;
            base.OnDestroyView();
        }

        public void UpdateView()
        {
            TaggerView?.UpdateView();
        }

        public void CloseSplitscreenAndReopenMatchIfExportFinished()
        {
            TaggerView?.CloseSplitscreenAndReopenMatchIfExportFinished();
        }
    }
}
