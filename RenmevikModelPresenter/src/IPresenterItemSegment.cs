/*
 * Declares a segment: a sector that is also annotatable and persisted, belongs to a scene, and has
 * a reference id, a segment type and an optional color tag (HasColor tells whether one is set).
 * For each view index it keeps a thumbnail and a drawing image, set as a Uri and read back as a
 * string.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using Renmevik.Library.Base;

namespace Renmevik.Model.Presenter
{
    /// <summary>
    /// A tagged segment of a match.
    /// </summary>
    public interface IPresenterItemSegment : IPresenterItemSector, IAnnotatableItem, IPresenterItemPersist
    {
        IPresenterItemScene ParentScene { get; }
        int ReferenceId { get; }
        SegmentTypeEnum SegmentType { get; }
        ColorTag Color { get; set; }
        bool HasColor { get; }

        void AddKeyword(Keyword keyword);
        string GetThumbnail(int viewIndex);
        void SetThumbnail(int viewIndex, Uri imageMedia);
        string GetDrawingImage(int viewIndex);
        void SetDrawingImage(int viewIndex, Uri imageMedia);
        void ResetAllThumbnails();
        void ResetAllDrawingImages();
        void UpdateAndHideAllTempViewDrawingDocuments(bool notifyIfModified);
    }
}
