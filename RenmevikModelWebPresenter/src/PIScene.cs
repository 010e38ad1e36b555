using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

using Renmevik.Library.Base;
using Renmevik.Model.Presenter;
using Renmevik.Model.PresenterCommon;

namespace Renmevik.Model.WebPresenter
{
	/// <summary>
	/// A scene of a match of the server as a presenter item: its summary (SceneBasic) gives its
	/// media and cues, its segments are its sectors, kept in cue order. One view: the scene's
	/// media. The drawings of its views live with the item until a derived item keeps them in a
	/// document.
	/// </summary>
	public class PIScene : PIBase, IPresenterItemScene
	{
		#region Configuration

		/// <summary>
		/// What PIScene can do.
		/// </summary>
		[Flags]
		public enum Configuration
		{
			All = 0xffff,
			Annotations = 0x01,
		}

		protected Configuration m_configuration;

		#endregion

		#region Fields

		protected SceneBasic m_sceneBasic;
		protected SceneExtended m_sceneExtended;
		protected ObservableCollection<IPresenterItemSegment> m_segments = new ObservableCollection<IPresenterItemSegment>();
		protected ObservableCollection<IPresenterItemSector> m_sectors = new ObservableCollection<IPresenterItemSector>();
		private ReadOnlyObservableCollection<IPresenterItemSegment> m_readOnlySegments;
		private ReadOnlyObservableCollection<IPresenterItemSector> m_readOnlySectors;
		private DeviceTrackList m_deviceTracks;
		private Dictionary<int, Renmevik.Model.Drawing.IDocument> m_viewDrawingDocuments = new Dictionary<int, Renmevik.Model.Drawing.IDocument>();
		private DateTime m_modifiedDate;
		private SceneImageResourceManager m_imageResourceManager;

		#endregion

		#region Constructor

		protected internal PIScene(Configuration configuration)
		{
			m_configuration = configuration;
			m_readOnlySegments = new ReadOnlyObservableCollection<IPresenterItemSegment>(m_segments);
			m_readOnlySectors = new ReadOnlyObservableCollection<IPresenterItemSector>(m_sectors);
		}

		protected internal PIScene(SceneBasic sceneBasic, long poolId, long collectionId, long matchId, Configuration configuration)
			: this(configuration)
		{
			if (sceneBasic == null)
			{
				throw new PresenterModelException("Cannot create a PIScene with a null SceneBasic.");
			}
			m_sceneBasic = sceneBasic;
			m_contentReference = new DCPReference(poolId, collectionId, matchId, sceneBasic.Id);
		}

		#endregion

		#region Retrieved data

		/// <summary>
		/// True while the scene's summary is not retrieved.
		/// </summary>
		public bool IsEmpty
		{
			get { return m_sceneBasic == null; }
		}

		public void Invalidate(SceneBasic sceneBasic)
		{
			m_sceneBasic = sceneBasic;
			m_deviceTracks = null;
			NotifyPresenterItemRetrieveCompleted(this, null, "");
		}

		public void Invalidate(SceneExtended sceneExtended)
		{
			m_sceneExtended = sceneExtended;
			NotifyPresenterItemRetrieveCompleted(this, null, "");
		}

		#endregion

		#region IPresenterItem Members

		public long Id
		{
			get { return m_contentReference != null ? m_contentReference.SceneId : (m_sceneBasic != null ? m_sceneBasic.Id : 0); }
		}

		/// <summary>
		/// A scene is named after its match.
		/// </summary>
		public virtual string Name
		{
			get { return ParentMatch == null ? null : ParentMatch.Name; }
			set { }
		}

		public virtual string Description
		{
			get { return ParentMatch == null ? null : ParentMatch.Description; }
			set { }
		}

		public PresenterItemStateEnum State
		{
			get { return IsEmpty ? PresenterItemStateEnum.NotLoaded : PresenterItemStateEnum.Loaded; }
		}

		public string Thumbnail
		{
			get { return GetThumbnail(0); }
		}

		public DateTime CreatedDate
		{
			get { return ModifiedDate; }
		}

		/// <summary>
		/// A scene in a match changes with it.
		/// </summary>
		public virtual DateTime ModifiedDate
		{
			get { return Parent == null ? m_modifiedDate : Parent.ModifiedDate; }
			set
			{
				if (Parent == null)
				{
					m_modifiedDate = value;
				}
				else
				{
					Parent.ModifiedDate = value;
				}
			}
		}

		public bool IsPlayable
		{
			get { return !IsEmpty && !String.IsNullOrEmpty(MediaPath); }
		}

