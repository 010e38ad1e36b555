using System;
using System.Collections.Generic;
using Renmevik.Common;
using Renmevik.Component.Media;
using Renmevik.Library.Base;
using Renmevik.Math;
using Renmevik.Model.Data;
using Renmevik.Model.Drawing;
using Renmevik.Model.Presenter;
using Renmevik.Model.Session;
using IDocument = Renmevik.Model.Drawing.IDocument;

namespace Renmevik.Component.MediaCore
{
	/// <summary>
	/// Represents a view in a section.
	/// </summary>
	public class VideoCompositionSectionView
	{
		/// <summary>
		/// Section view.
		/// </summary>
		private SectionView m_sectionView;

		/// <summary>
		/// Video node.
		/// </summary>
		private IVideoNode m_videoNode;

		/// <summary>
		/// Root node of what the player sees, starting from 0.
		/// </summary>
		private IFrame m_sectionViewWithVideoGroup;

		/// <summary>
		/// Proxy node in the segment inside the section.
		/// </summary>
		private IProxyNode m_sceneProxyNode;

		/// <summary>
		/// Group node containing the scene proxy node and the list of its sectors.
		/// </summary>
		private IGroup m_sceneProxyWithSegmentsGroup;

		/// <summary>
		/// Group node containing the list of the sectors.
		/// </summary>
		private IGroup m_sectorListGroup;


		/// <summary>
		/// Constructor.
		/// </summary>
		public VideoCompositionSectionView( SectionView sectionView )
		{
			m_sectionView = sectionView;
		}

		/// <summary>
		/// Video node.
		/// </summary>
		public IVideoNode VideoNode
		{
			get { return m_videoNode; }
			set { m_videoNode = value; }
		}

		/// <summary>
		/// Root node of what the player sees, starting from 0.
		/// </summary>
		public IFrame SectionViewWithVideoGroup
		{
			get { return m_sectionViewWithVideoGroup; }
			set { m_sectionViewWithVideoGroup = value; }
		}

		/// <summary>
		/// Proxy node in the segment inside the section.
		/// </summary>
		public IProxyNode SceneProxyNode
		{
			get { return m_sceneProxyNode; }
			set { m_sceneProxyNode = value; }
		}

		/// <summary>
		/// Group node containing the scene proxy node and the list of its sectors.
		/// </summary>
		public IGroup SceneProxyWithSegmentsGroup
		{
			get { return m_sceneProxyWithSegmentsGroup; }
			set { m_sceneProxyWithSegmentsGroup = value; }
		}


		/// <summary>
		/// Group node containing the list of the sectors.
		/// </summary>
		public virtual IGroup SectorListGroup
		{
			get { return m_sectorListGroup; }
			set { m_sectorListGroup = value; }
		}


		/// <summary>
		/// Group node containing the list of the sectors.
		/// </summary>
		public virtual IGroup SegmentListGroup
		{
			// Alias of SectorListGroup; both read and write the same field.
			get { return m_sectorListGroup; }
			set { m_sectorListGroup = value; }
		}


		/// <summary>
		/// ID of the video node, if any.
		/// </summary>
		public string VideoNodeId
		{
			get
			{
				// Throws if called before a video node has been set.
				return m_videoNode.Id;
			}
		}


