/*
 * Builds and edits a storyboard presentation assembled from video segments, and keeps an attached
 * video player showing it while active. The container is a temporary match whose drawing document
 * holds one storyboard node; each storyboard item wraps a video node that points at a copy of the
 * source segment, stored in a per-source scene of the container. Public methods pass the current
 * container to private overloads of the same name, then, when active, move the player to the
 * affected section and repaint. ClearDocument, OpenDocument and LoadDocument replace both the
 * container and the presenter storyboard, and reopen the player if active. Stillshots add a
 * zero-length segment with a generated line drawing to the scene, plus a sector node under the
 * item that covers the chosen position.
 */
using Renmevik.Component.Media;
using Renmevik.Library.Base;
using Renmevik.Math;
using Renmevik.Model.Data;
using Renmevik.Model.Drawing;
using Renmevik.Model.Presenter;
using Renmevik.Model.Session;
using Renmevik.ViewModel.Media;
using Renmevik.Common;
using System;
using IStoryboard = Renmevik.Model.Drawing.IStoryboard;
using IStoryboardItem = Renmevik.Model.Drawing.IStoryboardItem;
using IDocument = Renmevik.Model.Drawing.IDocument;

namespace Renmevik.ViewModel.Tagger
{
	/// <summary>
	/// The private helpers expect Children[0] of the container's drawing document to be the
	/// storyboard node, as CreateContainer builds it, and throw otherwise.
	/// </summary>
	public class StoryboardViewModel : DisposableObject, IStoryboardViewModel
	{
		/// <summary>
		/// These counters are static, so all instances share them; each created container, scene or
		/// stillshot uses the current value for its name or id, and the counter is then
		/// incremented.
		/// </summary>
		static long g_nextMatchId = 1700000000;
		static long g_nextSceneId = 1800000000;
		static long g_nextSegmentId = 1900000000;
		/// <summary>
		/// One shared generator supplies the random B component in AddDrawing.
		/// </summary>
		static System.Random g_random = new System.Random ();

		// Constructor
		public StoryboardViewModel (IVideoPlayerViewModel videoPlayerViewModel, IPresenterContext presenterContext)
		{
			m_videoPlayerViewModel = videoPlayerViewModel;
			m_presenterContext = presenterContext;
			// m_isActive is false when ClearDocument runs, so construction builds an empty
			// container and storyboard without opening anything in the player.
			m_isActive = false;
			ClearDocument ();
		}

		// Overloaded methods
		protected override void DisposeDerived ()
		{
		}

