/*
 * Declares a section of a presenter document: a child item with a parent document, its own media
 * properties and cue range, and an ordered list of sectors that it adds, removes, moves and clips.
 * Each view of the section is numbered by an int view index, has a SectionView and may own a
 * drawing document.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using Renmevik.Library.Base;

namespace Renmevik.Model.Presenter
{
    /// <summary>
    /// A part of a document with its own media: a scene or a playlist section.
    /// </summary>
    public interface IPresenterItemSection : IPresenterItem, Renmevik.Model.Drawing.IMultiViewDrawingDocumentOwner
    {
        IPresenterItemDocument ParentDocument { get; }
        ReadOnlyObservableCollection<IPresenterItemSector> SectorList { get; }
        MediaProperties MediaProperties { get; set; }
        /// <summary>
        /// CueIn and CueOut are settable, while Start, End and the stepping cues are read-only
        /// through this interface.
        /// </summary>
        long CueIn { get; set; }
        long CueOut { get; set; }
        long Start { get; }
        long End { get; }
        long SteppingCueIn { get; }
        long SteppingCueOut { get; }
        bool IsSteppingRangeValid { get; }
        int[] ViewIndices { get; }
        /// <summary>
        /// ViewIndices and SectionViewMap use the same int view index that GetSectionView and the
        /// drawing-document methods take.
        /// </summary>
        Dictionary<int, SectionView> SectionViewMap { get; }

        event PresenterItemAddedHandler ChildAdded;
        event PresenterItemRemovedHandler ChildRemoved;
        event PresenterItemMovedHandler ChildMoved;
        event SectionViewPropertyChangedHandler ViewPropertyChanged;

        SectionView GetSectionView(int viewIndex);
        bool CanAddDuration(long deltaDuration);
        void ClipSectors();

        /// <summary>
        /// Narrow the section's play range to an interval (the sectors follow with ClipSectors).
        /// </summary>
        void SetClippedCueIn(long clippedCueIn);
        /// <summary>
        /// The out-end counterpart of SetClippedCueIn.
        /// </summary>
        void SetClippedCueOut(long clippedCueOut);
        void RepositionSector(IPresenterItemSector sector);
        void AddChild(IPresenterItem item);
        bool RemoveChild(IPresenterItem item);
        Renmevik.Model.Drawing.IDocument GetViewDrawingDocument(int viewIndex);
        void SetViewDrawingDocument(int viewIndex, Renmevik.Model.Drawing.IDocument document);
        bool HasViewDrawingDocument(int viewIndex);
    }
}
