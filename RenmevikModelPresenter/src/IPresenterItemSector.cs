/*
 * Declares a sector: a time range from CueIn to CueOut inside a parent section, which may be
 * temporary and may have zero duration. It has a drawing document per int view index and an event
 * for changes to one view's properties, and its clipped-cue setters mirror the section's.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using Renmevik.Library.Base;

namespace Renmevik.Model.Presenter
{
    /// <summary>
    /// A time range of a document: a segment, a playlist or storyboard sector.
    /// </summary>
    public interface IPresenterItemSector : IPresenterItem, Renmevik.Model.Drawing.IMultiViewDrawingDocumentOwner
    {
        IPresenterItemSection ParentSection { get; }
        long CueIn { get; set; }
        long CueOut { get; set; }
        bool IsDurationNotZero { get; }
        bool IsTemporary { get; }
        int[] ViewIndices { get; }

        event SectorViewPropertyChangedHandler ViewPropertyChanged;

        bool HasViewDrawingDocument(int viewIndex);
        Renmevik.Model.Drawing.IDocument GetViewDrawingDocument(int viewIndex);
        void SetViewDrawingDocument(int viewIndex, Renmevik.Model.Drawing.IDocument document);
        void SetClippedCueIn(long clippedCueIn);
        void SetClippedCueOut(long clippedCueOut);
    }
}
