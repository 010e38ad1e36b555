/*
 * Shows a segment as one sector of a playlist. Name, description, dates, keywords, cues, views and
 * drawings are read from the segment, and cue and drawing writes are passed on to it. Without a
 * segment every getter falls back to an empty value, writes are ignored, and the sector is never
 * playable. Name, description, modified date, playability and the cue members are virtual so a
 * derived sector can keep values of its own.
 */
using System;
using Renmevik.Library.Base;
using Renmevik.Model.Presenter;

namespace Renmevik.Model.PresenterCommon
{
    /// <summary>
    /// A sector of a playlist: a segment as the playlist shows it (its name, cues and views are
    /// the segment's unless the derived sector keeps its own). A sector without a segment (one
    /// whose segment is gone from the server) has no cues and does not play.
    /// </summary>
    public class PIPlaylistSector : PIBase, IPlaylistSector
    {
        private readonly long m_id;
        private readonly IPresenterItemSegment m_segment;
        /// <summary>
        /// The local playability switch. IsPlayable also requires a segment.
        /// </summary>
        private bool m_isPlayable = true;
        private DateTime m_modifiedDate;

        public PIPlaylistSector(long id, IPresenterItemSegment segment)
        {
            m_id = id;
            m_segment = segment;
            if (segment != null)
            {
                // Copies the segment's content reference into the inherited field, so the sector
                // refers to the same content as its segment.
                m_contentReference = segment.ContentReference;
            }
        }

        #region IPresenterItem Members
        public long Id
        {
            get { return m_id; }
        }

        public virtual string Name
        {
            get { return m_segment == null ? null : m_segment.Name; }
            // Assignments are ignored; the name is always the segment's.
            set { }
        }

        public virtual string Description
        {
            get { return m_segment == null ? null : m_segment.Description; }
            set { }
        }

        public PresenterItemStateEnum State
        {
            // A sector without a segment reports Loaded, because there is nothing left to load.
            get { return m_segment == null ? PresenterItemStateEnum.Loaded : m_segment.State; }
        }

        public string Thumbnail
        {
            get { return m_segment == null ? null : m_segment.Thumbnail; }
        }

        public DateTime CreatedDate
        {
            get { return m_segment == null ? ModifiedDate : m_segment.CreatedDate; }
        }

        public virtual DateTime ModifiedDate
        {
            // The stored value is returned only when there is no segment. With a segment, a set
            // has no visible effect here.
            get { return m_segment == null ? m_modifiedDate : m_segment.ModifiedDate; }
            set { m_modifiedDate = value; }
        }

        public virtual bool IsPlayable
        {
            // For example, with the flag true and no segment this is false.
            get { return m_isPlayable && m_segment != null; }
            set
            {
                // Raises IsPlayable only when the flag actually changes, even if the combined
                // value stays false because the segment is missing.
                if (m_isPlayable != value)
                {
                    m_isPlayable = value;
                    RaisePropertyChanged("IsPlayable");
                }
            }
        }

        public KeywordList KeywordList
        {
            get { return m_segment == null ? null : m_segment.KeywordList; }
        }

        public bool IsKeywordListNull
        {
            get { return KeywordList == null; }
        }
        #endregion

        #region IPlaylistSector Members
        public IPresenterItem PresenterItem
        {
            get { return m_segment; }
        }

        /// <summary>
        /// A plain stored index that this class never computes; whoever builds the playlist must
        /// keep it current.
        /// </summary>
        public int IndexInParentPlaylist { get; set; }

        public IPresenterItemSection ParentSection
        {
            // Null when the parent is not an IPresenterItemSection. ParentPlaylistSection casts
            // the same parent to IPlaylistSection.
            get { return Parent as IPresenterItemSection; }
        }

        public IPlaylistSection ParentPlaylistSection
        {
            get { return Parent as IPlaylistSection; }
        }

        public virtual long CueIn
        {
            get { return m_segment == null ? 0 : m_segment.CueIn; }
            set
            {
                if (m_segment != null)
                {
                    // Writes straight into the segment, so every other holder of that segment sees
                    // the new cue.
                    m_segment.CueIn = value;
                }
            }
        }

        public virtual long CueOut
        {
            get { return m_segment == null ? 0 : m_segment.CueOut; }
            set
            {
                if (m_segment != null)
                {
                    m_segment.CueOut = value;
                }
            }
        }

        public virtual long Duration
        {
            // For example, cues of 100 and 250 give 150. Without a segment both cues are 0, so the
            // duration is 0.
            get { return CueOut - CueIn; }
        }

        public virtual bool IsDurationNotZero
        {
            get { return Duration > 0; }
        }

        /// <summary>
        /// True when the cues lie within the media: cue in before cue out, neither negative.
        /// </summary>
        public virtual bool HasValidCues
        {
            // Equal cues also pass: 0 and 0 is valid, while 10 and 5 is not.
            get { return CueIn >= 0 && CueOut >= CueIn; }
        }

        public bool IsTemporary
        {
            get { return false; }
        }

        public int[] ViewIndices
        {
            get { return m_segment == null ? new int[0] : m_segment.ViewIndices; }
        }

        public event SectorViewPropertyChangedHandler ViewPropertyChanged
        {
            // Subscriptions go directly onto the segment's event. Without a segment they are
            // dropped, and the segment field never changes after construction.
            add { if (m_segment != null) m_segment.ViewPropertyChanged += value; }
            remove { if (m_segment != null) m_segment.ViewPropertyChanged -= value; }
        }

        public bool HasViewDrawingDocument(int viewIndex)
        {
            return m_segment != null && m_segment.HasViewDrawingDocument(viewIndex);
        }

        public Renmevik.Model.Drawing.IDocument GetViewDrawingDocument(int viewIndex)
        {
            return m_segment == null ? null : m_segment.GetViewDrawingDocument(viewIndex);
        }

        public void SetViewDrawingDocument(int viewIndex, Renmevik.Model.Drawing.IDocument document)
        {
            if (m_segment != null)
            {
                m_segment.SetViewDrawingDocument(viewIndex, document);
            }
        }

        public void SetClippedCueIn(long clippedCueIn)
        {
            // Passes through the CueIn setter, so the clipped value lands on the segment with no
            // range check here.
            CueIn = clippedCueIn;
        }

        public void SetClippedCueOut(long clippedCueOut)
        {
            CueOut = clippedCueOut;
        }
        #endregion
    }
}
