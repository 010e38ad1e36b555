using System;
using System.Collections.Generic;
using System.Linq;

using Renmevik.Library.Base;
using Renmevik.Model.Presenter;
using Renmevik.Model.PresenterCommon;

namespace Renmevik.Model.WebPresenter
{
	/// <summary>
	/// A segment of a match of the server as a presenter item: its summary (SegmentBasic) gives
	/// its name and cues, its extended data (SegmentExtended) or the keyword list retrieved with
	/// its match gives its keywords. The views, thumbnails, drawings and colour set on it are
	/// kept with the item; a segment of the server is not written back from here (a derived item
	/// that keeps the match's document does that).
	/// </summary>
	public class PISegment : PIBase, IPresenterItemSegment
	{
		#region Configuration

		/// <summary>
		/// What PISegment can do.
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

		protected SegmentBasic m_segmentBasic;
		protected SegmentExtended m_segmentExtended;
		protected KeywordList m_keywordList;
		private AuthorSignature m_signature;
		private AudioCommentList m_audioCommentList;
		private ColorTag m_color = ColorTag.Undefined;
		private List<int> m_viewIndices = new List<int>() { 0 };
		private Dictionary<int, string> m_thumbnails = new Dictionary<int, string>();
		private Dictionary<int, string> m_drawingImages = new Dictionary<int, string>();
		private Dictionary<int, Renmevik.Model.Drawing.IDocument> m_viewDrawingDocuments = new Dictionary<int, Renmevik.Model.Drawing.IDocument>();
		private Dictionary<int, PISegmentView> m_tempViews = new Dictionary<int, PISegmentView>();
		private DateTime m_modifiedDate;
		private int m_totalViewCount;

		#endregion

		#region Constructor

		protected internal PISegment(Configuration configuration)
		{
			m_configuration = configuration;
		}

		protected internal PISegment(SegmentBasic segmentBasic, long poolId, long collectionId, Configuration configuration)
			: this(configuration)
		{
			if (segmentBasic == null)
			{
				throw new PresenterModelException("Cannot create a PISegment with a null SegmentBasic.");
			}
			m_segmentBasic = segmentBasic;
			m_contentReference = new DCPReference(poolId, collectionId, segmentBasic.DocumentId, segmentBasic.SceneId, segmentBasic.Id);
		}

		#endregion

		#region Retrieved data

		/// <summary>
		/// True while the segment's summary is not retrieved.
		/// </summary>
		public bool IsEmpty
		{
			get { return m_segmentBasic == null; }
		}

		public void Invalidate(SegmentBasic segmentBasic)
		{
			m_segmentBasic = segmentBasic;
			NotifyPresenterItemRetrieveCompleted(this, null, "");
		}

		/// <summary>
		/// The segment's summary (a new segment's is set by the item factory).
		/// </summary>
		public SegmentBasic SegmentBasic
		{
			get { return m_segmentBasic; }
			set { m_segmentBasic = value; }
		}

		/// <summary>
		/// The annotations of a new segment, before it is saved.
		/// </summary>
		public TextualAnnotationList AnnotationList { get; set; }

		/// <summary>
		/// The segment's keywords and signature, retrieved with its match's segments.
		/// </summary>
		public SegmentExtended SegmentExtended
		{
			get { return m_segmentExtended; }
			set
			{
				m_segmentExtended = value;
				if (value != null && value.KeywordList != null)
				{
					m_keywordList = value.KeywordList;
				}
				NotifyPresenterItemRetrieveCompleted(this, null, "KeywordList", "IsKeywordListNull", "Signature");
			}
		}

		/// <summary>
		/// The segment's keywords, retrieved with the keyword lists of its match's segments.
		/// </summary>
		public KeywordList InternalKeywordList
		{
			get { return m_keywordList; }
			set
			{
				m_keywordList = value;
				NotifyPresenterItemRetrieveCompleted(this, null, "KeywordList", "IsKeywordListNull");
			}
		}

		#endregion