		/// <summary>
		/// The scene's keywords come with its extended data (none are kept for a scene of the
		/// server): null until that is retrieved.
		/// </summary>
		public KeywordList KeywordList
		{
			get { return m_sceneExtended == null ? null : new KeywordList(); }
		}

		public bool IsKeywordListNull
		{
			get { return m_sceneExtended == null; }
		}

		public override int GetChildCount()
		{
			return m_segments.Count;
		}

		public override IPresenterItem GetChild(int index)
		{
			return m_segments[index];
		}

		#endregion

		#region IPresenterItemSection Members

		public IPresenterItemDocument ParentDocument
		{
			get { return Parent as IPresenterItemDocument; }
		}

		public ReadOnlyObservableCollection<IPresenterItemSector> SectorList
		{
			get { return m_readOnlySectors; }
		}

		/// <summary>
		/// The properties of the first view's media: empty ones (no size) while the server has
		/// told none; null for a scene without media.
		/// </summary>
		public MediaProperties MediaProperties
		{
			get
			{
				Media media = GetViewMedia(0);
				return media == null ? null : media.VideoProperties ?? new MediaProperties();
			}
			set
			{
				Media media = GetViewMedia(0);
				if (media != null && media.VideoProperties != value)
				{
					media.VideoProperties = value;
					RaisePropertyChanged("MediaProperties");
				}
			}
		}

		public long CueIn
		{
			get { return m_sceneBasic == null ? 0 : m_sceneBasic.CueIn; }
			set
			{
				if (m_sceneBasic != null && m_sceneBasic.CueIn != value)
				{
					m_sceneBasic.CueIn = value;
					RaisePropertyChanged("CueIn");
				}
			}
		}

		public long CueOut
		{
			get { return m_sceneBasic == null ? 0 : m_sceneBasic.CueOut; }
			set
			{
				if (m_sceneBasic != null && m_sceneBasic.CueOut != value)
				{
					m_sceneBasic.CueOut = value;
					RaisePropertyChanged("CueOut");
				}
			}
		}

		public long Start
		{
			get { return CueIn; }
		}

		public long End
		{
			get { return CueOut; }
		}

		public long SteppingCueIn
		{
			get { return CueIn; }
		}

		public long SteppingCueOut
		{
			get { return CueOut; }
		}

		public bool IsSteppingRangeValid
		{
			get { return CueOut > CueIn; }
		}

		/// <summary>
		/// One view per device track, numbered from 0.
		/// </summary>
		public int[] ViewIndices
		{
			get { return Enumerable.Range(0, DeviceTrackList.Count).ToArray(); }
		}

		public Dictionary<int, SectionView> SectionViewMap
		{
			get { return ViewIndices.ToDictionary(viewIndex => viewIndex, viewIndex => GetSectionView(viewIndex)); }
		}

		public event SectionViewPropertyChangedHandler ViewPropertyChanged;

		protected void RaiseViewPropertyChanged(int viewIndex, string propertyName)
		{
			if (ViewPropertyChanged != null)
			{
				ViewPropertyChanged(this, viewIndex, propertyName);
			}
		}

		/// <summary>
		/// Tells (when asked) each view that has a drawing document that its document is now the one
		/// to show.
		/// </summary>
		protected virtual void UpdateAllTempViewDrawingDocumentsProtected(bool notifyIfModified)
		{
			if (!notifyIfModified)
			{
				return;
			}
			foreach (int viewIndex in ViewIndices)
			{
				if (GetViewDrawingDocument(viewIndex) != null)
				{
					RaiseViewPropertyChanged(viewIndex, "DrawingDocument");
				}
			}
		}

		public SectionView GetSectionView(int viewIndex)
		{
			Media media = GetViewMedia(viewIndex);
			if (media == null)
			{
				return null;
			}
			return new SectionView()
			{
				MediaProperties = media.VideoProperties ?? new MediaProperties(),
				CueIn = CueIn,
				CueOut = CueOut,
				DrawingDocument = GetViewDrawingDocument(viewIndex),
				IsMedialess = String.IsNullOrEmpty(media.LocalURL),
				MediaPath = media.LocalURL,
				PreviewPath = media.LocalURL,
				PDPreviewPath = media.PreviewPDURL,
				ThumbnailPath = media.Thumbnail,
			};
		}

		/// <summary>
		/// The scene's cues stand for its recorded media, which it cannot outgrow.
		/// </summary>
		public bool CanAddDuration(long deltaDuration)
		{
			return deltaDuration <= 0;
		}

