/*
 * Presents one section of a local direct storyboard as a presenter item whose identity comes from
 * the storyboard that holds it. Its id is its index in the storyboard's Children, and its content
 * reference is built from that id, so both change when the item moves and read 0 while no
 * storyboard is set. Name, Description and the two cues are changed through SetDocumentValue.
 * Every view, sector and child member is a fixed empty answer, a no-op, a false or a
 * NotSupportedException, because the section draws on its storyboard's document and has no sectors
 * of its own.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Renmevik.Library.Base;
using Renmevik.Model.Presenter;

namespace Renmevik.Model.LocalPresenter
{
    /// <summary>
    /// An item of a local direct storyboard: a section spanning its cues, whose pictures are its
    /// storyboard's drawing document (it has no views and no sectors of its own).
    /// </summary>
    public class PIStoryboardItem : PresenterItemBase, IStoryboardItem
    {
        #region Fields
        /// <summary>
        /// Nothing in this class adds to this list, and AddChild throws, so SectorList is always
        /// empty.
        /// </summary>
        private readonly ObservableCollection<IPresenterItemSector> m_sectors = new ObservableCollection<IPresenterItemSector>();
        private long m_cueIn;
        private long m_cueOut;
        private string m_name = string.Empty;
        private string m_description = string.Empty;
        #endregion

        public PIStoryboardItem(IPresenterContext presenterContext)
            : base(presenterContext)
        {
            // The read-only collection wraps m_sectors rather than copying it, so it would show
            // any change made to the backing list.
            SectorList = new ReadOnlyObservableCollection<IPresenterItemSector>(m_sectors);
        }

        /// <summary>
        /// The storyboard that holds the item (set by its AddChild).
        /// </summary>
        internal PIDirectStoryboard ParentStoryboard { get; set; }

        #region IPresenterItem Members
        public override long Id
        {
            // Worked out on every read: the third child of its storyboard reads 2. An item with no
            // storyboard reads 0, the same as the first child, and one missing from Children reads
            // -1.
            get { return ParentStoryboard == null ? 0 : ParentStoryboard.Children.IndexOf(this); }
        }

        public override string Name
        {
            get { return m_name; }
            // Passes the old value, the new value, an assigning delegate and the property name, so
            // the field is only written through SetDocumentValue; the other settable properties
            // follow the same pattern.
            set { SetDocumentValue(m_name, value, v => m_name = v, "Name"); }
        }

        public override string Description
        {
            get { return m_description; }
            set { SetDocumentValue(m_description, value, v => m_description = v, "Description"); }
        }

        public override DCPReference ContentReference
        {
            // Built anew on each read from the local pool id, two zeros and Id, so it follows the
            // item's current position in the storyboard.
            get { return new DCPReference(PIMatch.LocalPoolId, 0, 0, Id); }
        }

        public override IPresenterItem Parent
        {
            get { return ParentStoryboard; }
        }

        public override KeywordList KeywordList
        {
            get { return null; }
        }

        public override string Thumbnail
        {
            get { return null; }
        }
        #endregion

        #region IPresenterItemSection Members
        public IPresenterItemDocument ParentDocument
        {
            get { return ParentStoryboard; }
        }

        public ReadOnlyObservableCollection<IPresenterItemSector> SectorList { get; private set; }

        public MediaProperties MediaProperties { get; set; }

        public long CueIn
        {
            get { return m_cueIn; }
            set { SetDocumentValue(m_cueIn, value, v => m_cueIn = v, "CueIn"); }
        }

        public long CueOut
        {
            get { return m_cueOut; }
            set { SetDocumentValue(m_cueOut, value, v => m_cueOut = v, "CueOut"); }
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

        /// <summary>
        /// True only for a span of positive length: CueIn 100 with CueOut 250 is valid, while equal
        /// cues or CueOut 80 are not.
        /// </summary>
        public bool IsSteppingRangeValid
        {
            get { return CueOut > CueIn; }
        }

        /// <summary>
        /// No views: what it shows is its storyboard's drawing document.
        /// </summary>
        public int[] ViewIndices
        {
            // A new empty array on every read, so no caller can change what another one sees.
            get { return new int[0]; }
        }

        public Dictionary<int, SectionView> SectionViewMap
        {
            // A fresh empty map on every read; adding to it changes nothing in the item.
            get { return new Dictionary<int, SectionView>(); }
        }

        /// <summary>
        /// These four events are declared for the interface but nothing in this class raises them.
        /// </summary>
        public event PresenterItemAddedHandler ChildAdded;
        public event PresenterItemRemovedHandler ChildRemoved;
        public event PresenterItemMovedHandler ChildMoved;
        public event SectionViewPropertyChangedHandler ViewPropertyChanged;

        public SectionView GetSectionView(int viewIndex)
        {
            return null;
        }

        /// <summary>
        /// Its length is the storyboard's.
        /// </summary>
        public bool CanAddDuration(long deltaDuration)
        {
            // Every change is refused, whether the delta is positive, negative or zero.
            return false;
        }

        public void ClipSectors()
        {
        }

        public void SetClippedCueIn(long clippedCueIn)
        {
            // Clipping only sets the cue, so it goes through the same SetDocumentValue path as a
            // direct assignment to CueIn.
            CueIn = clippedCueIn;
        }

        public void SetClippedCueOut(long clippedCueOut)
        {
            CueOut = clippedCueOut;
        }

        public void RepositionSector(IPresenterItemSector sector)
        {
        }

        public void AddChild(IPresenterItem item)
        {
            // Throws instead of ignoring the call, unlike RemoveChild, which reports false because
            // there is never a child to remove.
            throw new NotSupportedException("A storyboard item has no sectors of its own.");
        }

        public bool RemoveChild(IPresenterItem item)
        {
            return false;
        }

        public bool HasViewDrawingDocument(int viewIndex)
        {
            return false;
        }

        public Renmevik.Model.Drawing.IDocument GetViewDrawingDocument(int viewIndex)
        {
            return null;
        }

        public void SetViewDrawingDocument(int viewIndex, Renmevik.Model.Drawing.IDocument document)
        {
            throw new NotSupportedException("A storyboard item has no views of its own.");
        }
        #endregion
    }
}
