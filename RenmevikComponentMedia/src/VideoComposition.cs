using System;
using System.Runtime.CompilerServices;
using Renmevik.Common;
using Renmevik.Math;
using Renmevik.Model.Presenter;
using Renmevik.Model.Data;
using Renmevik.Model.Drawing;
using Renmevik.Model.Session;
using Renmevik.Library.Base;
using System.Linq;
using IStoryboard = Renmevik.Model.Drawing.IStoryboard;
using IStoryboardItem = Renmevik.Model.Drawing.IStoryboardItem;
using StoryboardItem = Renmevik.Model.Drawing.StoryboardItem;

namespace Renmevik.Component.Media
{
	/// <summary>
	/// VideoComposition is composed of:
	/// - two videos (called "video tracks" or just "tracks" in the comments), displayed side by side.
	/// - one drawing group per video.
	/// 
	/// The timeline
	/// ============
	/// From the duration of both videos, the duration of the whole composition
	/// is computed (max*2 + min).
	/// The VideoComposition is responsible for computing the positions and the
	/// in/out points of each video.
	/// 
	/// The viewboxes
	/// ==============
	/// (1) The ViewBoxManager of the VideoComposition manages the ViewBox of the composition.
	/// (2) Each track has its own ViewBoxManager. These ViewBoxManagers are used to manage
	///        the zoom and the position of the tracks.
	/// </summary>
	public class VideoComposition : DisposableObject, IVideoComposition
	{
		protected IDirectStoryboard m_storyboard = null;
        protected int m_videoCount = 0;
        private FrameRate m_frameRate;
		protected IStoryboard m_storyboardNode = null;
        protected IStoryboardItem m_storyboardItemNode = null;
        protected IGroup[] m_drawingGroups = null;
        protected IViewBoxManager[] m_viewBoxManagers = null;
        protected IFrame[] m_videoFrames = null;
		protected IVideoNode[] m_videoNodes = null;
		protected Rect2[] m_videoSizeRects = null;
		protected MediaProperties[] m_mediaProperties = null;
		protected double[] m_initialZooms = null;
        protected bool[] m_viewBoxInitializeds = null;
		private IPresenterItemFactory m_presenterItemFactory = null;
		private IViewBoxManager m_viewBoxManager = null;
		private StretchMode m_stretchModeForInitialZoom;

        protected VideoComposition()
        {
            m_videoCount = 2;
            m_drawingGroups = new IGroup[m_videoCount];
            m_viewBoxManagers = new IViewBoxManager[m_videoCount];
            m_videoFrames = new IFrame[m_videoCount];
            m_videoNodes = new IVideoNode[m_videoCount];
            m_videoSizeRects = new Rect2[m_videoCount];
            m_mediaProperties = new MediaProperties[m_videoCount];
            m_initialZooms = new double[m_videoCount];
            m_viewBoxInitializeds = new bool[m_videoCount];
        }
        
		protected VideoComposition(IPresenterItemFactory presenterItemFactory, IViewBoxManager viewBoxManager, FrameRate frameRate, StretchMode stretchModeForInitialZoom) : this()
		{
			m_presenterItemFactory = presenterItemFactory;
			m_viewBoxManager = viewBoxManager;
			m_frameRate = frameRate;
			m_stretchModeForInitialZoom = stretchModeForInitialZoom;

			// The storyboard must be built first: it creates the track managers that
			// RegisterViewBoxManagerEvents subscribes to.
			CreateStoryboard();
			RegisterViewBoxManagerEvents();
		}

        override protected void DisposeDerived()
        {
			// Handlers are removed while the managers are still referenced. Setting them to null
			// first would leave the composition subscribed.
			UnregisterViewBoxManagerEvents();
			m_viewBoxManager = null;
			m_presenterItemFactory = null;
        }