		/// <summary>
		/// Brings the cues of the segments within the scene's cues.
		/// </summary>
		public void ClipSectors()
		{
			foreach (IPresenterItemSector sector in m_sectors)
			{
				sector.SetClippedCueIn(sector.CueIn);
				sector.SetClippedCueOut(sector.CueOut);
			}
		}

		public void SetClippedCueIn(long clippedCueIn)
		{
			CueIn = System.Math.Max(0, clippedCueIn);
		}

		public void SetClippedCueOut(long clippedCueOut)
		{
			CueOut = System.Math.Max(CueIn, clippedCueOut);
		}

		/// <summary>
		/// Moves a segment whose cue in changed to its place in cue order.
		/// </summary>
		public void RepositionSector(IPresenterItemSector sector)
		{
			IPresenterItemSegment segment = sector as IPresenterItemSegment;
			int oldIndex = m_segments.IndexOf(segment);
			if (oldIndex < 0)
			{
				return;
			}
			int newIndex = m_segments.Count(s => s != segment && s.CueIn <= segment.CueIn);
			if (newIndex != oldIndex)
			{
				m_segments.Move(oldIndex, newIndex);
				m_sectors.Move(oldIndex, newIndex);
				NotifyPresenterItemMoved(segment, oldIndex, newIndex);
			}
		}

		/// <summary>
		/// Adds a segment that is in no scene yet, after the segments that start before it.
		/// </summary>
		public void AddChild(IPresenterItem item)
		{
			IPresenterItemSegment segment = item as IPresenterItemSegment;
			if (segment == null)
			{
				throw new PresenterModelException("PIScene.AddChild: PISegment expected");
			}
			if (item.Parent != null)
			{
				throw new PresenterModelException("PIScene.AddChild: item.Parent != null");
			}
			item.Parent = this;
			int index = m_segments.Count(s => s.CueIn <= segment.CueIn);
			m_segments.Insert(index, segment);
			m_sectors.Insert(index, segment);
			NotifyPresenterItemAdded(item);
			RaisePropertyChanged("NormalSegmentCount");
		}

		public bool RemoveChild(IPresenterItem item)
		{
			IPresenterItemSegment segment = item as IPresenterItemSegment;
			int index = m_segments.IndexOf(segment);
			if (index < 0)
			{
				return false;
			}
			m_segments.RemoveAt(index);
			m_sectors.RemoveAt(index);
			item.Parent = null;
			NotifyPresenterItemRemoved(item, index);
			RaisePropertyChanged("NormalSegmentCount");
			return true;
		}

		public virtual bool HasViewDrawingDocument(int viewIndex)
		{
			return m_viewDrawingDocuments.ContainsKey(viewIndex);
		}

		public virtual Renmevik.Model.Drawing.IDocument GetViewDrawingDocument(int viewIndex)
		{
			Renmevik.Model.Drawing.IDocument document;
			return m_viewDrawingDocuments.TryGetValue(viewIndex, out document) ? document : null;
		}

		public virtual void SetViewDrawingDocument(int viewIndex, Renmevik.Model.Drawing.IDocument document)
		{
			if (document == null)
			{
				m_viewDrawingDocuments.Remove(viewIndex);
			}
			else
			{
				m_viewDrawingDocuments[viewIndex] = document;
			}
			RaiseViewPropertyChanged(viewIndex, "DrawingDocument");
		}

		#endregion

		#region IPresenterItemScene Members

		public IPresenterItemMatch ParentMatch
		{
			get { return Parent as IPresenterItemMatch; }
		}

		public ReadOnlyObservableCollection<IPresenterItemSegment> SegmentList
		{
			get { return m_readOnlySegments; }
		}

		public int NormalSegmentCount
		{
			get { return m_segments.Count(s => s.SegmentType == SegmentTypeEnum.NormalSegment); }
		}

		public int ReferenceId
		{
			get { return (int)Id; }
		}

		/// <summary>
		/// The scene's views: one track whose media is the scene's recording on the server.
		/// </summary>
		public DeviceTrackList DeviceTrackList
		{
			get
			{
				if (m_deviceTracks == null)
				{
					m_deviceTracks = new DeviceTrackList();
					if (m_sceneBasic != null && !String.IsNullOrEmpty(m_sceneBasic.MediaPath))
					{
						DeviceTrack track = new DeviceTrack();
						track.MediaList.Add(new TrimmedMedia(new Media() { LocalURL = m_sceneBasic.MediaPath, PreviewPDURL = m_sceneBasic.PDPreviewPath }));
						m_deviceTracks.Add(track);
					}
				}
				return m_deviceTracks;
			}
		}

