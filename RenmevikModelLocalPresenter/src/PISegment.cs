/*
 * Wraps one library Segment for the presenter: its getters read that segment, and its setters
 * write it through SetDocumentValue with the changed property's name. AttachTo records the owning
 * PIScene, which the segment needs for its content reference, its view indices, clipping its cues
 * and saving. Drawings for view 0 live on the segment's own Drawing. Drawings for other views live
 * in SecundaryTracksProperties, keyed by view index and created on first write. Saving always goes
 * through the parent match as a SubStructure update, so the segment is stored only while it sits
 * in a scene that is in a match.
 */
using System;
using System.Collections.Generic;
using Renmevik.Library.Base;
using Renmevik.Model.Presenter;

namespace Renmevik.Model.LocalPresenter
{
    /// <summary>
    /// A segment of a local match, bound to its Segment of the library document: what is set
    /// through it is set on that segment, and saved with the match by UpdateDB.
    /// </summary>
    public class PISegment : PresenterItemBase, IPresenterItemSegment
    {
        #region Fields
        /// <summary>
        /// The same Segment object that PIScene.AddSegment puts into the match document's segment
        /// list, so edits made here are edits to the document.
        /// </summary>
        private readonly Segment m_segment;
        /// <summary>
        /// Null until AttachTo runs; each member that needs the scene checks for null and falls
        /// back to a scene-less value.
        /// </summary>
        private PIScene m_scene;
        #endregion

        /// <summary>
        /// A segment not in a scene yet; IPresenterItemScene.AddSegment puts it in one.
        /// </summary>
        public PISegment(IPresenterContext presenterContext, Segment segment)
            : base(presenterContext)
        {
            m_segment = segment;
        }

        /// <summary>
        /// Sets only the back reference. The callers, PIScene.AttachTo and PIScene.AddSegment, put
        /// the segment into the scene's lists and the document themselves.
        /// </summary>
        internal void AttachTo(PIScene scene)
        {
            m_scene = scene;
        }

        #region Properties
        /// <summary>
        /// The segment of the library document.
        /// </summary>
        public Segment Segment
        {
            get { return m_segment; }
        }
        #endregion

        #region IPresenterItem Members
        public override long Id
        {
            get { return m_segment.Id; }
        }

        public override string Name
        {
            get { return m_segment.Name; }
            set { SetDocumentValue(m_segment.Name, value, v => m_segment.Name = v, "Name"); }
        }

        public override string Description
        {
            get { return m_segment.CommentDescription; }
            set { SetDocumentValue(m_segment.CommentDescription, value, v => m_segment.CommentDescription = v, "Description"); }
        }

        public override DCPReference ContentReference
        {
            get
            {
                // A detached segment gets the local pool with zero collection, match and scene
                // ids, so its reference ends in its own Id after a zero path.
                DCPReference sceneReference = m_scene == null ? new DCPReference(PIMatch.LocalPoolId, 0, 0, 0) : m_scene.ContentReference;
                return new DCPReference(sceneReference.PoolId, sceneReference.CollectionId, sceneReference.MatchId, sceneReference.SceneId, Id);
            }
        }

        public override IPresenterItem Parent
        {
            get { return m_scene; }
        }

        public override KeywordList KeywordList
        {
            get { return m_segment.Keywords; }
        }

        public override string Thumbnail
        {
            get { return m_segment.Thumbnail; }
        }
        #endregion

        #region IPresenterItemSector Members
        public IPresenterItemSection ParentSection
        {
            get { return m_scene; }
        }

        public long CueIn
        {
            get { return m_segment.CueIn; }
            // Writes the raw value with no clipping and no reordering. SetClippedCueIn keeps the
            // value within the scene, and the scene's RepositionSector moves the segment into
            // CueIn order.
            set { SetDocumentValue(m_segment.CueIn, value, v => m_segment.CueIn = v, "CueIn"); }
        }

        public long CueOut
        {
            get { return m_segment.CueOut; }
            set { SetDocumentValue(m_segment.CueOut, value, v => m_segment.CueOut = v, "CueOut"); }
        }

        public bool IsDurationNotZero
        {
            // Zero and negative lengths both count as empty: CueIn 500 with CueOut 500, or with
            // CueOut 400, gives false.
            get { return CueOut > CueIn; }
        }

        public bool IsTemporary
        {
            get { return false; }
        }

        public int[] ViewIndices
        {
            // One view per device track of the scene; a segment outside a scene has no views.
            get { return m_scene == null ? new int[0] : m_scene.ViewIndices; }
        }