		// IStoryboardViewModel
		public IPresenterItemMatch Container
		{
			get
			{
				return m_storyboardContainer;
			}
		}
		public Renmevik.Model.Presenter.IStoryboard Storyboard
		{
			get
			{
				return m_storyboard;
			}
		}
		public void Activate (bool activate)
		{
			// Calls that repeat the current state return early, so the player is opened or closed
			// only when the state changes.
			if (activate == m_isActive)
				return;
			m_isActive = activate;
			// Deactivating, or activating with no storyboard, closes the player document.
			if (m_isActive && m_storyboard != null)
				m_videoPlayerViewModel.OpenDocument (m_storyboard, m_storyboard.ContentReference, PlayModeEnum.DrawingDocument);
			else
				m_videoPlayerViewModel.CloseDocument ();
		}
		public bool CanActivate
		{
			get
			{
				// Activation is offered only while inactive and only when the presenter storyboard
				// has at least one child.
				return ! m_isActive && m_storyboard != null && m_storyboard.GetChildCount () > 0;
			}
		}
		public void OpenDocument (IPresenterItemMatch container)
		{
			m_storyboardContainer = container;
			IPresenterItemFactory presenterItemFactory = m_presenterContext.GlobalCacheManager.PresenterItemFactory;
			// The presenter storyboard is rebuilt from the given container, so it reflects that
			// container's existing drawing document; if active, the player switches to it right
			// away.
			m_storyboard = presenterItemFactory.CreateStoryboard (m_storyboardContainer, true); 
			if (m_isActive)
				m_videoPlayerViewModel.OpenDocument (m_storyboard, m_storyboard.ContentReference, PlayModeEnum.DrawingDocument);
		}
		public void LoadDocument (string filename)
		{
			IPresenterItemFactory presenterItemFactory = m_presenterContext.GlobalCacheManager.PresenterItemFactory;
			// Loads with the same extension flag used for created items, then goes through
			// OpenDocument so the storyboard and player are refreshed the same way.
			IPresenterItemMatch storyboardContainer = presenterItemFactory.LoadMatch (filename, m_createExtension);
			OpenDocument (storyboardContainer);
		}
		public void SaveDocument (string filename)
		{
			// A null filename keeps the current ExternalSerialization, which for a container from
			// CreateContainer is its match UUID plus the .storyboard.dfp suffix.
			if (filename != null)
				m_storyboardContainer.ExternalSerialization = filename;
			m_storyboardContainer.UpdateDB (PresenterItemPropertyEnum.UserId);
		}
		public void ClearDocument ()
		{
			// Replaces the current container with a fresh empty one; nothing is saved first.
			m_storyboardContainer = CreateContainer ();
			IPresenterItemFactory presenterItemFactory = m_presenterContext.GlobalCacheManager.PresenterItemFactory;
			m_storyboard = presenterItemFactory.CreateStoryboard (m_storyboardContainer, true);
			if (m_isActive)
				m_videoPlayerViewModel.OpenDocument (m_storyboard, m_storyboard.ContentReference, PlayModeEnum.DrawingDocument);
		}
		public void AddStoryboardItem (IPresenterItem presenterItem)
		{
			// The private overload appends at the end of the timeline, so while active the last
			// section is the new item and the player jumps to it.
			AddStoryboardItem (m_storyboardContainer, presenterItem);
			if (m_isActive)
			{
				ISectionNavigation sectionNavigation = m_videoPlayerViewModel.VideoPlayerInterfaceProvider.SectionNavigation;
				int sectionCnt = sectionNavigation.GetSectionCount ();
				// The cast yields null for a section that is not a presenter storyboard item; only
				// the repaint runs then.
				Renmevik.Model.Presenter.IStoryboardItem item = sectionNavigation.GetSection (sectionCnt - 1) as Renmevik.Model.Presenter.IStoryboardItem;
				if (item != null)
					sectionNavigation.GotoSection (item, false, PositioningMode.InSector);
				m_videoPlayerViewModel.RepaintVideo ();
			}
		}
		public void RemoveStoryboardItem (int index)
		{
			RemoveStoryboardItem (m_storyboardContainer, index);
			if (m_isActive)
			{
				ISectionNavigation sectionNavigation = m_videoPlayerViewModel.VideoPlayerInterfaceProvider.SectionNavigation;
				int sectionCnt = sectionNavigation.GetSectionCount ();
				// After removal the count is one less, so removing the last item leaves index
				// equal to the count and it wraps to the first section. Example: with three items,
				// removing index 2 leaves a count of 2 and shows section 0, while removing index 1
				// shows the item formerly at 2.
				if (index == sectionCnt)
					index = 0;
				Renmevik.Model.Presenter.IStoryboardItem item = sectionNavigation.GetSection (index) as Renmevik.Model.Presenter.IStoryboardItem;
				if (item != null)
					sectionNavigation.GotoSection (item, false, PositioningMode.InSector);
				m_videoPlayerViewModel.RepaintVideo ();
			}
		}
		public void MoveStoryboardItem (int oldIndex, int newIndex)
		{
			// Unlike add and remove, this does not reposition or repaint the player.
			MoveStoryboardItem (m_storyboardContainer, oldIndex, newIndex);
		}
		public void AddStillshot (long composerPosition)
		{
			AddStillshot (m_storyboardContainer, composerPosition);
		}
		public void RemoveStillshot (IPresenterItemSector sector)
		{
			RemoveStillshot (m_storyboardContainer, sector);
		}