		/// <summary>
		/// Create root nodes of what the player sees, starting from 0.
		/// </summary>
		public Rect2 CreateSectionViewWithVideoGroup
			(
			int sectionIndex, int viewIndex, 
			long sectionStart, long sectionEnd, 
			long sectionDurationForLiveReplay,
			TempNodeFlags tempFlags, 
			int recordingSceneIndex,
			IViewBoxManager viewBoxManager )
		{
			// Every view's local timeline starts at 0; only sectionEnd carries the length, and
			// placing the section in the playlist is left to the enclosing group.
			if ( sectionStart != 0 )
				throw new ArgumentException( "sceneStart == 0 expected" );

			SectionView sectionView = m_sectionView;
			long sectionDuration = sectionEnd - sectionStart;

			// Create root node of what the player sees, starting from 0
			var sectionViewWithVideoGroup = new Renmevik.Model.Drawing.Frame( );
			sectionViewWithVideoGroup.Start = sectionStart;
			sectionViewWithVideoGroup.End = sectionEnd;
			sectionViewWithVideoGroup.TempFlags |= tempFlags;
			// Only view 0 starts visible; SetViewConfiguration later decides which view is shown.
			sectionViewWithVideoGroup.IsVisible = ( viewIndex == 0 );

			m_sectionViewWithVideoGroup = sectionViewWithVideoGroup;

			// Update the scene view (useful when a session has a scene without any video)
			Rect2 videoNodeRect = UpdateSceneFrame( viewBoxManager, false, false );

			// MPEG-4 doesn't have to be rounded to frame boundaries; but let's assume we have FrameRate(mediaProperties)
			MediaProperties mediaProperties = sectionView.MediaProperties;
			var frameRate = new FrameRate( mediaProperties );
			double frameDuration = frameRate.AverageTimePerFrame;

			VideoOrientationEnum videoOrientation =
				VideoOrientation.GetVideoOrientationFromTransformedSize( mediaProperties.Width, mediaProperties.Height );

			IVideoNode lastVideoNode = new VideoNode( );
			// Example: at 25 fps, assuming a frame length of 400000 reference units, half a frame
			// is 200000 and is added to the cue-out below.
			long halfFrameDuration = (long) System.Math.Floor( frameDuration / 2.0 );
			lastVideoNode.CueIn = VideoPositionHelperBase.RoundVideoPosition( sectionView.CueIn,
				frameDuration, VideoPositionRoundingMode.Nearest );

			// Special case for immediate replays: use video file cue-in/out
			if ( m_sectionView.CueOut > 0L )
			{
				// Cue-out is rounded away from cue-in and then extended by half a frame, so the
				// last frame stays inside the range instead of being cut off at its start.
				lastVideoNode.CueOut = VideoPositionHelperBase.RoundVideoPosition( sectionView.CueOut,
				frameDuration, VideoPositionRoundingMode.Farthest ) + halfFrameDuration;

				lastVideoNode.MediaDuration = m_sectionView.MediaProperties.Duration;
			}
			else
			{
				// Without a file cue-out, the video spans the section's own cue range, with a
				// media duration equal to it.
				lastVideoNode.CueOut = sectionDurationForLiveReplay; // equal to the duration of the scene
				lastVideoNode.MediaDuration = sectionDurationForLiveReplay; // equal to the duration of the scene
			}

			long timeRangeDuration = lastVideoNode.CueOut - lastVideoNode.CueIn;
			long videoNodeDuration = timeRangeDuration;
			// A zero range is replaced by a 50 ms node so the video node never has zero length;
			// UpdateVideoNodeTimeRange does not apply this floor.
			if ( videoNodeDuration == 0 )
				videoNodeDuration = TimeConversion.SecondsToReferenceTime( 50.0 / 1000.0 );
		
			lastVideoNode.Start = 0L;
			lastVideoNode.End = lastVideoNode.Start + videoNodeDuration;
			lastVideoNode.IsMedialess = sectionView.IsMedialess;

			// Medialess nodes have null paths
			if ( sectionView.IsMedialess == true )
			{
				lastVideoNode.MediaPath = null;
				lastVideoNode.PreviewPath = null;
				lastVideoNode.PDPreviewPath = null;
				lastVideoNode.PreviewImagePath = null;
			}
			else
			{
				lastVideoNode.MediaPath = sectionView.MediaPath;
				lastVideoNode.PreviewPath = sectionView.PreviewPath;
				lastVideoNode.PDPreviewPath = sectionView.PDPreviewPath;
				lastVideoNode.PreviewImagePath = sectionView.ThumbnailPath;
			}

			// Source video node rectangle
			lastVideoNode.DestRect = new Rect2ConstData( videoNodeRect );

			// Frame rate and orientation
			lastVideoNode.FrameRateNumerator = frameRate.Numerator;
			lastVideoNode.FrameRateDenominator = frameRate.Denominator;
			lastVideoNode.FrameType = ( int ) mediaProperties.FrameType;
			lastVideoNode.PixelAspectRatio = mediaProperties.PixelAspectRatio;
			lastVideoNode.VideoOrientation = VideoOrientation.Convert( videoOrientation );

			// Add video node to root node
			sectionViewWithVideoGroup.AddChild( lastVideoNode );

			// Add proxy part
			var lastSceneGroup = new Group( );
			// The proxy group and its children span the section length, while the video node spans
			// the cue range; AddDuration extends both by the same amount.
			lastSceneGroup.Start = 0L;
			lastSceneGroup.End = sectionDuration;
			sectionViewWithVideoGroup.AddChild( lastSceneGroup );

			// Create proxy node and add it to the proxy node list
			IProxyNode lastSceneProxyNode = new ProxyNode( sectionView.DrawingDocument );
			lastSceneProxyNode.Start = 0L;
			lastSceneProxyNode.End = sectionDuration;
			lastSceneGroup.AddChild( lastSceneProxyNode );

			// Prepare proxy list and add it to the proxy node list
			var lastSceneProxiesGroup = new Group( );
			lastSceneProxiesGroup.Start = 0L;
			lastSceneProxiesGroup.End = sectionDuration;
			lastSceneGroup.AddChild( lastSceneProxiesGroup );

			// Store things
			VideoNode = lastVideoNode;
			// Stored only after the whole tree is built; AddDuration and UpdateSceneFrame assume
			// all of these are set.
			SceneProxyNode = lastSceneProxyNode;
			SceneProxyWithSegmentsGroup = lastSceneGroup;
			SectorListGroup = lastSceneProxiesGroup;

			return videoNodeRect;
		}