        public event SectorViewPropertyChangedHandler ViewPropertyChanged;

        public bool HasViewDrawingDocument(int viewIndex)
        {
            return GetViewDrawingDocument(viewIndex) != null;
        }

        /// <summary>
        /// The first view's drawing is the segment's own Drawing, the others' are those of the
        /// segment's secondary track properties.
        /// </summary>
        public Renmevik.Model.Drawing.IDocument GetViewDrawingDocument(int viewIndex)
        {
            if (viewIndex == 0)
            {
                // View 0 has no track property of its own; its drawing is the segment's Drawing.
                return ViewDrawings.Get(m_segment.Drawing);
            }
            return ViewDrawings.Get(m_segment.SecundaryTracksProperties, viewIndex);
        }

        public void SetViewDrawingDocument(int viewIndex, Renmevik.Model.Drawing.IDocument document)
        {
            if (viewIndex == 0)
            {
                m_segment.Drawing = ViewDrawings.Set(m_segment.Drawing, document);
            }
            else
            {
                // The property list is made on first write for a view above 0, so reads must allow
                // it to be null.
                if (m_segment.SecundaryTracksProperties == null)
                {
                    m_segment.SecundaryTracksProperties = new DeviceTrackProperties();
                }
                DeviceTrackProperty property = m_segment.SecundaryTracksProperties.FindOrCreateItem(viewIndex);
                property.Drawing = ViewDrawings.Set(property.Drawing, document);
            }
            if (ViewPropertyChanged != null)
            {
                ViewPropertyChanged(this, viewIndex, "DrawingDocument");
            }
        }

        /// <summary>
        /// Keeps CueIn within the scene: a value before the scene's start takes the start.
        /// </summary>
        public void SetClippedCueIn(long clippedCueIn)
        {
            // With the scene's CueIn at 1000, a value of 400 becomes 1000 and a value of 1500
            // stays 1500. Only the lower bound is applied here.
            CueIn = m_scene == null ? clippedCueIn : System.Math.Max(clippedCueIn, m_scene.CueIn);
        }

        /// <summary>
        /// Keeps CueOut within the scene: a value after the scene's end takes the end.
        /// </summary>
        public void SetClippedCueOut(long clippedCueOut)
        {
            // The scene's CueOut falls back to its first media's duration when it has not been
            // set. With that at 9000, a value of 12000 becomes 9000.
            CueOut = m_scene == null ? clippedCueOut : System.Math.Min(clippedCueOut, m_scene.CueOut);
        }
        #endregion

        #region IPresenterItemSegment Members
        public IPresenterItemScene ParentScene
        {
            get { return m_scene; }
        }

        public int ReferenceId
        {
            get { return m_segment.ReferenceId; }
        }

        /// <summary>
        /// The library document keeps tagged segments only.
        /// </summary>
        public SegmentTypeEnum SegmentType
        {
            get { return SegmentTypeEnum.NormalSegment; }
        }

        /// <summary>
        /// The colour is kept by name in the library segment; none (or a name not known) reads as
        /// INVALID, and setting INVALID clears it.
        /// </summary>
        public ColorTag Color
        {
            get
            {
                ColorTag color;
                // A missing or unparsable stored name reads as INVALID instead of throwing.
                if (String.IsNullOrEmpty(m_segment.Color) || !Enum.TryParse(m_segment.Color, out color))
                {
                    return ColorTag.INVALID;
                }
                return color;
            }
            set
            {
                // INVALID is stored as null, so it reads back as INVALID through the empty-name
                // case above.
                string colorName = value == ColorTag.INVALID ? null : value.ToString();
                SetDocumentValue(m_segment.Color, colorName, v => m_segment.Color = v, "Color");
            }
        }

        public bool HasColor
        {
            get { return Color != ColorTag.INVALID; }
        }

        public void AddKeyword(Keyword keyword)
        {
            if (m_segment.Keywords == null)
            {
                m_segment.Keywords = new KeywordList();
            }
            // A keyword whose value is already present is skipped, and no change is raised for it.
            if (!m_segment.Keywords.ContainsSameValue(keyword))
            {
                m_segment.Keywords.Add(keyword);
                RaisePropertyChanged("KeywordList");
            }
        }

        public string GetThumbnail(int viewIndex)
        {
            // The view index is not used: all views share the segment's single thumbnail.
            return m_segment.Thumbnail;
        }