		/// <summary>
		/// The data sources recorded with the scene: a scene of the server has none.
		/// </summary>
		public Renmevik.Model.Data.IDataSourceManager DataSourceManager
		{
			get { return null; }
		}

		/// <summary>
		/// The image resources that the scene's drawings name.
		/// </summary>
		public Renmevik.Model.Drawing.IImageResourceManager ImageResourceManager
		{
			get
			{
				if (m_imageResourceManager == null)
				{
					m_imageResourceManager = new SceneImageResourceManager(this);
				}
				return m_imageResourceManager;
			}
		}

		public string MediaPath
		{
			get { return m_sceneBasic == null ? null : m_sceneBasic.MediaPath; }
		}

		public virtual string MediaRootDir
		{
			get { return null; }
		}

		public string PreviewPath
		{
			get { return m_sceneBasic == null ? null : (m_sceneBasic.PreviewPath ?? m_sceneBasic.MediaPath); }
		}

		public string PDPreviewPath
		{
			get { return m_sceneBasic == null ? null : m_sceneBasic.PDPreviewPath; }
		}

		public virtual bool IsEditable
		{
			get { return false; }
		}

		public virtual void AddSegment(IPresenterItemSegment piSegment)
		{
			AddChild(piSegment);
		}

		public virtual void RemoveSegment(IPresenterItemSegment piSegment)
		{
			RemoveChild(piSegment);
		}

		public void AddDeviceTrack(Uri media, MediaProperties mediaProperties)
		{
			DeviceTrack track = new DeviceTrack()
			{
				TrackId = DeviceTrackList.Count == 0 ? 0 : DeviceTrackList.Max(t => t.TrackId) + 1
			};
			track.MediaList.Add(new TrimmedMedia(new Media() { LocalURL = media.OriginalString, VideoProperties = mediaProperties }));
			DeviceTrackList.Add(track);
			RaisePropertyChanged("DeviceTrackList");
		}

		public void RemoveDeviceTrack(Uri media)
		{
			if (DeviceTrackList.RemoveAll(track => track.MediaList.Any(m => m.Media != null && m.Media.LocalURL == media.OriginalString)) > 0)
			{
				RaisePropertyChanged("DeviceTrackList");
			}
		}

		public string GetThumbnail(int viewIndex)
		{
			Media media = GetViewMedia(viewIndex);
			return media == null ? null : media.Thumbnail;
		}

		public void SetThumbnail(int viewIndex, Uri imageMedia)
		{
			Media media = GetViewMedia(viewIndex);
			if (media != null)
			{
				media.Thumbnail = imageMedia == null ? null : imageMedia.OriginalString;
				RaisePropertyChanged("Thumbnail");
			}
		}

		public void ResetThumbnail(int viewIndex)
		{
			SetThumbnail(viewIndex, null);
		}

		/// <summary>
		/// The media of the views whose file is the given one take the new duration and the scene's
		/// cues span it; the server counts the document's media size itself (sizeDelta unused).
		/// </summary>
		public void UpdateDeviceTrackDuration(Uri media, long duration, long sizeDelta)
		{
			PIHelper.SetMediaDuration(DeviceTrackList, media, duration);
			CueIn = 0;
			CueOut = duration;
			RaisePropertyChanged("MediaProperties");
		}

		/// <summary>
		/// A scene of the server records no data sources: there is none to connect to the view's
		/// drawing document.
		/// </summary>
		public void ConnectDataSourceManager(Renmevik.Model.Drawing.IDocument viewDrawingDocument)
		{
		}

		/// <summary>
		/// Points the image nodes of the view's drawing at the scene's image resources they name.
		/// </summary>
		public void ConnectImageResourceManager(Renmevik.Model.Drawing.IDocument viewDrawingDocument)
		{
			if (viewDrawingDocument != null)
			{
				viewDrawingDocument.Accept(new Renmevik.Model.Drawing.ImageResourceVisitor(ImageResourceManager));
			}
		}

		#endregion

		/// <summary>
		/// The offset of the scene's media against the match's time line.
		/// </summary>
		protected virtual Int64 GetSceneSynchOffset()
		{
			return 0;
		}

		private Media GetViewMedia(int viewIndex)
		{
			if (viewIndex < 0 || viewIndex >= DeviceTrackList.Count || DeviceTrackList[viewIndex].MediaList.Count == 0)
			{
				return null;
			}
			return DeviceTrackList[viewIndex].MediaList[0].Media;
		}
	}
}