		public virtual void DeepCopyTo(IVideoComposition videoComposition)
		{
			VideoComposition vc = (VideoComposition)videoComposition;

			vc.m_presenterItemFactory = m_presenterItemFactory;

			/// Deep copy the document
			vc.m_storyboard = m_presenterItemFactory.CreateDirectStoryboard(false);
			// This throws if the factory returns a document with no children, since child 0 is
			// expected to be the storyboard.
			if (m_storyboard.DrawingDocument == null || m_storyboard.DrawingDocument.Children.Count == 0)
			{
				throw new MediaComponentException("VideoComposition.DeepCopyTo: m_storyboard.DrawingDocument == null || m_storyboard.DrawingDocument.Children.Count == 0");
			}

			// Deep copy the viewbox of the document
			vc.m_storyboard.DrawingDocument.ViewBox = m_storyboard.DrawingDocument.ViewBox;

			vc.m_storyboardNode = vc.m_storyboard.DrawingDocument.Children[0] as IStoryboard;
			if (vc.m_storyboardNode == null)
			{
				throw new MediaComponentException("VideoComposition.DeepCopyTo: m_storyboard == null");
			}
			// Copying the storyboard node has to come before the children are read. The frames,
			// video nodes and groups are looked up by child index (frame 0 and 1, then node 0 and
			// group 1) in the copied tree, not taken from this instance.
			m_storyboardNode.DeepCopyTo(vc.m_storyboardNode);

			vc.m_videoCount = m_videoCount;
            vc.m_frameRate = m_frameRate;

            vc.m_storyboardItemNode = (IStoryboardItem)vc.m_storyboardNode.Children[0];
            for (int videoIndex = 0; videoIndex < m_videoCount; videoIndex++)
            {
                vc.m_videoFrames[videoIndex] = (IFrame)vc.m_storyboardItemNode.Children[videoIndex];
                vc.m_videoNodes[videoIndex] = (IVideoNode)vc.m_videoFrames[videoIndex].Children[0];
                vc.m_drawingGroups[videoIndex] = (IGroup)vc.m_videoFrames[videoIndex].Children[1];
                // Each track manager is cloned, so the copy zooms independently of this instance.
                // Events are not hooked up here; Clone does that after the copy.
                vc.m_viewBoxManagers[videoIndex] = (IViewBoxManager)m_viewBoxManagers[videoIndex].Clone();

                vc.m_videoSizeRects[videoIndex] = m_videoSizeRects[videoIndex];

                // Media properties are deep-copied into a new object. The video size rect and the
                // initialized flag are plain values, so they are assigned as is.
                vc.m_mediaProperties[videoIndex] = new MediaProperties();
                m_mediaProperties[videoIndex].DeepCopyTo(vc.m_mediaProperties[videoIndex]);

                vc.m_viewBoxInitializeds[videoIndex] = m_viewBoxInitializeds[videoIndex];
                vc.m_initialZooms[videoIndex] = m_initialZooms[videoIndex];
            }

            vc.m_viewBoxManager = (IViewBoxManager)m_viewBoxManager.Clone();

			Renmevik.Model.Presenter.IStoryboardItem storyboardItem = vc.m_storyboard.GetChild(0) as Renmevik.Model.Presenter.IStoryboardItem;
			storyboardItem.CueOut = vc.m_storyboardItemNode.End;
		}


		/// <summary>
		/// Clones the VideoComposition: one has to cast the returned value into a VideoComposition.
		/// </summary>
		/// <returns>The clone</returns>
		public virtual object Clone()
		{
			// The parameterless constructor only allocates the arrays; DeepCopyTo fills in
			// everything else. Events are registered last, once the cloned managers exist.
			VideoComposition clone = new VideoComposition();
			DeepCopyTo(clone);
			clone.RegisterViewBoxManagerEvents();
			return clone;
		}

		public void RegisterViewBoxManagerEvents()
		{
			m_viewBoxManager.ViewBoxChanged += new ViewBoxManagerChangedHandler(CompositionViewBoxManager_ViewBoxChanged);
            for (int videoIndex = 0; videoIndex < m_videoCount; videoIndex++)
            {
                m_viewBoxManagers[videoIndex].ViewBoxChanged += new ViewBoxManagerChangedHandler(TrackViewBoxManager_ViewBoxChanged);
			}
		}

        public void UnregisterViewBoxManagerEvents()
        {
			m_viewBoxManager.ViewBoxChanged -= new ViewBoxManagerChangedHandler(CompositionViewBoxManager_ViewBoxChanged);
            for (int videoIndex = 0; videoIndex < m_videoCount; videoIndex++)
            {
                m_viewBoxManagers[videoIndex].ViewBoxChanged -= new ViewBoxManagerChangedHandler(TrackViewBoxManager_ViewBoxChanged);
			}
		}


        #region Storyboard creation