		/// <summary>
		/// Update duration of the video node time range only.
		/// </summary>
		public void UpdateVideoNodeTimeRange( long sectionDurationForLiveReplay )
		{
			// Recomputes only the cue range and the local start and end; the other nodes and the
			// frame rate are left as set at creation.
			IVideoNode lastVideoNode = VideoNode;
			var frameRate = new FrameRate( lastVideoNode.FrameRateNumerator, lastVideoNode.FrameRateDenominator );
			double frameDuration = frameRate.AverageTimePerFrame;

			long halfFrameDuration = (long) System.Math.Floor( frameDuration / 2.0 );
			lastVideoNode.CueIn = VideoPositionHelperBase.RoundVideoPosition( m_sectionView.CueIn,
				frameDuration, VideoPositionRoundingMode.Nearest );

			// Special case for immediate replays: use video file cue-in/out
			if ( m_sectionView.CueOut > 0L )
			{
				lastVideoNode.CueOut = VideoPositionHelperBase.RoundVideoPosition( m_sectionView.CueOut,
				frameDuration, VideoPositionRoundingMode.Farthest ) + halfFrameDuration;

				lastVideoNode.MediaDuration = m_sectionView.MediaProperties.Duration;
			}
			else
			{
				lastVideoNode.CueOut = sectionDurationForLiveReplay; // equal to the duration of the scene
				lastVideoNode.MediaDuration = sectionDurationForLiveReplay; // equal to the duration of the scene
			}

			long timeRangeDuration = lastVideoNode.CueOut - lastVideoNode.CueIn;

			lastVideoNode.Start = 0L;
			// Unlike creation, a zero cue range yields a zero-length video node here.
			lastVideoNode.End = lastVideoNode.Start + timeRangeDuration;
		}


		/// <summary>
		/// Add a duration to various durations.
		/// </summary>
		public void AddDuration( long deltaDuration )
		{
			// Update media properties
			MediaProperties mp = m_sectionView.MediaProperties;
			// A zero duration is left at zero rather than set to deltaDuration, so an unknown
			// duration stays unknown.
			if ( mp.Duration != 0L )
				mp.Duration += deltaDuration;

			// Update section view with video group (start and end)
			m_sectionViewWithVideoGroup.End += deltaDuration;

			// Update video node (start and end)
			// Note: this node has had its source time range updated before (in CreateSectionViewWithVideoGroup/UpdateVideoNodeTimeRange)
			m_videoNode.End += deltaDuration;

			// Update bottom group node (start and end)
			m_sceneProxyWithSegmentsGroup.End += deltaDuration;

			// Update proxy node
			m_sceneProxyNode.End += deltaDuration;

			// Update proxy group node (start and end)
			m_sectorListGroup.End += deltaDuration;
		}

		
		/// <summary>
		/// Update the specified scene frame. This procedure might involve 
		/// an update of the video node rect (necessary in the case where 
		/// the scene type changes).
		/// </summary>
		public Rect2 UpdateSceneFrame( IViewBoxManager viewBoxManager, bool forceUpdateSceneViewBox, bool updateVideoNodeRect )
		{
			// Compute viewing box    
			IDocument drawingDocument = m_sectionView.DrawingDocument;

			var viewbox = new Rect2( false );
			if ( drawingDocument != null )
				viewbox = drawingDocument.ViewBox;
			// A valid document view box wins unless forced; otherwise it is derived from the media
			// and written back, so later calls reuse it.
			if ( forceUpdateSceneViewBox || !viewbox.IsValid )
			{
				viewbox = ViewBoxHelper.ComputeViewBoxFromMediaProperties( m_sectionView.MediaProperties );
				if ( drawingDocument != null )
					drawingDocument.ViewBox = viewbox;
			}

			// Compute view port rectangle
			bool keepAR = ( viewBoxManager.StretchMode == StretchMode.Normal );
			var viewPort = viewbox.ScaleToFit( viewBoxManager.ViewBox0, keepAR );

			// Update section view with video group
			m_sectionViewWithVideoGroup.ViewPort = new Rect2ConstData( viewPort );
			m_sectionViewWithVideoGroup.ViewBox = new Rect2ConstData( viewbox );

			// Oftentimes done when the presenter shell is switched
			if ( updateVideoNodeRect )
			{
				// The video node's destination is the whole view box, matching how it is set at
				// creation.
				Rect2 source = viewbox;
				m_videoNode.DestRect = new Rect2ConstData( source );
			}

			return viewbox;
		}