		// Creation of container
		IPresenterItemMatch CreateContainer ()
		{
			IPresenterItemFactory presenterItemFactory = m_presenterContext.GlobalCacheManager.PresenterItemFactory;
			// The match is flagged as a storyboard container and named from the shared counter,
			// which is incremented only after its value is used.
			IPresenterItemMatch match = presenterItemFactory.CreateTempMatch (m_createExtension);
			match.IsContainerForStoryboard = true;
			match.Name = "PresentationDocument_" + g_nextMatchId;
			match.ExternalSerialization = match.ContentReference.MatchUuid.ToString () + ".storyboard.dfp";
			g_nextMatchId ++;

			// Create storyboard and put it in document
			IStoryboard storyboardNode = new Renmevik.Model.Drawing.Storyboard ();
			// The storyboard starts empty with Start and End at 0, and End grows as items are
			// appended.
			storyboardNode.Start = 0;
			storyboardNode.End = 0;
			IDocument drawingDocument = new Renmevik.Model.Drawing.Document ();
			// Initial view box; appending the first item replaces it with one computed from that
			// item's media.
			drawingDocument.ViewBox = new Rect2 (0, 0, 100, 56.25);
			drawingDocument.AddChild (storyboardNode);
			match.DrawingDocument = drawingDocument;

			return match;
		}

		// Get corresponding scene (if it exists) or null
		IPresenterItemScene FindScene (IPresenterItemMatch container, string filename)
		{
			// Linear search that returns the first scene whose MediaPath equals filename under
			// ordinal string equality, or null when none matches or the list is empty.
			for (int cnt = 0; cnt < container.SceneList.Count; cnt ++)
			{
				IPresenterItemScene scene = container.SceneList [cnt];
				string sceneFilename = scene.MediaPath;
				if (filename == sceneFilename)
					return scene;
			}
			return null;
		}

		// Add a stream of a storyboardItem
		void AddStoryboardItem (IPresenterItemMatch container, IPresenterItem presenterItem)
		{
			IPresenterItemSegment segment = presenterItem as IPresenterItemSegment;
			// Only segments can be added; any other item, and null, fails the cast and throws
			// NotSupportedException.
			if (segment == null)
				throw new NotSupportedException ();
			IPresenterItemFactory presenterItemFactory = m_presenterContext.GlobalCacheManager.PresenterItemFactory;

			// Get Parent Scene
			IPresenterItemScene parentScene = segment.ParentScene;
			MediaProperties track = parentScene.MediaProperties;
			string fileName = parentScene.PDPreviewPath;

			// Get Scene: either reuse unique scene or create a new one
			IPresenterItemScene scene = FindScene (container, fileName);
			if (scene == null)
			{
				scene = presenterItemFactory.CreateTempScene (m_createExtension);
				scene.Name = "ContainerScene_" + g_nextSceneId;
				scene.ContentReference = new DCPReference (-1, -1, container.ContentReference.MatchId, g_nextSceneId);
				g_nextSceneId ++;
				container.AddScene (scene);

				// fileName must be an absolute URI string, because the Uri constructor with
				// UriKind.Absolute throws on a relative path.
				Uri uri = new System.Uri (fileName, UriKind.Absolute);

				scene.AddDeviceTrack (uri, track);
				// A newly created scene covers the whole track, from 0 to its duration.
				scene.CueIn = 0;
				scene.CueOut = track.Duration;
			}

			// Add segment to scene
			long segmentCueIn = segment.CueIn;
			long segmentCueOut = segment.CueOut;
			long segmentDuration = segmentCueOut - segmentCueIn;
			IStoryboard storyboardNode = ((IDocument) container.DrawingDocument).Children [0] as IStoryboard; 
			if (storyboardNode == null)
				throw new Exception ("PresentationDocumentViewModel.AddStillshot: container.DrawingDocument.Children[0] is not a Model.Drawing.IStoryboard");

			// Add storyboard item to document
			long itemCueIn = storyboardNode.End;
			IStoryboardItem storyboardItemNode = new StoryboardItem ();
			storyboardItemNode.Start = itemCueIn;
			storyboardItemNode.End = storyboardItemNode.Start + segmentDuration;

			IVideoItemNode itemNode = new VideoItemNode ();
			// The video node's times are relative to its item, running from 0 to the segment
			// length.
			itemNode.Start = 0;
			itemNode.End = segmentDuration;
			Rect2 viewBox = ViewBoxHelper.ComputeViewBoxFromMediaProperties (track);
			// Only the first item sets the player's original view box and the document's view box;
			// later items keep their own view box without changing these.
			if (storyboardNode.ChildCount == 0)
			{
				m_videoPlayerViewModel.ViewBoxManager.OriginalViewBox = viewBox;
				container.DrawingDocument.ViewBox = viewBox;
			}

			bool enlarge = (m_videoPlayerViewModel.ViewBoxManager.StretchMode == StretchMode.UniformFromOut);
			// The item's view port is the media view box scaled to fit the player's ViewBox0,
			// enlarging only in UniformFromOut mode; the inner video node uses the unscaled view
			// box for both its view port and view box.
			Rect2 viewPort = viewBox.ScaleToFit (m_videoPlayerViewModel.ViewBoxManager.ViewBox0, enlarge);
			storyboardItemNode.ViewPort = new Rect2ConstData (viewPort);
			storyboardItemNode.ViewBox = new Rect2ConstData (viewBox);
			itemNode.ViewPort = new Rect2ConstData (viewBox);
			itemNode.ViewBox = new Rect2ConstData (viewBox);

			// Segment ref
			IPresenterItemSegment newSegment = presenterItemFactory.CreateTempSegment (m_createExtension);
			newSegment.CueIn = segmentCueIn;
			newSegment.CueOut = segmentCueOut;
			scene.AddChild (newSegment);
			itemNode.ReferenceId = newSegment.ReferenceId;
			// Uses the scene's first device track, which for a scene created above is the one
			// added from fileName.
			itemNode.DeviceTrackReferenceId = scene.DeviceTrackList [0].ReferenceId;
			// This back link lets AddStillshot find the base segment and its scene from the video
			// node.
			itemNode.DrawingDocumentOwner = newSegment;

			storyboardItemNode.AddChild (itemNode);
			storyboardNode.AddChild (storyboardItemNode);
			// Advancing End after the add makes the next append start where this item ends.
			storyboardNode.End = storyboardItemNode.End;
		}