        /// <summary>
        /// Create the storyboard.
        /// 
        /// The hierarchy of the storyboard is:
        ///
        /// (1) DrawingDocument
        ///  
        /// (2) IStoryboard
        ///
        /// (3)      IStoryboardItem
        ///          
        /// (4)                IFrame0       IFrame1
        /// 
        /// (5)                IVideoNode0   IVideoNode1
        ///                    IGroup0       IGroup1
        ///
        /// The video nodes and drawing groups are added when a video is set.
        /// </summary>
        protected void CreateStoryboard()
        {
			m_storyboard = m_presenterItemFactory.CreateDirectStoryboard(false);
			if (m_storyboard.DrawingDocument == null || m_storyboard.DrawingDocument.Children.Count == 0)
			{
				throw new MediaComponentException("VideoComposition.CreateStoryboard: m_storyboard.DrawingDocument == null || m_storyboard.DrawingDocument.Children.Count == 0");
			}
			m_storyboardNode = m_storyboard.DrawingDocument.Children[0] as IStoryboard;
			if (m_storyboardNode == null)
			{
				throw new MediaComponentException("VideoComposition.CreateStoryboard: m_storyboard == null");
			}

			/// Set viewports
			Rect2 viewPort = m_viewBoxManager.ViewPort;

			/// The VideoComposition is 16:9
			Rect2 originalViewBox = new Rect2(0, 0, 100, (100 * 9) / 16.0);

			Rect2 viewBox = originalViewBox;
			m_storyboard.DrawingDocument.ViewBox = viewBox;
			m_viewBoxManager.OriginalViewBox = viewBox;
			Rect2 storyboarViewPort = viewBox;
			Rect2 storyboarViewBox = viewBox;

			/// StoryboardItem
			IStoryboardItem storyboardItem = new StoryboardItem();
			storyboardItem.ViewPort = new Rect2ConstData(storyboarViewPort);
			storyboardItem.ViewBox = new Rect2ConstData(storyboarViewBox);
			m_storyboardNode.Start = 0;
			m_storyboardNode.End = 0;                /// Initial state, before the first call to UpdateTimeline()
			storyboardItem.Start = 0;                /// Initial state, before the first call to UpdateTimeline()
			storyboardItem.End = 0;
            m_storyboardItemNode = storyboardItem;


			double x = 0;
            for (int videoIndex = 0; videoIndex < m_videoCount; videoIndex++)
            {
				/// In the splitscreen, there are thus two video frames, side by side.
				IFrame videoFrame = new Frame();
				// Each frame takes half the width of the storyboard viewport. x moves by that
				// half, so track 1 starts at 50.
				Rect2 videoFrame_ViewPort = new Rect2(x, storyboarViewPort.P00.Y, storyboarViewPort.Width * 0.5, storyboarViewPort.Height);
				videoFrame.ViewPort = new Rect2ConstData(videoFrame_ViewPort);
                m_videoFrames[videoIndex] = videoFrame;
                storyboardItem.AddChild(videoFrame);


                // No media: have to give a default source rect because other functions depend on it
                /// Size of the video media...
				m_videoSizeRects[videoIndex] = Rect2.Invalid();

				/// The ViewBoxManager will be responsible for computing the ViewBox which is above the video
				IViewBoxManager viewBoxManager = new ViewBoxManager();
                m_viewBoxManagers[videoIndex] = viewBoxManager;

				/// next frame...
				x += storyboarViewPort.Width * 0.5;
            }

			// Set min/max zoom factors, apply layout and set the document's viewbox
			UpdateLayout(true, false, true);

			AddStoryboardItem(storyboardItem);
        }

        protected void AddStoryboardItem(IStoryboardItem storyboardItemNode)
        {
			m_storyboardNode.AddChild(storyboardItemNode);
        }

        #endregion  // Storyboard Creation

		#region Properties & Accessors
		public IPresenterItemDocument Document
		{
			get
			{
				return m_storyboard;
			}
		}

        public int VideoCount
        {
            get { return m_videoCount; }
        }

        public long Duration
        {
            get
            {
                // The duration is 0 until a storyboard exists. After that it is the storyboard
                // node's End - Start, which is 2*max + min once both videos are set.
                if (m_storyboard == null)
                {
                    return 0L;
                }
                long duration = m_storyboardNode.End - m_storyboardNode.Start;
                return duration;
            }
        }


        public FrameRate FrameRate
        {
            get
            {
                return m_frameRate;
            }
        }

        public IViewBoxManager ViewBoxManager
        {
            get
            {
                return m_viewBoxManager;
            }
        }

        public StretchMode StretchModeForInitialZoom
        {
            get { return m_stretchModeForInitialZoom; }
            set { m_stretchModeForInitialZoom = value; }
        }


        #endregion  // Properties & Accessors

        #region Video & Drawing Management

        /// Set the new source for this video.
        /// A new video node and a new drawing group are added to the video frame,
        /// then the timeline and the layout are updated.
        public void SetVideo(int videoIndex, string mediaPath, MediaProperties mediaProperties, long syncOffset)
        {
            if (videoIndex < 0 || videoIndex >= m_videoCount)
            {
                throw new MediaComponentException("VideoComposition.SetVideo: videoIndex < 0 || videoIndex >= m_videoCount");
            }

            IGroup drawingGroup = m_drawingGroups[videoIndex];

            /// Video size
            m_mediaProperties[videoIndex] = mediaProperties;

            /// Round duration according to the videocomposition's framerate
            long duration = VideoPositionHelper.RoundVideoPosition(mediaProperties.Duration, m_frameRate, VideoPositionRoundingMode.FloorFrame);

			FrameRate framerate = new FrameRate(mediaProperties);
			VideoOrientationEnum videoOrientation = VideoOrientation.GetVideoOrientationFromTransformedSize(mediaProperties.Width, mediaProperties.Height);

			/// Video node
			Rect2 videoSizeRect = ViewBoxHelper.ComputeViewBoxFromMediaProperties(mediaProperties);
            m_videoSizeRects[videoIndex] = videoSizeRect;
			IVideoNode videoNode = new VideoNode();
			videoNode.TempName = "videoNode" + videoIndex;
			videoNode.CueIn = 0;
			videoNode.CueOut = duration;
			videoNode.Start = 0;
			videoNode.End = duration;
			videoNode.IsMedialess = false;
			videoNode.MediaPath = mediaPath;
			videoNode.PreviewPath = null;
			videoNode.PDPreviewPath = null;
			videoNode.DestRect = new Rect2ConstData(videoSizeRect);
			videoNode.FrameRateNumerator = framerate.Numerator;
			videoNode.FrameRateDenominator = framerate.Denominator;
			videoNode.FrameType = (int)mediaProperties.FrameType;
			videoNode.PixelAspectRatio = mediaProperties.PixelAspectRatio;
			videoNode.VideoOrientation = VideoOrientation.Convert(videoOrientation);

            IGroup drawingObj = new Group();

			/// A video of only 1 sec with syncOffset of 10 sec should be part of the same composition
			/// as a video of 11 sec with syncOffset of 0 sec (given the same framerate, of course)
            long loadingOffset = -syncOffset;
			m_videoFrames[videoIndex].Start = loadingOffset;
			m_videoFrames[videoIndex].End = loadingOffset + duration;
			// Only the node end (the duration) is used here, not the frame end with its offset.
			// The storyboard end only grows in this call, and UpdateTimeline overwrites it once
			// both tracks are set.
			m_storyboardItemNode.End = System.Math.Max(m_storyboardItemNode.End, videoNode.End);
			m_storyboardNode.End = m_storyboardItemNode.End;

            // The child order is relied on by DeepCopyTo: the video node must be child 0 and the
            // drawing group child 1.
            m_videoFrames[videoIndex].AddChild(videoNode);
            m_videoFrames[videoIndex].AddChild(drawingObj);
			m_videoNodes[videoIndex] = videoNode;
			m_drawingGroups[videoIndex] = drawingObj;

			UpdateTimeline();
			UpdateLayout(true, false, true);

			// The presenter item's CueOut is kept equal to the storyboard item's end. It has to be
			// set after UpdateTimeline, which may have changed that end.
			Renmevik.Model.Presenter.IStoryboardItem storyboardItem = m_storyboard.GetChild(0) as Renmevik.Model.Presenter.IStoryboardItem;
			storyboardItem.CueOut = m_storyboardItemNode.End;
        }