		/// <summary>
		/// Update frame rate and orientation (when changing media file from disk).
		/// </summary>
		public void UpdateFrameRateAndOrientation()
		{
			// Frame rate
			var mp = m_sectionView.MediaProperties;
			m_videoNode.FrameRateNumerator = mp.FrameRateNumerator;
			m_videoNode.FrameRateDenominator = mp.FrameRateDenominator;

			// Orientation
			VideoOrientationEnum videoOrientation =
				VideoOrientation.GetVideoOrientationFromTransformedSize( mp.Width, mp.Height );
			m_videoNode.VideoOrientation = VideoOrientation.Convert( videoOrientation );
		}

		/// <summary>
		/// Update current drawing document.
		/// </summary>
		public void UpdateDrawingDocument( )
		{
			var oldScene = m_sceneProxyNode.Node;
			var newScene = m_sectionView.DrawingDocument;
			// Swapped before the visibility copy; when either document is null, the new one keeps
			// its own visibility.
			m_sceneProxyNode.Node = newScene;

			// Copy visibility status of the scene proxy node in the new drawing document as well
			// (so as to preserve previous visibility status when returning to the same view)
			if ( oldScene != null && newScene != null )
				newScene.IsVisible = oldScene.IsVisible;
		}

		/// <summary>
		/// Get view box of corresponding sector view.
		/// </summary>
		public Rect2 GetViewBox()
		{
			IDocument drawingDocument = m_sectionView.DrawingDocument;

			// Same view box rule as UpdateSceneFrame, except the document is never updated here.
			var viewbox = new Rect2( false );
			if ( drawingDocument != null )
				viewbox = drawingDocument.ViewBox;
			if ( !viewbox.IsValid )
			{
				viewbox = ViewBoxHelper.ComputeViewBoxFromMediaProperties( m_sectionView.MediaProperties );
			}

			return viewbox;
		}
	}

	/// <summary>
	/// Representation of a section for video compositions.
	/// </summary>
	public abstract class VideoCompositionSection
	{
		/// <summary>
		/// Valid index for current sector view.
		/// </summary>
		public static int DefaultViewIndex;

		/// <summary>
		/// Section in the presenter item.
		/// </summary>
		protected IPresenterItemSection m_section;

		/// <summary>
		/// Section index.
		/// </summary>
		protected int m_sectionIndex;

		/// <summary>
		/// Section index for recording (needed for immediate replays which are inserted as new sections).
		/// </summary>
		protected int m_recordingSectionIndex;

		/// <summary>
		/// Temporary node flags.
		/// </summary>
		protected TempNodeFlags m_tempFlags;

		/// <summary>
		/// Map of video composition section view indexed by view index.
		/// </summary>
		protected Dictionary<int, VideoCompositionSectionView> m_videoCompositionSectionViewMap;

		/// <summary>
		/// Group node containing the scene views of all view indices.
		/// </summary>
		protected Group m_sectionViewListGroup;

		/// <summary>
		/// Section duration.
		/// </summary>
		protected Int64 m_videoDuration;

		/// <summary>
		/// Minimum position for playing.
		/// </summary>
		protected Int64 m_cueIn;

		/// <summary>
		/// Maximum position for playing.
		/// </summary>
		protected Int64 m_cueOut;

		/// <summary>
		/// Minimum position for stepping.
		/// </summary>
		protected Int64 m_steppingCueIn;

		/// <summary>
		/// Maximum position for stepping.
		/// </summary>
		protected Int64 m_steppingCueOut;

		/// <summary>
		/// Section start in playlist's timeline.
		/// </summary>
		protected Int64 m_start;

		/// <summary>
		/// Section end in playlist's timeline.
		/// </summary>
		protected Int64 m_end;

		/// <summary>
		/// View configuration.
		/// </summary>
		private ViewConfiguration m_viewConfiguration;

		/// <summary>
		/// View box of the default view.
		/// </summary>
		protected Rect2 m_defaultViewBox = Rect2.Invalid();