		// Remove the storyboard item at index from the storyboard stored in container
		void RemoveStoryboardItem (IPresenterItemMatch container, int index)
		{
			IStoryboard storyboardNode = ((IDocument) container.DrawingDocument).Children [0] as IStoryboard; 
			if (storyboardNode == null)
				throw new Exception ("PresentationDocumentViewModel.RemoveStoryboardItemPrivate: container.DrawingDocument.Children[0] is not a Model.Drawing.IStoryboard");
			// The index is checked against the storyboard's children before lookup, and an
			// out-of-range index throws.
			if (index < 0 || index >= storyboardNode.ChildCount)
				throw new Exception ("PresentationDocumentViewModel.RemoveStoryboardItemPrivate: invalid index");
			IStoryboardItem storyboardItemNode = storyboardNode.Children [index] as IStoryboardItem;
			if (storyboardItemNode == null)
				throw new Exception ("PresentationDocumentViewModel.RemoveStoryboardItemPrivate: storyboardItemNode == null");
			storyboardNode.RemoveChild (storyboardItemNode);
		}

		// Move the storyboard item at oldIndex in the storyboard stored in container to newIndex
		void MoveStoryboardItem (IPresenterItemMatch container, int oldIndex, int newIndex)
		{
			IStoryboard storyboardNode = ((IDocument) container.DrawingDocument).Children [0] as IStoryboard; 
			if (storyboardNode == null)
				throw new Exception ("PresentationDocumentViewModel.MoveStoryboardItem: container.DrawingDocument.Children[0] is not a Model.Drawing.IStoryboard");

			if (oldIndex < 0 || oldIndex >= storyboardNode.ChildCount)
				throw new Exception ("PresentationDocumentViewModel.MoveStoryboardItem: invalid oldIndex");
			// Both indices must be valid in the current child list, and newIndex is the target
			// position passed to MoveChild.
			if (newIndex < 0 || newIndex >= storyboardNode.ChildCount)
				throw new Exception ("PresentationDocumentViewModel.MoveStoryboardItem: invalid newIndex");
			IStoryboardItem storyboardItemNode = storyboardNode.Children [oldIndex] as IStoryboardItem;
			if (storyboardItemNode == null)
				throw new Exception ("PresentationDocumentViewModel.MoveStoryboardItem: storyboardItemNode == null");
			storyboardNode.MoveChild (storyboardItemNode, newIndex);
		}

