/*
 * Frame layout acting as an ICompositionView. It keeps the view model's view box port matched to
 * the pixel size of an inner ImporterCompositionContainer. The container is looked up after
 * inflation. The port is pushed when a view model is assigned, and again on each container layout
 * change once handlers are registered. Several ICompositionView members are kept as plain
 * properties or ignore their setters.
 */
using System;
using System.ComponentModel;
using Android.Content;
using Android.Widget;
using Android.Util;
using Android.Views;
using Renmevik.Math;
using Renmevik.Component.Media;
using Renmevik.ViewModel.Media;
using Renmevik.ViewModel;

namespace Renmevik.Application.EasyCapture
{
    public class ImporterCompositionView : FrameLayout, ICompositionView
    {
        /// <summary>
        /// Stays null until OnFinishInflate finds it, so methods that use it do nothing before
        /// then.
        /// </summary>
        ImporterCompositionContainer m_importerCompositionContainer;
		IVideoPlayerViewModel m_videoPlayerViewModel;

        public ImporterCompositionView(Context context): base(context)
        {
            Initialize();
        }

        public ImporterCompositionView(Context context, IAttributeSet attrs): base(context, attrs)
        {
            Initialize();
        }

        public ImporterCompositionView(Context context, IAttributeSet attrs, int defStyle): base(context, attrs, defStyle)
        {
            Initialize();
        }

        /// <summary>
        /// The JNI wrapping constructor does not call Initialize, unlike the other three.
        /// </summary>
        protected ImporterCompositionView(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        void Initialize()
        {
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            // The child container is disposed after the base view and the reference is cleared, so
            // a second Dispose does not touch it again.
            if(null != m_importerCompositionContainer)
            {
                m_importerCompositionContainer.Dispose();
                m_importerCompositionContainer = null;
            }
        }

        /// <summary>
        /// Does nothing before inflation. Calls should come in true/false pairs, because each true
        /// adds another LayoutChange handler.
        /// </summary>
        public void RegisterUIEventHandlers(bool register)
        {
            if (m_importerCompositionContainer != null)
            {
                if (register)
                    m_importerCompositionContainer.LayoutChange += CompositionContainer_LayoutChange;
                else
                    m_importerCompositionContainer.LayoutChange -= CompositionContainer_LayoutChange;
            }
        }

        public IVideoPlayerViewModel VideoPlayerViewModel
        {
            private get { return m_videoPlayerViewModel; }
            // The old view model is unsubscribed before the swap, so it stops calling this view.
            // Assigning null just detaches.
            set
            {
                if(null != m_videoPlayerViewModel)
                    m_videoPlayerViewModel.PropertyChanged -= OnVideoPlayerViewModelPropertyChanged;

                m_videoPlayerViewModel = value;

                if(null != m_videoPlayerViewModel)
                {
                    m_videoPlayerViewModel.PropertyChanged += OnVideoPlayerViewModelPropertyChanged;
                    // Pushes the current size at once instead of waiting for the next layout
                    // change.
                    UpdateViewPort();
                }
            }
        }

        protected override void OnFinishInflate()
        {
            base.OnFinishInflate();
            m_importerCompositionContainer = (ImporterCompositionContainer)FindViewById(Resource.Id.importerCompositionContainer);
        }

        public event CompositionContainerChangedHandler CompositionContainerChanged;
        public event InteractionContainerChangedHandler InteractionContainerChanged;
        public event AudioPlayerContainerChangedHandler AudioPlayerContainerChanged;

        public ICompositionContainer CompositionContainer
        {
            get { return m_importerCompositionContainer; }
            // Assignments are ignored; the value always comes from the inflated child.
            set { }
        }

        public IInteractionContainer InteractionContainer { get; set; }

        public IViewBoxManager ViewBoxManager
        {
            // Read through the current view model, so it is null while none is assigned.
            get { return (null != m_videoPlayerViewModel) ? m_videoPlayerViewModel.ViewBoxManager : null; }
            set { }
        }

        public IAudioPlayerContainer AudioPlayerContainer { get; set; }

        public void UpdateViewPort()
        {
            if (null == m_videoPlayerViewModel || null == m_importerCompositionContainer)
                return;

            // The port always starts at the origin and takes the container's pixel size, e.g.
            // 1080x608 gives Rect2(0, 0, 1080, 608). Before the first layout, both sizes may be 0.
            m_videoPlayerViewModel.ViewBoxManager.ViewPort = new Rect2(0d, 0d, m_importerCompositionContainer.Width, m_importerCompositionContainer.Height);
        }

        void OnVideoPlayerViewModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
        }

        void CompositionContainer_LayoutChange(object sender, View.LayoutChangeEventArgs e)
        {
            // Keeps the view port in step whenever the container is laid out again.
            UpdateViewPort();
        }
    }
}