		/// <summary>
		/// Constructor.
		/// </summary>
		public VideoCompositionSection( IPresenterItemSection section, int sectionIndex, int recordingSectionIndex, TempNodeFlags tempFlags )
		{
			m_section = section;
			m_sectionIndex = sectionIndex;
			m_recordingSectionIndex = recordingSectionIndex;
			m_tempFlags = tempFlags;

			m_videoDuration = 0L;
			// MinValue and MaxValue mean "no limit", so CueIn and CueOut fall back to the
			// section's own cues until a range is set.
			m_cueIn = long.MinValue;
			m_cueOut = long.MaxValue;
			m_steppingCueIn = long.MinValue;
			m_steppingCueOut = long.MaxValue;
			m_videoCompositionSectionViewMap = new Dictionary<int, VideoCompositionSectionView>( );
		}


		/// <summary>
		/// Returns a flag indicating if the duration can be changed by the given amount.
		/// </summary>
		public abstract bool CanAddDuration( long deltaDuration );

		/// <summary>
		/// Add a duration to the section.
		/// </summary>
		public abstract void AddDuration( long deltaDuration );

		/// <summary>
		/// Shift the section in the timeline.
		/// </summary>
		public abstract void Shift( long delta );

		/// <summary>
		/// Update the scene frames of the section.
		/// </summary>
		public abstract Rect2 UpdateSceneFrame( IViewBoxManager viewBoxManager, bool forceUpdateSceneViewBox, bool updateVideoNodeRect );

		/// <summary>
		/// Update frame rate and orientation.
		/// </summary>
		public abstract void UpdateFrameRateAndOrientation();

		/// <summary>
		/// Update the drawing document of the specified view.
		/// </summary>
		public abstract void UpdateViewDrawingDocument( int viewIndex );

		/// <summary>
		/// Update the drawing documents of all views.
		/// </summary>
		public abstract void UpdateAllViewDrawingDocuments();


		/// <summary>
		/// Section in the presenter item.
		/// </summary>
		public IPresenterItemSection Section
		{
			get { return m_section; }
		}

		/// <summary>
		/// Group node containing the sector views of all view indices.
		/// </summary>
		public Group SectionViewListGroup
		{
			get { return m_sectionViewListGroup; }
			set { m_sectionViewListGroup = value; }
		}


		///////////////////////////////////////////////////////////////////////////////////////
		// Playback and stepping.
		#region Playback and stepping

		/// <summary>
		/// Set play range.
		/// </summary>
		public void SetPlayRange( Int64 cueIn, Int64 cueOut )
		{
			m_cueIn = cueIn;
			m_cueOut = cueOut;
		}

		/// <summary>
		/// Reset play range.
		/// </summary>
		public void ResetPlayRange()
		{
			m_cueIn = long.MinValue;
			m_cueOut = long.MaxValue;
		}

		/// <summary>
		/// Set stepping range.
		/// </summary>
		public void SetSteppingRange( Int64 cueIn, Int64 cueOut )
		{
			m_steppingCueIn = cueIn;
			m_steppingCueOut = cueOut;
		}

		/// <summary>
		/// Reset stepping range.
		/// </summary>
		public void ResetSteppingRange()
		{
			m_steppingCueIn = long.MinValue;
			m_steppingCueOut = long.MaxValue;
		}


		/// <summary>
		/// Effective cue-in (minimum playing position).
		/// </summary>
		public Int64 CueIn
		{
			get
			{
				// The effective range is the intersection of the section cues and the set range;
				// it can be empty if they do not overlap.
				return System.Math.Max( m_section.CueIn, m_cueIn );
			}
		}

		/// <summary>
		/// Effective cue-out (maximum playing position).
		/// </summary>
		public Int64 CueOut
		{
			get
			{
				return System.Math.Min( m_section.CueOut, m_cueOut );
			}
		}

		/// <summary>
		/// Returns a flag indicating if the play range is valid.
		/// </summary>
		public bool IsPlayRangeValid
		{
			get
			{
				// Valid only when both ends were set; a range set to exactly MinValue or MaxValue
				// reads as unset.
				return ( m_cueIn != long.MinValue ) &&
					( m_cueOut != long.MaxValue );
			}
		}


		/// <summary>
		/// Effective stepping cue-in (minimum playing position).
		/// </summary>
		public Int64 SteppingCueIn
		{
			get
			{
				// Stepping limits combine with the section cues the same way as the play range,
				// independent of it.
				return System.Math.Max( m_section.CueIn, m_steppingCueIn );
			}
		}

		/// <summary>
		/// Effective stepping cue-out (maximum playing position).
		/// </summary>
		public Int64 SteppingCueOut
		{
			get
			{
				return System.Math.Min( m_section.CueOut, m_steppingCueOut );
			}
		}