        public IViewBoxManager GetViewBoxManager(int videoIndex)
        {
            if (videoIndex < 0 || videoIndex >= m_videoCount)
            {
                throw new MediaComponentException("VideoComposition.GetViewBoxManager: videoIndex < 0 || videoIndex >= m_videoCount");
            }
            return m_viewBoxManagers[videoIndex];
        }

		/// <summary>
		/// Shows a part of the composition.
		/// </summary>
		/// <param name="viewPort">The part of the composition in terms of ViewBox</param>
		public void SetViewPort(Rect2 viewPort)
		{
			// Handlers are detached while the viewport is set, so the ViewBoxChanged event of the
			// composition manager does not start a second UpdateLayout. The layout here is run
			// with the keep-visible option and without central borders.
			UnregisterViewBoxManagerEvents();
			m_viewBoxManager.ViewPort = viewPort;
			UpdateLayout(false, true, false);
			RegisterViewBoxManagerEvents();
		}

        public double GetInitialZoom(int videoIndex)
        {
            if (videoIndex < 0 || videoIndex >= m_videoCount)
            {
                // This returns the fit zoom stored by the last UpdateLayout, or 0 if the track
                // never had valid media laid out.
                throw new MediaComponentException("VideoComposition.GetZoom200: videoIndex < 0 || videoIndex >= m_videoCount");
            }

            return m_initialZooms[videoIndex];
        }

        public IGroup GetDrawingGroup(int videoIndex)
        {
            if (videoIndex < 0 || videoIndex >= m_videoCount)
            {
                throw new MediaComponentException("VideoComposition.GetDrawingGroup: videoIndex < 0 || videoIndex >= m_videoCount");
            }
            return m_drawingGroups[videoIndex];
        }

        public bool IsVideoSet(int videoIndex)
        {
            if (videoIndex < 0 || videoIndex >= m_videoCount)
            {
                throw new MediaComponentException("VideoComposition.IsVideoSet: videoIndex < 0 || videoIndex >= m_videoCount");
            }

            // A track counts as set once SetVideo has stored its video node.
            return m_videoNodes[videoIndex] != null;
        }


