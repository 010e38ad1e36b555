using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using Renmevik.Library.Base;

namespace Renmevik.Model.Presenter
{
    /// <summary>
    /// A presenter item that can be opened and played: a match, a playlist or a storyboard.
    /// </summary>
    public interface IPresenterItemDocument : IPresenterItem
    {
        ReadOnlyObservableCollection<IPresenterItemSection> SectionList { get; }
        long Start { get; }
        long End { get; }
        bool IsMedialess { get; }
        bool AreAllSegmentKeywordsRetrieved { get; }
        Renmevik.Model.Drawing.IDocument DrawingDocument { get; set; }

        event PresenterItemAddedHandler ChildAdded;
        event PresenterItemRemovedHandler ChildRemoved;
        event PresenterItemMovedHandler ChildMoved;

        void AddChild(IPresenterItem item);
        bool RemoveChild(IPresenterItem item);
        bool MoveChild(IPresenterItem item, int newIndex);
    }
}