		/// <summary>
		/// Returns a flag indicating if the stepping range is valid.
		/// </summary>
		public bool IsSteppingRangeValid
		{
			get
			{
				return ( m_steppingCueIn != long.MinValue ) && ( m_steppingCueOut != long.MaxValue );
			}
		}
		#endregion

		#region Clipping

		/// <summary>
		/// Clip playing range to the input interval.
		/// </summary>
		protected void ClipSegments()
		{
			// Clips to the section's own cues, so the cues themselves are never changed by this
			// call; only the sectors get clipped.
			ClipInterval( m_section.CueIn, m_section.CueOut );
		}

		/// <summary>
		/// Clip playing range to the input interval.
		/// </summary>
		protected void ClipInterval( Int64 pos0, Int64 pos1 )
		{
			// Check
			if ( pos0 >= pos1 ||
				m_section.CueIn >= m_section.CueOut )
			{
				throw new Exception( "VideoPlayerSection.ClipInterval(): invalid bounds/cues" );
			}

			// Give cue-out to first section
			if ( m_section.CueIn < pos0 )
				m_section.SetClippedCueIn( pos0 );

			// Give cue-in to final section
			if ( m_section.CueOut > pos1 )
				m_section.SetClippedCueOut( pos1 );

			// Clip associated synchro sectors
			m_section.ClipSectors();
		}
		#endregion
		#region Timeline


		/// <summary>
		/// Section start in playlist's timeline.
		/// </summary>
		public Int64 Start
		{
			get { return m_start; }
			set { m_start = value; }
		}

		/// <summary>
		/// Section end in playlist's timeline.
		/// </summary>
		public Int64 End
		{
			get { return m_end; }
			set { m_end = value; }
		}


		/// <summary>
		/// Create group node containing the sector views of all view indices.
		/// </summary>
		public void CreateSectionViewListGroup()
		{
			var videoCompositionSectionViewListGroup = new Group( );
			// Carries the playlist position; the per-view groups under it use local time starting
			// at 0.
			videoCompositionSectionViewListGroup.Start = m_start;
			videoCompositionSectionViewListGroup.End = m_end;

			m_sectionViewListGroup = videoCompositionSectionViewListGroup;
		}


		/// <summary>
		/// Add or update view scene views for this section.
		/// </summary>
		public Rect2 AddOrUpdateVideoCompositionSectionViews(
			IViewBoxManager viewBoxManager )
		{
			// Loop over section view
			var sectionViewMap = m_section.SectionViewMap;
			if ( sectionViewMap == null )
			{
				try
				{
					// Thrown and caught at once; the outcome is only the early return of the
					// current default view box.
					throw new Exception();
				}
				catch ( Exception )
				{ }
				return m_defaultViewBox;
			}

			// One range is shared by every view that has no file cue-out.
			long sectionDurationForLiveReplay = m_section.CueOut - m_section.CueIn;
			foreach ( var sectionViewKV in sectionViewMap )
			{
				int viewIndex = sectionViewKV.Key;
				var sectionView = sectionViewKV.Value;

				// Scene start and end
				long sectionViewDeltaStart = 0;
				// Despite its name this is the section length, passed as the end of the view's
				// local range.
				long sectionStart = m_end - m_start;

				VideoCompositionSectionView videoCompositionSectionView = null;
				if ( !m_videoCompositionSectionViewMap.TryGetValue( viewIndex, out videoCompositionSectionView ) )
				{
					videoCompositionSectionView = new VideoCompositionSectionView( sectionView );
					Rect2 viewBox = videoCompositionSectionView.CreateSectionViewWithVideoGroup(
						m_sectionIndex, viewIndex,
						sectionViewDeltaStart, sectionStart,
						sectionDurationForLiveReplay,
						m_tempFlags, m_recordingSectionIndex,
						viewBoxManager );

					// Requires CreateSectionViewListGroup to have run first, otherwise this throws
					// on a null group.
					m_sectionViewListGroup.AddChild( videoCompositionSectionView.SectionViewWithVideoGroup );

					m_videoCompositionSectionViewMap.Add( viewIndex, videoCompositionSectionView );

					// The default view box is captured only when the view is first created;
					// existing views do not refresh it.
					if ( viewIndex == DefaultViewIndex )
						m_defaultViewBox = viewBox;
				}
				else
				{
					// Update existing group node
					videoCompositionSectionView.UpdateVideoNodeTimeRange( sectionDurationForLiveReplay );
				}
			}

			return m_defaultViewBox;
		}

