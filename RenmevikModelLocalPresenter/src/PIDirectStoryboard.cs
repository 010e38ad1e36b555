/*
 * Implements a presenter storyboard that lives only in memory, whose sections are its
 * PIStoryboardItem children and whose drawing document is kept alongside. Two lists, children and
 * sections, hold the same items at the same indexes. AddChild, RemoveChild and MoveChild change
 * both together and then raise the matching event, and read-only views wrap both lists. Start and
 * End come from the first and last sections. Name and Description are set through
 * SetDocumentValue, while DrawingDocument raises its own change notification.
 */
using System;
using System.Collections.ObjectModel;
using Renmevik.Library.Base;
using Renmevik.Model.Presenter;

namespace Renmevik.Model.LocalPresenter
{
    /// <summary>
    /// A storyboard of the local presenter built directly in a drawing document (a split-screen
    /// composition): its drawing document holds the storyboard node, and the storyboard one item
    /// (a section whose cues span the node's item), which the one who builds it fills. It is kept
    /// in memory only.
    /// </summary>
    public class PIDirectStoryboard : PresenterItemBase, IDirectStoryboard
    {
        #region Fields
        /// <summary>
        /// Both lists must stay in step, because an item's index in one is used as its index in the
        /// other.
        /// </summary>
        private readonly ObservableCollection<IPresenterItem> m_children = new ObservableCollection<IPresenterItem>();
        private readonly ObservableCollection<IPresenterItemSection> m_sections = new ObservableCollection<IPresenterItemSection>();
        private Renmevik.Model.Drawing.IDocument m_drawingDocument;
        private string m_name = string.Empty;
        private string m_description = string.Empty;
        #endregion

        /// <summary>
        /// A storyboard whose drawing document holds an empty storyboard node, with its one item.
        /// </summary>
        public PIDirectStoryboard(IPresenterContext presenterContext)
            : base(presenterContext)
        {
            // The views wrap the live lists, so callers see every change but can't make one.
            Children = new ReadOnlyObservableCollection<IPresenterItem>(m_children);
            SectionList = new ReadOnlyObservableCollection<IPresenterItemSection>(m_sections);
            m_drawingDocument = new Renmevik.Model.Drawing.Document();
            m_drawingDocument.AddChild(new Renmevik.Model.Drawing.Storyboard());
            // Added through AddChild, so the item gets this storyboard as its parent; ChildAdded
            // can have no handlers yet.
            AddChild(new PIStoryboardItem(presenterContext));
        }

        #region IPresenterItem Members
        public override long Id
        {
            // Every instance reports Id 0.
            get { return 0; }
        }

        public override string Name
        {
            get { return m_name; }
            set { SetDocumentValue(m_name, value, v => m_name = v, "Name"); }
        }

        public override string Description
        {
            get { return m_description; }
            set { SetDocumentValue(m_description, value, v => m_description = v, "Description"); }
        }

        /// <summary>
        /// Not in the store: the local pool's empty reference.
        /// </summary>
        public override DCPReference ContentReference
        {
            get { return new DCPReference(PIMatch.LocalPoolId, 0, 0); }
        }

        public override IPresenterItem Parent
        {
            get { return null; }
        }

        public override KeywordList KeywordList
        {
            get { return null; }
        }

        public override string Thumbnail
        {
            get { return null; }
        }

        public override int GetChildCount()
        {
            return m_children.Count;
        }

        public override IPresenterItem GetChild(int index)
        {
            return m_children[index];
        }
        #endregion

        #region IPresenterItemDocument Members
        public ReadOnlyObservableCollection<IPresenterItemSection> SectionList { get; private set; }

        public long Start
        {
            // Start comes from the first section and End from the last, in list order, and an
            // empty storyboard spans 0 to 0; for example, sections 0–500 and 500–900 give Start 0
            // and End 900.
            get { return m_sections.Count == 0 ? 0 : m_sections[0].Start; }
        }

        public long End
        {
            get { return m_sections.Count == 0 ? 0 : m_sections[m_sections.Count - 1].End; }
        }

        /// <summary>
        /// Its videos are in its drawing document.
        /// </summary>
        public bool IsMedialess
        {
            get { return false; }
        }

        public bool AreAllSegmentKeywordsRetrieved
        {
            get { return true; }
        }

        public Renmevik.Model.Drawing.IDocument DrawingDocument
        {
            get { return m_drawingDocument; }
            set
            {
                // Assigning the same document again raises no notification.
                if (m_drawingDocument != value)
                {
                    m_drawingDocument = value;
                    RaisePropertyChanged("DrawingDocument");
                }
            }
        }

        public event PresenterItemAddedHandler ChildAdded;
        public event PresenterItemRemovedHandler ChildRemoved;
        public event PresenterItemMovedHandler ChildMoved;

        public void AddChild(IPresenterItem item)
        {
            // Any item that isn't a PIStoryboardItem throws InvalidCastException. The item is in
            // both lists before ChildAdded fires, so handlers see it in place.
            PIStoryboardItem storyboardItem = (PIStoryboardItem)item;
            storyboardItem.ParentStoryboard = this;
            m_children.Add(storyboardItem);
            m_sections.Add(storyboardItem);
            ChildAdded?.Invoke(storyboardItem);
        }

        public bool RemoveChild(IPresenterItem item)
        {
            // The index found in the children list is also used on the sections list, which works
            // because the other methods keep the two in step.
            int index = m_children.IndexOf(item);
            if (index < 0)
            {
                return false;
            }
            m_children.RemoveAt(index);
            m_sections.RemoveAt(index);
            ((PIStoryboardItem)item).ParentStoryboard = null;
            ChildRemoved?.Invoke(item, index);
            return true;
        }

        public bool MoveChild(IPresenterItem item, int newIndex)
        {
            int oldIndex = m_children.IndexOf(item);
            // newIndex must be an existing position; for example, with 3 children, 0 to 2 are
            // accepted and 3 is refused. Moving an item to its own index still raises ChildMoved.
            if (oldIndex < 0 || newIndex < 0 || newIndex >= m_children.Count)
            {
                return false;
            }
            m_children.Move(oldIndex, newIndex);
            m_sections.Move(oldIndex, newIndex);
            ChildMoved?.Invoke(item, oldIndex, newIndex);
            return true;
        }
        #endregion

        #region IStoryboard Members
        public int ChildCount
        {
            get { return m_children.Count; }
        }

        public ReadOnlyObservableCollection<IPresenterItem> Children { get; private set; }

        public string TempName { get; set; }

        public void Clear()
        {
            // Each removal goes through RemoveChild, last item first, so every item loses its
            // parent and raises ChildRemoved once.
            while (m_children.Count > 0)
            {
                RemoveChild(m_children[m_children.Count - 1]);
            }
        }

        /// <summary>
        /// Gives the target items of the same cues (its drawing document is copied by its owner).
        /// </summary>
        public void DeepCopyTo(IStoryboard target)
        {
            // The target is cleared, then gets one new item per child, in the same order, with the
            // same CueIn and CueOut.
            target.Clear();
            target.Name = Name;
            target.Description = Description;
            foreach (PIStoryboardItem item in m_children)
            {
                PIStoryboardItem copy = new PIStoryboardItem(PresenterContext) { CueIn = item.CueIn, CueOut = item.CueOut };
                target.AddChild(copy);
            }
        }
        #endregion
    }
}