		// Add a still shot to the storyboard stored in container at composer position
		void AddStillshot (IPresenterItemMatch container, long composerPosition)
		{
			IStoryboard storyboardNode  = ((IDocument) container.DrawingDocument).Children [0] as IStoryboard; 
			if (storyboardNode == null)
				throw new Exception ("PresentationDocumentViewModel.AddStillshot: container.DrawingDocument.Children[0] is not a Model.Drawing.IStoryboard");

			// Retrieve storyboardItem that contains position
			IStoryboardItem storyboardItemNode = null;
			for (int i = 0; i < storyboardNode.ChildCount; i ++)
			{
				IStoryboardItem item = storyboardNode.Children [i] as IStoryboardItem;
				if (item == null)
					throw new Exception ("PresentationDocumentViewModel.AddStillshot: storyboardNode.Children[i] is not a Model.Drawing.IStoryboardItem");
				// Picks the first item whose half-open range [Start, End) holds the position, so a
				// position exactly at an item's End belongs to the next item; a position at or
				// past the storyboard's End matches nothing and throws.
				if (composerPosition >= item.Start && composerPosition < item.End)
				{
					storyboardItemNode = item;
					break;
				}
			}
			if (storyboardItemNode == null)
				throw new Exception ("PresentationDocumentViewModel.AddStillshot: storyboardItemNode == null");

			// Determine the position of stillshot
			long storyboardItemPosition = composerPosition - storyboardItemNode.Start;
			long cueIn = storyboardItemPosition + 0;
			long cueOut = cueIn + 0;

			// Retrieve corresponding video reference node
			IVideoItemNode videoItemNode = storyboardItemNode.Children [0] as IVideoItemNode;
			if (videoItemNode == null)
				throw new Exception ("PresentationDocumentViewModel.AddStillshot: storyboardItem.Children[0] is not a Model.Drawing.IVideoItemNode");

			// Retrieve corresponding segment
			IPresenterItemSegment baseSegment = videoItemNode.DrawingDocumentOwner as IPresenterItemSegment;
			if (baseSegment == null)
				throw new Exception ("PresentationDocumentViewModel.AddStillshot: libraryItemNode.DrawingDocumentOwner is not a Model.Presenter.IPresenterItemSegment");

			// Retrieve corresponding scene
			IPresenterItemScene containerScene = baseSegment.ParentScene;
			if (containerScene == null)
				throw new Exception ("PresentationDocumentViewModel.AddStillshot: containerScene == null");

			// Add new segment to scene
			IPresenterItemFactory presenterItemFactory = m_presenterContext.GlobalCacheManager.PresenterItemFactory;
			IPresenterItemSegment segment = presenterItemFactory.CreateTempSegment (m_createExtension);
			segment.Name = "Stillshot_" + g_nextSegmentId;
			// The id comes from the shared segment counter, which is incremented after use.
			segment.ContentReference = new DCPReference (-1, -1, container.ContentReference.MatchId, containerScene.Id, g_nextSegmentId);
			g_nextSegmentId ++;
			// Segment cues are in source time, the base segment's CueIn plus the offset: a base
			// cued at 500 with offset 500 gives 1000 for both CueIn and CueOut.
			segment.CueIn = baseSegment.CueIn + cueIn;
			segment.CueOut = baseSegment.CueIn + cueOut;

			IDocument drawingDocument = new Renmevik.Model.Drawing.Document ();
			drawingDocument.ViewBox = ViewBoxHelper.ComputeViewBoxFromMediaProperties (containerScene.MediaProperties);
			segment.SetViewDrawingDocument (ViewModeEnum.Video, drawingDocument);
			// f is the stillshot's fraction through the item; in the example, 500 over a 1000-long
			// item gives 0.5, so AddDrawing's horizontal and vertical lines pass through the view
			// box centre.
			double f = cueIn / (double) (storyboardItemNode.End - storyboardItemNode.Start);
			// A fresh Color is built for each call because AddDrawing overwrites its B component.
			AddDrawing (drawingDocument, new Renmevik.Model.Drawing.Color (1, 0, 0, 1), f);
			containerScene.AddChild (segment);

			// Add new video reference node
			ISectorNode stillshotNode = new SectorNode ();
			// The sector node uses item-relative times and points at the new segment through both
			// ReferenceId and DrawingDocumentOwner; RemoveStillshot reads the owner back.
			stillshotNode.ReferenceId = segment.ReferenceId;
			stillshotNode.DrawingDocumentOwner = segment;
			stillshotNode.Start = cueIn;
			stillshotNode.End = cueOut;
			storyboardItemNode.AddChild (stillshotNode);

			// Goto stillshot
			m_videoPlayerViewModel.GotoSector (segment, PlayModeEnum.DisplayDocument, false);
		}