		/// <summary>
		/// Add a sector.
		/// </summary>
		public void AddOrUpdateVideoCompositionSectorView( VideoCompositionSector vcSector, int viewIndex )
		{
			// Proxies are attached only when the sector reports a newly created view, so updates
			// never add a duplicate child.
			bool added = vcSector.CreateOrUpdateVideoCompositionSectorView( viewIndex );

			if ( added )
			{
				VideoCompositionSectionView videoCompositionSectionView = null;
				if ( m_videoCompositionSectionViewMap.TryGetValue( viewIndex, out videoCompositionSectionView ) )
				{
					IProxyNode proxyNodeOfVideoCompositionSector = vcSector.GetSectorProxyNode( viewIndex );
					if ( proxyNodeOfVideoCompositionSector != null )
					{
						videoCompositionSectionView.SectorListGroup.AddChild( proxyNodeOfVideoCompositionSector );
					}
					else
					{
						try
						{
							throw new Exception();
						}
						catch ( Exception )
						{ }
					}
				}
				else
				{
					try
					{
						throw new Exception();
					}
					catch ( Exception )
					{ }
				}

			}

		}

		/// <summary>
		/// Add a sector.
		/// </summary>
		public void AddSector( VideoCompositionSector vcSector )
		{
			// Views without a proxy for this sector are skipped.
			foreach ( var videoCompositionSectionViewKV in m_videoCompositionSectionViewMap )
			{
				int viewIndex = videoCompositionSectionViewKV.Key;
				var videoCompositionSectionView = videoCompositionSectionViewKV.Value;

				IProxyNode proxyNodeOfVideoCompositionSector = vcSector.GetSectorProxyNode( viewIndex );
				if ( proxyNodeOfVideoCompositionSector != null )
				{
					videoCompositionSectionView.SectorListGroup.AddChild( proxyNodeOfVideoCompositionSector );
				}
			}
		}

		/// <summary>
		/// Remove a sector.
		/// </summary>
		public void RemoveSector( VideoCompositionSector vcSector )
		{
			foreach ( var videoCompositionSectionViewKV in m_videoCompositionSectionViewMap )
			{
				int viewIndex = videoCompositionSectionViewKV.Key;
				var videoCompositionSectionView = videoCompositionSectionViewKV.Value;

				IProxyNode proxyNodeOfVideoCompositionSector = vcSector.GetSectorProxyNode( viewIndex );
				if ( proxyNodeOfVideoCompositionSector != null )
				{
					videoCompositionSectionView.SectorListGroup.RemoveChild( proxyNodeOfVideoCompositionSector );
				}
			}
		}

		/// <summary>
		/// Move a sector.
		/// </summary>
		public void MoveSector( VideoCompositionSector vcSector, int newIndex )
		{
			foreach ( var videoCompositionSectionViewKV in m_videoCompositionSectionViewMap )
			{
				int viewIndex = videoCompositionSectionViewKV.Key;
				var videoCompositionSectionView = videoCompositionSectionViewKV.Value;

				IProxyNode proxyNodeOfVideoCompositionSector = vcSector.GetSectorProxyNode( viewIndex );
				if ( proxyNodeOfVideoCompositionSector != null )
				{
					// The same index is used in every view's sector list, so the lists stay in the
					// same order.
					videoCompositionSectionView.SectorListGroup.MoveChild( proxyNodeOfVideoCompositionSector, newIndex );
				}
			}
		}

		/// <summary>
		/// Apply last view configuration.
		/// </summary>
		public void ApplyLastViewConfiguration()
		{
			if ( m_viewConfiguration != null )
			{
				// Replays the stored copy, for example after views were added.
				SetViewConfiguration( m_viewConfiguration );
			}
		}