        /// <summary>
        /// Sets the time range of a video (in the composition's timeline).
        /// Both the drawing and the media are in this time range: consequently, they
        /// should be in sync with one another.
        /// </summary>
        /// <param name="videoIndex">videoIndex: index of the edited video</param>
        /// <param name="start">in time (in the compo's coordinates)</param>
        /// <param name="end">out time (in the compo's coordinates)</param>
        /// <param name="cueIn">media in point (in the media's coordinates)</param>
        /// <param name="cueOut">media out point (in the media's coordinates)</param>
        /// <param name="minOverlapDuration"></param>
        /// We need minOverlapDuration in splitscreen composition because:
        /// (1) The min resource duration is not large enough if we want the clips to slide over one another
        /// (2) The user clicks is the middle of the first video, drag it slightly to the right, and it should
        ///		stop slightly before the end of the second video
        public void SetTime(int videoIndex, long start, long end, long cueIn, long cueOut, long minOverlapDuration)
        {
            if (videoIndex < 0 || videoIndex >= m_videoCount)
            {
                throw new MediaComponentException("VideoComposition.SetTime: videoIndex < 0 || videoIndex >= m_videoCount");
            }
            // The frame's time span and the media span must have equal length, because playback
            // here has no speed change. The drawing group shares this span and therefore stays in
            // sync with the media.
            if ((end - start) != (cueOut - cueIn))
            {
                throw new MediaComponentException("VideoComposition.SetTime: end - start != cueOut - cueIn");
            }
            if (!IsVideoSet(videoIndex))
            {
                throw new MediaComponentException("VideoComposition.SetTime: !IsVideoSet(videoIndex)");
            }


            long duration = end - start;
			VideoPositionRoundingMode veryGoodRounding = VideoPositionRoundingMode.RoundToClosestFrame;

			// A negative start is moved to 0 and the duration is kept. This happens before the
			// overlap and storyboard clamps, which can move the start again.
			if (start < 0)
            {
				start = 0;
                end = duration;
			}

			// A non-negative minOverlapDuration turns on the overlap rule against the other track
			// (index 1 - videoIndex). The moved clip may start no later than the other clip's end
			// minus the overlap, and may end no earlier than the other clip's start plus the
			// overlap. Example: the other frame spans 100..500 and the overlap is 50, so start is
			// capped at 450 and end is floored at 150. A negative value skips this rule.
			if (minOverlapDuration >= 0)         /// Splitscreen
            {
                /// Apply minOverlapDuration:
                long videoFrameStart = m_videoFrames[1 - videoIndex].Start;
                long videoFrameEnd = m_videoFrames[1 - videoIndex].End;
                long maxVideoFrameStart = videoFrameEnd - minOverlapDuration;
                long minVideoFrameEnd = videoFrameStart + minOverlapDuration;
                // Only one side is corrected. If the clip is longer than the other clip's span
                // minus twice the overlap, both limits can apply, and the start limit wins. Each
                // branch moves the other bound so that end - start stays equal to cueOut - cueIn.
                if (start > maxVideoFrameStart)
                {
                    start = maxVideoFrameStart;
                    end = start + duration;					/// Keep same duration as cueIn - cueOut
                }
                else if (end < minVideoFrameEnd)
                {
                    end = minVideoFrameEnd;
                    start = end - duration;					/// Keep same duration as cueIn - cueOut
                }
            }

			/// Start can be > 0 if splitscreen. Hence the two separate tests.
			if (start < m_storyboardNode.Start)
			{
				start = m_storyboardNode.Start;
				end = start + duration;
			}
			else if (end > m_storyboardNode.End)
			{
				end = m_storyboardNode.End;
				start = end - duration;
			}
			// Only start is snapped to the closest frame. end is rebuilt from the unrounded
			// duration, so the frame keeps exactly the media length given by cueIn and cueOut.
			start = VideoPositionHelper.RoundVideoPosition(start, m_frameRate, veryGoodRounding);
			end = start + duration;

            m_videoFrames[videoIndex].Start = start;
            m_videoFrames[videoIndex].End = end;
            
            // The node always runs from 0 to duration, relative to its frame. The composition
            // position lives only on the frame's Start and End.
            m_videoNodes[videoIndex].Start = 0;
			m_videoNodes[videoIndex].End = duration;
			m_videoNodes[videoIndex].CueIn = cueIn;
			m_videoNodes[videoIndex].CueOut = cueOut;
        }


		public void GetTime(int videoIndex, out long start, out long end, out long cueIn, out long cueOut)
        {
            if (videoIndex < 0 || videoIndex >= m_videoCount)
            {
                throw new MediaComponentException("VideoComposition.GetTime: videoIndex < 0 || videoIndex >= m_videoCount");
            }

            // A track with no video yields all zeros instead of throwing.
            if (!IsVideoSet(videoIndex))
            {
                start = 0;
                end = 0;
                cueIn = 0;
                cueOut = 0;
                return;
            }

            start = m_videoFrames[videoIndex].Start;
            end = m_videoFrames[videoIndex].End;
            cueIn = m_videoNodes[videoIndex].CueIn;
            cueOut = m_videoNodes[videoIndex].CueOut;
        }

		public MediaProperties GetMediaProperties(int videoIndex)
		{
            if (videoIndex < 0 || videoIndex >= m_videoCount)
            {
                throw new MediaComponentException("VideoComposition.GetMediaProperties: videoIndex < 0 || videoIndex >= m_videoCount");
            }

			if (!IsVideoSet(videoIndex))
			{
                throw new MediaComponentException("VideoComposition.GetMediaProperties: !IsVideoSet(videoIndex)");
			}

			return m_mediaProperties[videoIndex];
		}

		private void UpdateTimeline()
        {
            // The timeline is only laid out once both tracks have a video. Until then the
            // storyboard end is just the longest node end, as set in SetVideo.
            if (m_videoNodes[0] != null && m_videoNodes[1] != null)
            {
                long dur0 = m_videoNodes[0].Duration;
				long dur1 = m_videoNodes[1].Duration;

                long durMax = System.Math.Max(dur0, dur1);
                long durMin = System.Math.Min(dur0, dur1);
				// Both frames move forward by the longer duration, snapped to the closest frame.
				// This leaves a leading stretch before either clip, as the comment below says.
				long shift = VideoPositionHelper.RoundVideoPosition(durMax, m_frameRate, VideoPositionRoundingMode.RoundToClosestFrame);
				long fastShift = VideoPositionHelper.RoundVideoPosition(durMax, m_frameRate, VideoPositionRoundingMode.FloorFrame);
				// Leading black and 2 video positions in the timeline
				m_videoFrames[0].Shift(shift);
				m_videoFrames[1].Shift(shift);
				// The total is 2*max + min. Example: tracks of 10 s and 4 s give 24 s, a 10 s
				// lead-in, then room for the clips to slide past each other. The durations are not
				// snapped here, only the shift is.
				long duration = 2 * durMax + durMin;
                m_storyboardItemNode.End = duration;
                m_storyboardNode.End = duration;
            }
        }