		#region IPresenterItem Members

		public long Id
		{
			get { return m_contentReference != null ? m_contentReference.SegmentId : (m_segmentBasic != null ? m_segmentBasic.Id : 0); }
		}

		public virtual string Name
		{
			get { return m_segmentBasic == null ? null : m_segmentBasic.Name; }
			set
			{
				if (m_segmentBasic != null && m_segmentBasic.Name != value)
				{
					m_segmentBasic.Name = value;
					RaisePropertyChanged("Name");
				}
			}
		}

		public virtual string Description
		{
			get { return m_segmentBasic == null ? null : m_segmentBasic.Description; }
			set
			{
				if (m_segmentBasic != null && m_segmentBasic.Description != value)
				{
					m_segmentBasic.Description = value;
					RaisePropertyChanged("Description");
				}
			}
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
			get { return Signature.CreationDate; }
		}

		public virtual DateTime ModifiedDate
		{
			get { return m_modifiedDate; }
			set
			{
				if (m_modifiedDate != value)
				{
					m_modifiedDate = value;
					RaisePropertyChanged("ModifiedDate");
				}
			}
		}

		/// <summary>
		/// Once retrieved, as a segment of the device: a key position (no duration) plays its moment.
		/// </summary>
		public bool IsPlayable
		{
			get { return !IsEmpty; }
		}

		public virtual KeywordList KeywordList
		{
			get { return m_keywordList; }
		}

		public virtual bool IsKeywordListNull
		{
			get { return m_keywordList == null; }
		}

		#endregion

		#region IPresenterItemSector Members

		public IPresenterItemSection ParentSection
		{
			get { return Parent as IPresenterItemSection; }
		}

		public virtual long CueIn
		{
			get { return m_segmentBasic == null ? 0 : m_segmentBasic.CueIn; }
			set
			{
				if (m_segmentBasic != null && m_segmentBasic.CueIn != value)
				{
					m_segmentBasic.CueIn = value;
					RaisePropertyChanged("CueIn");
				}
			}
		}

		public virtual long CueOut
		{
			get { return m_segmentBasic == null ? 0 : m_segmentBasic.CueOut; }
			set
			{
				if (m_segmentBasic != null && m_segmentBasic.CueOut != value)
				{
					m_segmentBasic.CueOut = value;
					RaisePropertyChanged("CueOut");
				}
			}
		}

		/// <summary>
		/// How long the segment shows when it has no duration of its own (a still).
		/// </summary>
		public virtual long PresentationDuration { get; set; }

		public bool IsDurationNotZero
		{
			get { return CueOut > CueIn; }
		}

		/// <summary>
		/// A segment of the server is saved.
		/// </summary>
		public bool IsTemporary
		{
			get { return false; }
		}

		public virtual int[] ViewIndices
		{
			get { return m_viewIndices.ToArray(); }
		}

		public event SectorViewPropertyChangedHandler ViewPropertyChanged;