		/// <summary>
		/// Enable some view and disable the other ones. 
		/// </summary>
		public void SetViewConfiguration( ViewConfiguration viewConfiguration )
		{
			// View index to enable
			int enabledViewIndex = viewConfiguration.EnabledViewIndex;

			// Check if current view is ok
			if ( viewConfiguration.KeepCurrentViewEnabledIfNewViewIndexIsInvalid && 
				!m_videoCompositionSectionViewMap.ContainsKey( enabledViewIndex ) )
			{
				// Fallback view index is disabled: keep current view enabled
                if ( viewConfiguration.FallbackViewIndex < 0 )
				{
					// A negative fallback means leave the current views untouched, and the
					// configuration is not stored.
					return;
				}

				// Check if any view is enabled
				bool hasAnyViewEnabled = false;
				foreach ( var videoCompositionSectionViewKV in m_videoCompositionSectionViewMap )
				{
					var viewCompositionSectionView = videoCompositionSectionViewKV.Value;
					// Throws if a view was registered without a video node.
					if ( viewCompositionSectionView.VideoNode.IsEnabled )
					{
						hasAnyViewEnabled = true;
						break;
					}
				}

				// Case 1: fallback view index is enabled: keep current view enabled
				if ( hasAnyViewEnabled )
					return;

				// Case 2: no view is enabled: enable fallback view index
				enabledViewIndex = viewConfiguration.FallbackViewIndex;
			}

			// Case 3: current view enabled
			foreach ( var videoCompositionSectionViewKV in m_videoCompositionSectionViewMap )
			{
				int viewIndex = videoCompositionSectionViewKV.Key;
				var videoCompositionSectionView = videoCompositionSectionViewKV.Value;

				if ( viewIndex == enabledViewIndex )
				{
					videoCompositionSectionView.VideoNode.IsEnabled = true;
					// Enable and visibility are set together, so GetEnabledSectionViewIndex agrees
					// with what is shown.
					videoCompositionSectionView.SectionViewWithVideoGroup.IsVisible = true;
				}
				else
				{
					videoCompositionSectionView.VideoNode.IsEnabled = false;
					videoCompositionSectionView.SectionViewWithVideoGroup.IsVisible = false;
				}
			}

			// Store view configuration
			m_viewConfiguration = viewConfiguration.Clone();
		}

		/// <summary>
		/// Returns the enabled view index.
		/// </summary>
		public int GetEnabledSectionViewIndex()
		{
			// Returns the first enabled view in dictionary order; SetViewConfiguration leaves at
			// most one enabled.
			foreach ( var videoCompositionSectionViewKV in m_videoCompositionSectionViewMap )
			{
				int viewIndex = videoCompositionSectionViewKV.Key;
				var videoCompositionSectionView = videoCompositionSectionViewKV.Value;

				if ( videoCompositionSectionView.VideoNode.IsEnabled )
				{
					return viewIndex;
				}
			}

			// No view is enabled!
			return -1;
		}

		/// <summary>
		/// Return a document replicating the composition inside the section.
		/// </summary>
		public IDocument GetCompositionDrawingDocument( IPresenterItemSector sector, int viewIndex, bool absoluteTimeline )
		{
			// Get specified view
			VideoCompositionSectionView videoCompositionSectionView = null;

			if ( !m_videoCompositionSectionViewMap.TryGetValue( viewIndex, out videoCompositionSectionView ) )
			{
				try
				{
					throw new Exception();
				}
				catch ( Exception )
				{ }
				return null;
			}

			if ( videoCompositionSectionView.VideoNode == null )
			{
				try
				{
					throw new Exception();
				}
				catch ( Exception )
				{ }
				return null;
			}

			// Parent of document
			long offset = ( absoluteTimeline ? this.Start : 0L );
			Rect2 viewbox = videoCompositionSectionView.GetViewBox();

			IDocument document = new Renmevik.Model.Drawing.Document();

			// Video node: clone and shift
			IVideoNode videoNode = videoCompositionSectionView.VideoNode.Clone() as IVideoNode;
			// The clone is forced visible because the source may belong to a hidden view.
			videoNode.IsVisible = true;
			videoNode.Shift( offset );

			// Use destination rectangle from video
			Rect2 videoViewbox = videoNode.DestRect.GetValue( DataTime.Zero );
			// A mismatch is tolerated: the document still uses the view box, not the video's
			// rectangle.
			if ( videoViewbox != viewbox )
			{
				try
				{
					throw new Exception();
				}
				catch ( Exception )
				{ }
			}
			document.ViewBox = viewbox;

			// Add to document
			document.AddChild( videoNode );

			// Add document after clone (to keep a link)
			IDocument drawingDocument = sector.GetViewDrawingDocument( viewIndex );
			if ( drawingDocument != null )
			{
				// The sector document is cloned so shifting and visibility changes do not touch
				// the live scene.
				IDocument slice = drawingDocument.Clone() as IDocument;
				slice.IsVisible = true; // Works well with frameless output
				var proxyNodeOfVideoCompositionSector = new ProxyNode( slice );
				// The overlay spans the sector's cue range, then gets the same shift as the video.
				proxyNodeOfVideoCompositionSector.Start = sector.CueIn;
				proxyNodeOfVideoCompositionSector.End = sector.CueOut;
				proxyNodeOfVideoCompositionSector.Shift( offset );
				document.AddChild( proxyNodeOfVideoCompositionSector );
			}

			return document;
		}
		#endregion
	}
}