		// Remove the storyboard item specified by sector from the storyboard stored in container
		void RemoveStillshot (IPresenterItemMatch container, IPresenterItemSector sector)
		{
			// Determine StoryboardItem
			if (sector == null)
				throw new Exception ("PresentationDocumentViewModel.RemoveStillshot: sector == null");
			// Only storyboard sectors are accepted, and their SectorNode's parent must be the
			// storyboard item that holds it.
			IStoryboardSector storyboardSector = sector as IStoryboardSector;
			if (storyboardSector == null)
				throw new Exception ("PresentationDocumentViewModel.RemoveStillshot: storyboardSector == null");
			ISectorNode sectorNode = storyboardSector.SectorNode;
			if (sectorNode == null)
				throw new Exception ("PresentationDocumentViewModel.RemoveStillshot: sectorNode == null");

			IStoryboardItem storyboardItemNode = sectorNode.Parent as IStoryboardItem;
			if (storyboardItemNode == null)
				throw new Exception ("PresentationDocumentViewModel.RemoveStillshot: storyboardItemNode == null");
			// Removal undoes both halves of AddStillshot: first the sector node under its item,
			// then the segment under its scene.
			storyboardItemNode.RemoveChild (sectorNode);

			// Remove stillshot segment from scene
			IPresenterItemSegment stillshotSegment = sectorNode.DrawingDocumentOwner as IPresenterItemSegment;
			if (stillshotSegment == null)
				throw new Exception ("PresentationDocumentViewModel.RemoveStillshot: stillshotSegment == null");
			IPresenterItemScene containerScene = stillshotSegment.ParentScene;
			if (containerScene == null)
				throw new Exception ("PresentationDocumentViewModel.RemoveStillshot: containerScene == null");
			containerScene.RemoveChild (stillshotSegment);

			m_videoPlayerViewModel.ClearSpecialSector ();
		}

		// Utility
		public static void AddLine (IDocument document, Color color, double x0, double y0, double x1, double y1)
		{
			Line line = new Line ();
			line.P0 = new Vector2ConstData (new Renmevik.Math.Vector2 (x0, y0));
			line.P1 = new Vector2ConstData (new Renmevik.Math.Vector2 (x1, y1));
			// Each line gets its own SolidColorBrush over the given colour.
			line.LineAttribute.Stroke = new SolidColorBrush (color);
			document.AddChild (line);
		}
		public static void AddDrawing (IDocument document, Color color, double f)
		{
			Vector2 p0 = document.ViewBox.P00;
			Vector2 p1 = document.ViewBox.P11;

			// The colour is a value passed in and changed here, so each drawing gets a random B
			// component.
			color.B = new DoubleConstData (g_random.NextDouble ());
			// Lines run between the view box points P00 and P11: two diagonals, then a horizontal
			// line at height fraction f and a vertical line at width fraction f. Example: P00
			// (0,0), P11 (100,50) and f 0.25 give y 12.5 and x 25.
			double x = p0.X + (p1.X - p0.X) * f;
			double y = p0.Y + (p1.Y - p0.Y) * f;

			AddLine (document, color, p0.X, p0.Y, p1.X, p1.Y);
			AddLine (document, color, p0.X, p1.Y, p1.X, p0.Y);
			AddLine (document, color, p0.X, y, p1.X, y);
			AddLine (document, color, x, p0.Y, x, p1.Y);
		}


		// Private
		IVideoPlayerViewModel m_videoPlayerViewModel;
		IPresenterContext m_presenterContext;
		/// <summary>
		/// Current container, replaced by ClearDocument and OpenDocument; the public edit methods
		/// pass it to the private helpers.
		/// </summary>
		IPresenterItemMatch m_storyboardContainer;
		/// <summary>
		/// Presenter storyboard created from the container; the player opens it while active.
		/// </summary>
		Renmevik.Model.Presenter.IStoryboard m_storyboard;
		/// <summary>
		/// Whether the player shows this storyboard; Activate, OpenDocument, ClearDocument and the
		/// add and remove methods check it.
		/// </summary>
		bool m_isActive;
		/// <summary>
		/// Passed to every factory create and load call, and only read in this class.
		/// </summary>
		bool m_createExtension = false;
	}
}
