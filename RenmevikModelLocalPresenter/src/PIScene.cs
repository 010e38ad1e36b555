using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using Renmevik.Library.Base;
using Renmevik.Model.Presenter;

namespace Renmevik.Model.LocalPresenter
{
    /// <summary>
    /// A scene of a local match, bound to its Scene of the library document: its views are the
    /// scene's device tracks, its segments the document's segments that name the scene. The cues
    /// span the media of the first view unless set.
    /// </summary>
    public class PIScene : PresenterItemBase, IPresenterItemScene, Renmevik.Model.Drawing.IMultiViewDrawingDocumentOwner
    {
        #region Fields
        private readonly Scene m_scene;
        private PIMatch m_match;
        private readonly ObservableCollection<IPresenterItemSegment> m_segments = new ObservableCollection<IPresenterItemSegment>();
        private readonly ObservableCollection<IPresenterItemSector> m_sectors = new ObservableCollection<IPresenterItemSector>();
        private long? m_cueIn;
        private long? m_cueOut;
        private SceneDataSourceManager m_dataSourceManager;
        private SceneImageResourceManager m_imageResourceManager;
        #endregion

        /// <summary>
        /// A scene not in a match yet; IPresenterItemMatch.AddScene puts it in one.
        /// </summary>
        public PIScene(IPresenterContext presenterContext, Scene scene)
            : base(presenterContext)
        {
            m_scene = scene;
            SegmentList = new ReadOnlyObservableCollection<IPresenterItemSegment>(m_segments);
            SectorList = new ReadOnlyObservableCollection<IPresenterItemSector>(m_sectors);
        }

        /// <summary>
        /// Puts the scene in a match, with the segments of the match's document that name it; the
        /// scene of a stored match is Saved (the state in which the tagger adds segments to it).
        /// </summary>
        internal void AttachTo(PIMatch match)
        {
            m_match = match;
            State = PresenterItemStateEnum.Saved;
            m_segments.Clear();
            m_sectors.Clear();
            foreach (Segment segment in match.Match.Segments.Where(s => s.Scene == m_scene))
            {
                PISegment piSegment = new PISegment(PresenterContext, segment);
                piSegment.AttachTo(this);
                m_segments.Add(piSegment);
                m_sectors.Add(piSegment);
            }
        }
        #region Properties
        /// <summary>
        /// The scene of the library document.
        /// </summary>
        public Scene Scene
        {
            get { return m_scene; }
        }

        private Media FirstMedia
        {
            get { return GetViewMedia(0); }
        }
        #endregion

        #region IPresenterItem Members
        public override long Id
        {
            get { return m_scene.Id; }
        }

        public override string Name
        {
            get { return m_scene.Name; }
            set { SetDocumentValue(m_scene.Name, value, v => m_scene.Name = v, "Name"); }
        }

        public override string Description
        {
            get { return m_scene.Description; }
            set { SetDocumentValue(m_scene.Description, value, v => m_scene.Description = v, "Description"); }
        }

        public override DCPReference ContentReference
        {
            get
            {
                DCPReference matchReference = m_match == null ? new DCPReference(PIMatch.LocalPoolId, 0, 0) : m_match.ContentReference;
                return new DCPReference(matchReference.PoolId, matchReference.CollectionId, matchReference.MatchId, Id);
            }
        }

        public override IPresenterItem Parent
        {
            get { return m_match; }
        }

        public override KeywordList KeywordList
        {
            get { return m_scene.Keywords; }
        }

        public override string Thumbnail
        {
            get { return GetThumbnail(0); }
        }

        public override bool IsPlayable
        {
            get { return !String.IsNullOrEmpty(MediaPath); }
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
            get { return m_match; }
        }

        public ReadOnlyObservableCollection<IPresenterItemSector> SectorList { get; private set; }

        /// <summary>
        /// The properties of the first view's media (a live recording sets them once its format
        /// is known); a scene without media keeps none.
        /// </summary>
        public MediaProperties MediaProperties
        {
            get { return FirstMedia == null ? null : FirstMedia.VideoProperties; }
            set
            {
                if (FirstMedia != null && FirstMedia.VideoProperties != value)
                {
                    FirstMedia.VideoProperties = value;
                    RaisePropertyChanged("MediaProperties");
                }
            }
        }

        public long CueIn
        {
            get { return m_cueIn ?? 0L; }
            set
            {
                if (CueIn != value)
                {
                    m_cueIn = value;
                    RaisePropertyChanged("CueIn");
                }
            }
        }