        #endregion  // Video & Drawing Management

        #region ViewBox management

        private void Log(string s)
		{
			Logger.Log(s);
		}

        /// <summary>
        /// Apply the horizontal- or vertical- layout, set videoFrames' ViewPort, ViewBox and ClipViewPort, the zooms/positions of the ViewBoxManagers and the min/max zoom factors
        /// of the ViewBoxManagers.
        /// </summary>
        /// <param name="bInitialLayout">True if the initial zoom of the tracks must be applied.</param>
		/// <param name="bEntireVisiblePartOfOriginalViewBoxMustRemainVisible">if true, and if a ViewBox0 is modified, then the zoom factor will
		///		be modified so that the entire visible part of the original ViewBox would remain visible. </param>
        /// <param name="bAllowCentralBlackBorders">If false, the videos are shifted so that no black border appears
        ///		between the two videos.</param>
        private void UpdateLayout(bool bInitialLayout, bool bEntireVisiblePartOfOriginalViewBoxMustRemainVisible, bool bAllowCentralBlackBorders)
        {
            /// Zoom factors of the composition's viewbox
			Log("======================================================");
			Log("m_viewBoxManager.OriginalViewBox=" + m_viewBoxManager.OriginalViewBox.ToString());
			Log("m_viewBoxManager.ViewPort=" + m_viewBoxManager.ViewPort.ToString());
			Log("m_viewBoxManager.ViewBox0=" + m_viewBoxManager.ViewBox0.ToString());
			Log("m_viewBoxManager.ViewBox=" + m_viewBoxManager.ViewBox.ToString());
			Log("m_viewBoxManager.ZoomFactor=" + m_viewBoxManager.ZoomFactor.ToString());
			Log("m_viewBoxManager.xMinZoomFactor=" + (m_viewBoxManager.ViewBox0.Width / m_viewBoxManager.OriginalViewBox.Width).ToString());
			Log("m_viewBoxManager.yMinZoomFactor=" + (m_viewBoxManager.ViewBox0.Height / m_viewBoxManager.OriginalViewBox.Height).ToString());
			Log("m_viewBoxManager.StretchMode=" + m_viewBoxManager.StretchMode.ToString());
			Log("m_storyboard.DrawingDocument.ViewBox=" + m_storyboard.DrawingDocument.ViewBox.ToString());
			Log("m_storyboardItemNode.ViewPort=" + m_storyboardItemNode.ViewPort?.ToString());
			Log("m_storyboardItemNode.ViewBox=" + m_storyboardItemNode.ViewBox?.ToString());

			/// Actual rectangle where the videos will be drawn
			Rect2 videoFrameRect = m_viewBoxManager.ViewBox;

			/// This is the P00 of the ViewBox of the videoframes, which will be copied to the different frames
			Vector2 pos = videoFrameRect.P00;

			/// Split the rectangle in two halves, along its longest side
			bool bVideosAreArrangedVertically = true;
			Vector2 size;
			Vector2 offset;
			if (videoFrameRect.Width > videoFrameRect.Height)
			{
				bVideosAreArrangedVertically = true;
				size = videoFrameRect.Size.Scale(0.5, 1);
				offset = new Vector2(size.X, 0);             //  Frame size + no spacing
			}
			else
			{
				bVideosAreArrangedVertically = false;
				size = videoFrameRect.Size.Scale(1, 0.5);
				offset = new Vector2(0, size.Y);              /// Frame size + no spacing
			}

			for (int videoIndex = 0; videoIndex < m_videoCount; videoIndex++)
			{
				Log("-- Video " + videoIndex.ToString());
				// A track with no media keeps Rect2.Invalid and gets no viewport or zoom. pos
				// still advances after the if, so track 1 always gets the second half.
				if (m_videoSizeRects[videoIndex].IsValid == false)          // No media: fill available space
				{
					// Intentionally do not set min/max/actual zoomfactor
				}
				else
				{
					// Global viewport of the videoframes.
					Rect2 frameViewPort = new Rect2(pos, pos + size);

					IFrame videoFrame = m_videoFrames[videoIndex];
					videoFrame.ViewPort = new Rect2ConstData(frameViewPort);

					// Set position and zoom factors so that the media fits into the full frame.
					IViewBoxManager viewBoxManager = m_viewBoxManagers[videoIndex];
					// This must be captured before ViewPort and OriginalViewBox change, so the old
					// visible part of the media can be compared afterwards.
					Rect2 oldIntersection = Rect2.Intersection(viewBoxManager.OriginalViewBox, viewBoxManager.ViewBox);

					// Free constraint mode is held from here until EndViewBoxConstraintMode. The
					// manager is then not constrained while the viewport, original box, zoom and
					// shift are changed one after another.
					viewBoxManager.BeginViewBoxConstraintMode(ViewBoxConstraintMode.Free);
					viewBoxManager.ViewPort = frameViewPort;

					Rect2 videoSizeRect = m_videoSizeRects[videoIndex];
					viewBoxManager.OriginalViewBox = videoSizeRect;				// Sets ZoomFactor to 1
					
					// minZoom is the zoom at which the whole media fits into ViewBox0. Example:
					// media 200 wide that fits at width 100 gives 0.5.
					Rect2 newViewBox0 = videoSizeRect.ScaleToFit(viewBoxManager.ViewBox0, false);
					double minZoom = newViewBox0.Width / videoSizeRect.Width;
					// The initial zoom is applied on a full layout, or on a track whose view box
					// was never set. The flag is only set when minZoom is positive, so a
					// degenerate fit is tried again on the next layout.
					if (bInitialLayout || !m_viewBoxInitializeds[videoIndex])
					{
                        if (minZoom > 0)
                        {
                            if (m_stretchModeForInitialZoom == StretchMode.None)
                            {
                                viewBoxManager.SetZoom(videoSizeRect.Center, 1.0, true);
                            }
                            else
                            {
                                viewBoxManager.SetZoom(videoSizeRect.Center, minZoom, true);
                            }
                            m_viewBoxInitializeds[videoIndex] = true;
                        }
					}

					m_initialZooms[videoIndex] = minZoom;
					// If part of what was visible before is now cut off, the zoom is divided by
					// the fit scale so that the old visible area fits again. Example: a fit scale
					// of 0.8 turns zoom 2 into 2.5.
					if (bEntireVisiblePartOfOriginalViewBoxMustRemainVisible)
					{
						Rect2 newIntersection = Rect2.Intersection(viewBoxManager.OriginalViewBox, viewBoxManager.ViewBox);
						Rect2 actualIntersetion = Rect2.Intersection(oldIntersection, newIntersection);
						if (actualIntersetion != oldIntersection)
						{
							Rect2 scaleRect = newIntersection.ScaleToFit(oldIntersection, false);
							double actualScaleX = scaleRect.Width / newIntersection.Width;
							viewBoxManager.ZoomFactor = viewBoxManager.ZoomFactor / actualScaleX;
						}
					}

					// The shift goes toward the seam between the two halves. Track 0 is moved so
					// that its far edge (right or bottom) lies on the media, and track 1 so that
					// its near edge (left or top) does. Black space left inside the view box then
					// appears on the outer sides, not in the middle.
					if (!bAllowCentralBlackBorders)
					{
						Rect2 validRect = Rect2.Intersection(viewBoxManager.OriginalViewBox, viewBoxManager.ViewBox);
						Vector2 delta = new Vector2(0, 0);
						if (videoIndex == 0)
						{
							if (bVideosAreArrangedVertically)
							{
								if (viewBoxManager.ViewBox.P10.X > validRect.P10.X)
								{
									delta.X = viewBoxManager.ViewBox.P10.X - validRect.P10.X;
								}
							}
							else
							{
								if (viewBoxManager.ViewBox.P01.Y > validRect.P01.Y)
								{
									delta.Y = viewBoxManager.ViewBox.P01.Y - validRect.P01.Y;
								}
							}
						}
						else
						{
							if (bVideosAreArrangedVertically)
							{
								if (viewBoxManager.ViewBox.P00.X < validRect.P00.X)
								{
									delta.X = viewBoxManager.ViewBox.P00.X - validRect.P00.X;
								}
							}
							else
							{
								if (viewBoxManager.ViewBox.P00.Y < validRect.P00.Y)
								{
									delta.Y = viewBoxManager.ViewBox.P00.Y - validRect.P00.Y;
								}
							}
						}
						viewBoxManager.Shift(-delta, true);
					}

					Rect2 newViewBox = viewBoxManager.ViewBox;

					viewBoxManager.EndViewBoxConstraintMode(ViewBoxConstraintMode.Free);

					// The frame reads the view box after the shift and before Free mode ends, as
					// the constraint would centre a box wider than the media again.
					// Its viewport and clip viewport are both the half of the composition.
					videoFrame.ViewBox = new Rect2ConstData(newViewBox);
					videoFrame.ClipViewPort = new Rect2ConstData(frameViewPort);
					Log("videoFrame.ViewPort=" + videoFrame.ViewPort?.ToString());
					Log("videoFrame.ViewBox=" + videoFrame.ViewBox?.ToString());

					IVideoNode videoNode = m_videoNodes[videoIndex];
					Log("videoNode.DestRect=" + (videoNode != null ? videoNode.DestRect.ToString() : "null"));
				}
				pos += offset;
			}
			Log("======================================================");
		}
		