		public virtual bool IsEditable
		{
			get { return false; }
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

		/// <summary>
		/// Sets the cue in as the scene clips it, without any other change.
		/// </summary>
		public virtual void SetClippedCueIn(long clippedCueIn)
		{
			CueIn = clippedCueIn;
		}

		public virtual void SetClippedCueOut(long clippedCueOut)
		{
			CueOut = clippedCueOut;
		}

		/// <summary>
		/// Gives the segment the views of the given indices.
		/// </summary>
		public virtual void CreateViews(int[] viewIndices)
		{
			m_viewIndices = viewIndices.Distinct().OrderBy(i => i).ToList();
			RaisePropertyChanged("ViewIndices");
		}

		#endregion

		#region IPresenterItemSegment Members

		public IPresenterItemScene ParentScene
		{
			get { return Parent as IPresenterItemScene; }
		}

		public int ReferenceId
		{
			get { return (int)Id; }
		}

		public SegmentTypeEnum SegmentType
		{
			get { return SegmentTypeEnum.NormalSegment; }
		}

		public virtual ColorTag Color
		{
			get { return m_color; }
			set
			{
				if (m_color != value)
				{
					m_color = value;
					RaisePropertyChanged("Color");
					RaisePropertyChanged("HasColor");
				}
			}
		}

		public bool HasColor
		{
			get { return Color != ColorTag.Undefined && Color != ColorTag.NullColor && Color != ColorTag.INVALID; }
		}

		/// <summary>
		/// A segment without a name of its own.
		/// </summary>
		public virtual bool HasDefaultName
		{
			get { return String.IsNullOrEmpty(Name); }
		}

		public virtual AuthorSignature Signature
		{
			get
			{
				if (m_signature == null)
				{
					m_signature = (m_segmentExtended != null && m_segmentExtended.Signature != null) ? m_segmentExtended.Signature : new AuthorSignature();
				}
				return m_signature;
			}
			set { m_signature = value; }
		}

		public virtual void AddKeyword(Keyword keyword)
		{
			if (m_keywordList == null)
			{
				m_keywordList = new KeywordList();
			}
			m_keywordList.Add(keyword);
			RaisePropertyChanged("KeywordList");
		}

		public virtual void RemoveKeyword(Keyword keyword)
		{
			if (m_keywordList != null && m_keywordList.Remove(keyword))
			{
				RaisePropertyChanged("KeywordList");
			}
		}

		public int TotalViewCount
		{
			get { return m_totalViewCount; }
		}

		public virtual void IncrementTotalViewCount(bool updateDB)
		{
			m_totalViewCount++;
			RaisePropertyChanged("TotalViewCount");
		}

		public virtual string GetThumbnail(int viewIndex)
		{
			string thumbnail;
			return m_thumbnails.TryGetValue(viewIndex, out thumbnail) ? thumbnail : null;
		}

		public virtual void SetThumbnail(int viewIndex, Uri imageMedia)
		{
			SetImage(m_thumbnails, viewIndex, imageMedia, "Thumbnail");
		}

		public virtual void ResetThumbnail(int viewIndex)
		{
			SetThumbnail(viewIndex, null);
		}

		public virtual void ResetAllThumbnails()
		{
			foreach (int viewIndex in m_thumbnails.Keys.ToList())
			{
				ResetThumbnail(viewIndex);
			}
		}

		public virtual string GetDrawingImage(int viewIndex)
		{
			string image;
			return m_drawingImages.TryGetValue(viewIndex, out image) ? image : null;
		}

		public virtual void SetDrawingImage(int viewIndex, Uri imageMedia)
		{
			SetImage(m_drawingImages, viewIndex, imageMedia, "DrawingImage");
		}

		public virtual void ResetDrawingImage(int viewIndex)
		{
			SetDrawingImage(viewIndex, null);
		}

		public virtual void ResetAllDrawingImages()
		{
			foreach (int viewIndex in m_drawingImages.Keys.ToList())
			{
				ResetDrawingImage(viewIndex);
			}
		}

		/// <summary>
		/// The drawings of the views are kept as they are: there is no temporary drawing on a
		/// segment of the server.
		/// </summary>
		public void UpdateAndHideAllTempViewDrawingDocuments(bool notifyIfModified)
		{
		}

		#endregion

		#region IAnnotatableItem Members

		public virtual AudioCommentList AudioCommentList
		{
			get { return m_audioCommentList; }
			set
			{
				m_audioCommentList = value;
				RaisePropertyChanged("AudioCommentList");
				RaisePropertyChanged("AnnotationCount");
			}
		}

		public int AnnotationCount
		{
			get { return AudioCommentList == null ? 0 : AudioCommentList.Count; }
		}

		public virtual void AddAudioComment(AudioComment audioComment, bool updateDB)
		{
			if (m_audioCommentList == null)
			{
				m_audioCommentList = new AudioCommentList();
			}
			m_audioCommentList.Add(audioComment);
			RaisePropertyChanged("AudioCommentList");
			RaisePropertyChanged("AnnotationCount");
		}

		public virtual void RemoveAudioComment(AudioComment audioComment, bool updateDB)
		{
			if (m_audioCommentList != null && m_audioCommentList.Remove(audioComment))
			{
				RaisePropertyChanged("AudioCommentList");
				RaisePropertyChanged("AnnotationCount");
			}
		}

		#endregion

		#region IPresenterItemPersist Members

		/// <summary>
		/// A segment of the server is written back with its match's document, which this item
		/// does not keep (IsEditable is false).
		/// </summary>
		public virtual void UpdateDB(PresenterItemPropertyEnum presenterItemPropertyEnumCombination)
		{
			throw new NotSupportedException("PISegment.UpdateDB: a segment of the server is not editable here");
		}

		public virtual void UpdateDB(PresenterItemPropertyEnum presenterItemPropertyEnumCombination, IDocumentFastUpdateHint hint)
		{
			UpdateDB(presenterItemPropertyEnumCombination);
		}

		#endregion

		#region Temporary views

		/// <summary>
		/// Whether a segment that lasts (an event) shows no drawing document made of its flat
		/// drawing image; off unless the application sets it.
		/// </summary>
		public static bool IgnoreDrawingImageForEvents { get; set; }

		/// <summary>
		/// The view's temporary state (the drawing document shown for it), made on demand when create
		/// is set; null otherwise when the view has none.
		/// </summary>
		internal PISegmentView GetTempView(int viewIndex, bool create)
		{
			PISegmentView tempView;
			if (!m_tempViews.TryGetValue(viewIndex, out tempView) && create)
			{
				tempView = new PISegmentView();
				m_tempViews[viewIndex] = tempView;
			}
			return tempView;
		}

		/// <summary>
		/// Makes the drawing document that shows a view's flat drawing image: one image node at the
		/// image's path, kept in the temporary view.
		/// </summary>
		internal void CreateDrawingDocumentForDrawingImage(int viewIndex, PISegmentView tempView, string drawingImage)
		{
			var document = new Renmevik.Model.Drawing.Document();
			var imageNode = new Renmevik.Model.Drawing.ImageNode() { Path = drawingImage };
			document.AddChild(imageNode);
			tempView.m_drawingDocumentForDrawingImage = document;
			tempView.m_drawingImageNode = imageNode;
		}

		/// <summary>
		/// A stored media path as the segment shows it: a relative one under mediaRootDir (the
		/// parent scene's media root when none is given), a rooted path or a URL as it is, an empty
		/// one as null. A drawing's path (isNotImagePath) resolves as an image's does.
		/// </summary>
		protected string GetProcessedPath(string path, string mediaRootDir, bool isNotImagePath = false)
		{
			if (String.IsNullOrEmpty(path))
			{
				return null;
			}
			if (Uri.IsWellFormedUriString(path, UriKind.Absolute) || System.IO.Path.IsPathRooted(path))
			{
				return path;
			}
			string root = mediaRootDir ?? (ParentScene == null ? null : ParentScene.MediaRootDir);
			return String.IsNullOrEmpty(root) ? path : System.IO.Path.Combine(root, path);
		}

		protected string GetProcessedPath(Uri path, string mediaRootDir, bool isNotImagePath = false)
		{
			return path == null ? null : GetProcessedPath(path.OriginalString, mediaRootDir, isNotImagePath);
		}

		#endregion

		protected void RaiseViewPropertyChanged(int viewIndex, string propertyName)
		{
			if (ViewPropertyChanged != null)
			{
				ViewPropertyChanged(this, viewIndex, propertyName);
			}
		}

		private void SetImage(Dictionary<int, string> images, int viewIndex, Uri imageMedia, string propertyName)
		{
			if (imageMedia == null)
			{
				images.Remove(viewIndex);
			}
			else
			{
				images[viewIndex] = imageMedia.OriginalString;
			}
			RaiseViewPropertyChanged(viewIndex, propertyName);
			RaisePropertyChanged(propertyName);
		}
	}
}