        public long CueOut
        {
            get { return m_cueOut ?? (MediaProperties == null ? 0L : MediaProperties.Duration); }
            set
            {
                if (CueOut != value)
                {
                    m_cueOut = value;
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
            get { return Enumerable.Range(0, m_scene.DeviceTracks == null ? 0 : m_scene.DeviceTracks.Count).ToArray(); }
        }

        public Dictionary<int, SectionView> SectionViewMap
        {
            get { return ViewIndices.ToDictionary(viewIndex => viewIndex, viewIndex => GetSectionView(viewIndex)); }
        }

        public event PresenterItemAddedHandler ChildAdded;
        public event PresenterItemRemovedHandler ChildRemoved;
        public event PresenterItemMovedHandler ChildMoved;
        public event SectionViewPropertyChangedHandler ViewPropertyChanged;

        public SectionView GetSectionView(int viewIndex)
        {
            if (viewIndex < 0 || viewIndex >= ViewIndices.Length)
            {
                return null;
            }
            Media media = GetViewMedia(viewIndex);
            // A view's cues are its file's (an immediate replay's cut of its media): the library's
            // media have none, so the player takes the scene's cues.
            return new SectionView()
            {
                MediaProperties = media == null ? null : media.VideoProperties,
                DrawingDocument = GetViewDrawingDocument(viewIndex),
                IsMedialess = media == null || (String.IsNullOrEmpty(media.LocalURL) && String.IsNullOrEmpty(media.PreviewPDURL)),
                MediaPath = media == null ? null : media.LocalURL,
                PreviewPath = media == null ? null : media.LocalURL,
                PDPreviewPath = media == null ? null : media.PreviewPDURL,
                ThumbnailPath = media == null ? null : media.Thumbnail
            };
        }

        /// <summary>
        /// Whether the scene can end deltaDuration later and stay within its media.
        /// </summary>
        public bool CanAddDuration(long deltaDuration)
        {
            return MediaProperties == null || CueOut + deltaDuration <= MediaProperties.Duration;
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
            CueIn = clippedCueIn;
        }

        public void SetClippedCueOut(long clippedCueOut)
        {
            CueOut = clippedCueOut;
        }

        /// <summary>
        /// Moves a segment to its place in the order of the segments' CueIn.
        /// </summary>
        public void RepositionSector(IPresenterItemSector sector)
        {
            PISegment segment = sector as PISegment;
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
                if (ChildMoved != null)
                {
                    ChildMoved(segment, oldIndex, newIndex);
                }
            }
        }

        public void AddChild(IPresenterItem item)
        {
            AddSegment((IPresenterItemSegment)item);
        }

        /// <summary>
        /// Takes a segment of this scene out of the scene and of the document.
        /// </summary>
        public bool RemoveChild(IPresenterItem item)
        {
            PISegment segment = item as PISegment;
            int index = m_segments.IndexOf(segment);
            if (index < 0 || m_match == null)
            {
                return false;
            }
            m_segments.RemoveAt(index);
            m_sectors.RemoveAt(index);
            m_match.Match.Segments.Remove(segment.Segment);
            if (ChildRemoved != null)
            {
                ChildRemoved(segment, index);
            }
            return true;
        }

        public bool HasViewDrawingDocument(int viewIndex)
        {
            return GetViewDrawingDocument(viewIndex) != null;
        }

        public Renmevik.Model.Drawing.IDocument GetViewDrawingDocument(int viewIndex)
        {
            return ViewDrawings.Get(m_scene.DeviceTrackProperties, viewIndex);
        }

        /// <summary>
        /// Keeps the drawing document in the Drawing of the view's track property.
        /// </summary>
        public void SetViewDrawingDocument(int viewIndex, Renmevik.Model.Drawing.IDocument document)
        {
            if (m_scene.DeviceTrackProperties == null)
            {
                m_scene.DeviceTrackProperties = new DeviceTrackProperties();
            }
            DeviceTrackProperty property = m_scene.DeviceTrackProperties.FindOrCreateItem(viewIndex);
            property.Drawing = ViewDrawings.Set(property.Drawing, document);
            if (ViewPropertyChanged != null)
            {
                ViewPropertyChanged(this, viewIndex, "DrawingDocument");
            }
        }
        #endregion

        #region IPresenterItemScene Members
        public IPresenterItemMatch ParentMatch
        {
            get { return m_match; }
        }

        public ReadOnlyObservableCollection<IPresenterItemSegment> SegmentList { get; private set; }

        public int NormalSegmentCount
        {
            get { return m_segments.Count; }
        }

        public int ReferenceId
        {
            get { return m_scene.ReferenceId; }
        }

        public DeviceTrackList DeviceTrackList
        {
            get { return m_scene.DeviceTracks; }
        }

        /// <summary>
        /// The scene's data sources, made on first use from its device tracks.
        /// </summary>
        public Renmevik.Model.Data.IDataSourceManager DataSourceManager
        {
            get
            {
                if (m_dataSourceManager == null)
                {
                    m_dataSourceManager = new SceneDataSourceManager(this);
                }
                return m_dataSourceManager;
            }
        }

        /// <summary>
        /// The scene's image resources, made on first use from its device tracks.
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

        /// <summary>
        /// The media of the first view; null when the scene has none.
        /// </summary>
        public string MediaPath
        {
            get { return FirstMedia == null ? null : FirstMedia.LocalURL; }
        }

        /// <summary>
        /// The match's media folder, under the library's media base path.
        /// </summary>
        public string MediaRootDir
        {
            get
            {
                string basePath = TxManager.Instance.MediaBasePath;
                string matchDir = m_match == null ? null : m_match.MediaRootDir;
                return String.IsNullOrEmpty(basePath) ? matchDir : Path.Combine(basePath, matchDir ?? String.Empty);
            }
        }

        public string PreviewPath
        {
            get { return MediaPath; }
        }

        public string PDPreviewPath
        {
            get { return FirstMedia == null ? null : FirstMedia.PreviewPDURL; }
        }

        /// <summary>
        /// Adds a local segment not in a scene yet to this scene and to the match's document,
        /// after the segments that start before it; one without ids gets the next free ones of
        /// the document. The scene must be in a match.
        /// </summary>
        public void AddSegment(IPresenterItemSegment piSegment)
        {
            PISegment segment = piSegment as PISegment;
            if (segment == null || segment.ParentScene != null)
            {
                throw new ArgumentException("AddSegment: not a local segment, or one in a scene already", "piSegment");
            }
            if (m_match == null)
            {
                throw new InvalidOperationException("AddSegment: the scene is not in a match");
            }
            SegmentList documentSegments = m_match.Match.Segments;
            if (segment.Segment.Id == 0)
            {
                segment.Segment.Id = documentSegments.Count == 0 ? 1 : documentSegments.Max(s => s.Id) + 1;
            }
            if (segment.Segment.ReferenceId == 0)
            {
                segment.Segment.ReferenceId = documentSegments.Count == 0 ? 1 : documentSegments.Max(s => s.ReferenceId) + 1;
            }
            segment.Segment.Scene = m_scene;
            documentSegments.Add(segment.Segment);
            segment.AttachTo(this);

            int index = m_segments.Count(s => s.CueIn <= segment.CueIn);
            m_segments.Insert(index, segment);
            m_sectors.Insert(index, segment);
            if (ChildAdded != null)
            {
                ChildAdded(segment);
            }
        }

        /// <summary>
        /// Takes a segment of this scene out of the scene and out of the match's document.
        /// </summary>
        public void RemoveSegment(IPresenterItemSegment piSegment)
        {
            RemoveChild(piSegment);
        }

        /// <summary>
        /// Adds a view whose media is the given file; the match's media size counts the file, as
        /// UpdateDeviceTrackDuration counts a trimmed file's change.
        /// </summary>
        public void AddDeviceTrack(Uri media, MediaProperties mediaProperties)
        {
            if (m_match != null && media.IsAbsoluteUri && media.IsFile && File.Exists(media.LocalPath))
            {
                m_match.Match.OveralMediaSizeInBytes += new FileInfo(media.LocalPath).Length;
            }
            if (m_scene.DeviceTracks == null)
            {
                m_scene.DeviceTracks = new DeviceTrackList();
            }
            DeviceTrack deviceTrack = new DeviceTrack()
            {
                TrackId = m_scene.DeviceTracks.Count == 0 ? 0 : m_scene.DeviceTracks.Max(t => t.TrackId) + 1
            };
            deviceTrack.MediaList.Add(new TrimmedMedia(new Media() { LocalURL = media.OriginalString, VideoProperties = mediaProperties }));
            m_scene.DeviceTracks.Add(deviceTrack);
            RaisePropertyChanged("DeviceTrackList");
        }

        /// <summary>
        /// Removes the views whose media is the given file.
        /// </summary>
        public void RemoveDeviceTrack(Uri media)
        {
            if (m_scene.DeviceTracks == null)
            {
                return;
            }
            int removed = m_scene.DeviceTracks.RemoveAll(track => track.MediaList.Any(m => m.Media != null && m.Media.LocalURL == media.OriginalString));
            if (removed > 0)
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
        /// The media of the views whose file is the given one take the new duration; the scene's
        /// cues then span the new media, and the match's media size changes by sizeDelta bytes.
        /// </summary>
        public void UpdateDeviceTrackDuration(Uri media, long duration, long sizeDelta)
        {
            if (m_scene.DeviceTracks == null)
            {
                return;
            }
            PIHelper.SetMediaDuration(m_scene.DeviceTracks, media, duration);
            m_cueIn = null;
            m_cueOut = null;
            if (m_match != null)
            {
                m_match.Match.OveralMediaSizeInBytes += sizeDelta;
            }
            RaisePropertyChanged("MediaProperties");
            RaisePropertyChanged("CueIn");
            RaisePropertyChanged("CueOut");
        }

        /// <summary>
        /// The drawing documents take no data source manager: a scene has none to connect.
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

        private Media GetViewMedia(int viewIndex)
        {
            if (m_scene.DeviceTracks == null || viewIndex < 0 || viewIndex >= m_scene.DeviceTracks.Count)
            {
                return null;
            }
            TrimmedMedia trimmedMedia = m_scene.DeviceTracks[viewIndex].MediaList.FirstOrDefault();
            return trimmedMedia == null ? null : trimmedMedia.Media;
        }
    }
}