        /// <summary>
        /// The VideoComposition's ViewBox Manager has modified its ViewBox:
        /// the layout of the tracks is updated accordingly.
        /// </summary>
        private void CompositionViewBoxManager_ViewBoxChanged(IViewBoxManager sender)
        {
            // Any change of the composition view box redoes the track layout. This is not an
            // initial layout, and central black borders are allowed.
            UpdateLayout(false, false, true);
        }

        private void TrackViewBoxManager_ViewBoxChanged(IViewBoxManager sender)
        {
            // Only the track whose manager raised the event is refreshed.
            for (int videoIndex = 0; videoIndex < m_videoCount; videoIndex++)
            {
                if (sender == m_viewBoxManagers[videoIndex])
                {
                    UpdateVideoFrame(videoIndex);
                }
            }
        }

		/// <summary>
		/// Updates the ViewBox of a frame above its video media.
		/// </summary>
		private void UpdateVideoFrame(int videoIndex)
		{
			Rect2 viewPort = m_viewBoxManagers[videoIndex].ViewPort;
			m_videoFrames[videoIndex].ViewPort = new Rect2ConstData(viewPort);
			m_videoFrames[videoIndex].ClipViewPort = new Rect2ConstData(viewPort);
			Rect2 viewBox = m_viewBoxManagers[videoIndex].ViewBox;
			m_videoFrames[videoIndex].ViewBox = new Rect2ConstData(viewBox);
		}