        public void SetThumbnail(int viewIndex, Uri imageMedia)
        {
            SetDocumentValue(m_segment.Thumbnail, imageMedia == null ? null : imageMedia.OriginalString, v => m_segment.Thumbnail = v, "Thumbnail");
        }

        /// <summary>
        /// The image a view's drawing was rendered to, kept in that view's library Drawing (the
        /// segment's own for the first view).
        /// </summary>
        public string GetDrawingImage(int viewIndex)
        {
            // Reading passes create as false, so it never adds a track property or Drawing to the
            // document.
            Library.Base.Drawing drawing = viewIndex == 0 ? m_segment.Drawing : GetTrackDrawing(viewIndex, false);
            return drawing == null || drawing.ImageUri == null ? null : drawing.ImageUri.OriginalString;
        }

        public void SetDrawingImage(int viewIndex, Uri imageMedia)
        {
            // View 0 needs its Drawing made here, since GetTrackDrawing handles only the track
            // properties of the other views.
            if (viewIndex == 0 && m_segment.Drawing == null)
            {
                m_segment.Drawing = new Library.Base.Drawing();
            }
            Library.Base.Drawing drawing = viewIndex == 0 ? m_segment.Drawing : GetTrackDrawing(viewIndex, true);
            // The closure captures the Drawing chosen above, so the write lands on that view's
            // Drawing.
            SetDocumentValue(drawing.ImageUri, imageMedia, v => drawing.ImageUri = v, "DrawingImage");
        }

        private Library.Base.Drawing GetTrackDrawing(int viewIndex, bool create)
        {
            if (create && m_segment.SecundaryTracksProperties == null)
            {
                m_segment.SecundaryTracksProperties = new DeviceTrackProperties();
            }
            // When create is false, the lookup may find no property, or no property list at all;
            // in that case null is returned.
            DeviceTrackProperty property = m_segment.SecundaryTracksProperties == null ? null
                : create ? m_segment.SecundaryTracksProperties.FindOrCreateItem(viewIndex) : m_segment.SecundaryTracksProperties.FindTrackIndex(viewIndex);
            // Only the create path reaches here with a non-null property, because FindOrCreateItem
            // is expected to return one.
            if (create && property.Drawing == null)
            {
                property.Drawing = new Library.Base.Drawing();
            }
            return property == null ? null : property.Drawing;
        }

        public void ResetAllThumbnails()
        {
            // There is one thumbnail for all views, so clearing it once resets every view.
            SetThumbnail(0, null);
        }

        public void ResetAllDrawingImages()
        {
        }

        public void UpdateAndHideAllTempViewDrawingDocuments(bool notifyIfModified)
        {
        }
        #endregion

        #region IAnnotatableItem Members
        public AudioCommentList AudioCommentList
        {
            get { return m_segment.AudioComments; }
        }

        public int AnnotationCount
        {
            get { return m_segment.AudioComments == null ? 0 : m_segment.AudioComments.Count; }
        }

        public void AddAudioComment(AudioComment audioComment, bool updateDB)
        {
            if (m_segment.AudioComments == null)
            {
                m_segment.AudioComments = new AudioCommentList();
            }
            m_segment.AudioComments.Add(audioComment);
            RaisePropertyChanged("AudioCommentList");
            // Passing false leaves the save to the caller, for example when several changes are
            // batched.
            if (updateDB)
            {
                UpdateDB(PresenterItemPropertyEnum.SubStructure);
            }
        }
        #endregion

        #region IPresenterItemPersist Members
        /// <summary>
        /// A segment is saved with its match; one not in a match has nowhere to be saved.
        /// </summary>
        public void UpdateDB(PresenterItemPropertyEnum presenterItemPropertyEnumCombination)
        {
            // The requested property combination is not passed on: the match always saves its
            // whole substructure. A segment not in a scene in a match is not saved, and no error
            // is raised.
            if (m_scene != null && m_scene.ParentMatch != null)
            {
                m_scene.ParentMatch.UpdateDB(PresenterItemPropertyEnum.SubStructure);
            }
        }

        public void UpdateDB(PresenterItemPropertyEnum presenterItemPropertyEnumCombination, IDocumentFastUpdateHint hint)
        {
            if (m_scene != null && m_scene.ParentMatch != null)
            {
                // Same as the overload above, with the caller's hint handed to the match
                // unchanged.
                m_scene.ParentMatch.UpdateDB(PresenterItemPropertyEnum.SubStructure, hint);
            }
        }
        #endregion
    }
}