        #endregion  // ViewBox management


        #region Static Functions for Composition Creation & IO

        /// <summary>
		/// Given two videos, create a SplitScreen composition.
		/// Note: The viewboxManager's ViewPort is already initialized.
		/// </summary>
		/// <param name="presenterItemFactory">Factory used to create the storyboard</param>
		/// <param name="viewBoxManager">ViewBoxManager of the composition</param>
		/// <param name="frameRate">framerate used to snap on</param>
		/// <param name="stretchModeForInitialZoom">Stretch mode used for the initial zoom of the videos</param>
		/// <returns>The composition</returns>
		public static IVideoComposition CreateSplitScreenComposition(IPresenterItemFactory presenterItemFactory, IViewBoxManager viewBoxManager, string mediaPath0, MediaProperties mediaProperties0, long syncOffset0, string mediaPath1, MediaProperties mediaProperties1, long syncOffset1, FrameRate frameRate, StretchMode stretchModeForInitialZoom)
		{
			IVideoComposition videoComposition = new VideoComposition(presenterItemFactory, viewBoxManager, frameRate, stretchModeForInitialZoom);
			// A track is only loaded when both its path and its properties are given. Otherwise
			// that track stays empty and the composition timeline is not laid out.
			if (mediaPath0 != null && mediaProperties0 != null)
			{
				videoComposition.SetVideo(0, mediaPath0, mediaProperties0, syncOffset0);
			}
			if (mediaPath1 != null && mediaProperties1 != null)
			{
				videoComposition.SetVideo(1, mediaPath1, mediaProperties1, syncOffset1);
			}

			return videoComposition;
		}

		#endregion  // Composition Factory
	}

    /// <summary>
    /// Event arguments for video events.
    /// </summary>
    public class VideoEventArgs : System.EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <c>VideoEventArgs</c> class.
        /// </summary>
        public VideoEventArgs()
        { }
    }

    /// <summary>
    /// Event arguments for video framework error event.
    /// </summary>
    public class VideoExceptionEventArgs : VideoEventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <c>VideoExceptionEventArgs</c> class.
        /// </summary>
        public VideoExceptionEventArgs()
        {
            this.ErrorException = null;
            this.ShouldRetry = false;
            this.RecoveryAction = null;
            // By default the source is reset on recovery and no retry is asked for; handlers
            // change these flags.
            this.ShouldResetSource = true;
        }

        /// <summary>
        /// Gets or sets the exception that caused the framework to fail.
        /// </summary>
        public System.Exception ErrorException { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the framework should retry after succesfully being recovered.
        /// </summary>
        public bool ShouldRetry { get; set; }

        /// <summary>
        /// Gets or sets a function to use for recovery in a failure.
        /// </summary>
        public MediaFailedRecoveryHandler RecoveryAction { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the media should be 
        /// resubmitted for playback upon recovery.
        /// </summary>
        public bool ShouldResetSource { get; set; }
    }

    /// <summary>
    /// Event arguments for when the duration of a video node is changing
    /// </summary>
    public class VideoDurationChangedEventArgs : VideoEventArgs
    {
        #region Properties
        /// <summary>
        /// Gets or sets the id of the video node being changed
        /// </summary>
        public string VideoNodeId { get; set; }

        /// <summary>
        /// Gets or sets the old duration of the video node
        /// </summary>
        public long OldDuration { get; set; }

        /// <summary>
        /// Gets or sets the new duration of the video node
        /// </summary>
        public long NewDuration { get; set; }

        /// <summary>
        /// Gets or sets the video truncation
        /// </summary>
        public long VideoTruncation { get; set; }
        #endregion

        /// <summary>
        /// Initializes a new instance of the <c>VideoDurationChangedEventArgs</c> class.
        /// </summary>
        public VideoDurationChangedEventArgs() { }
    }
}
