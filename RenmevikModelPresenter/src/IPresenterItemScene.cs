using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using Renmevik.Library.Base;

namespace Renmevik.Model.Presenter
{
    /// <summary>
    /// A scene of a match: one recording with its device tracks and cues.
    /// </summary>
    public interface IPresenterItemScene : IPresenterItemSection
    {
        IPresenterItemMatch ParentMatch { get; }
        ReadOnlyObservableCollection<IPresenterItemSegment> SegmentList { get; }
        int NormalSegmentCount { get; }
        int ReferenceId { get; }
        DeviceTrackList DeviceTrackList { get; }
        Renmevik.Model.Data.IDataSourceManager DataSourceManager { get; }
        Renmevik.Model.Drawing.IImageResourceManager ImageResourceManager { get; }
        string MediaPath { get; }
        string MediaRootDir { get; }
        string PreviewPath { get; }
        string PDPreviewPath { get; }

        void AddSegment(IPresenterItemSegment piSegment);
        void RemoveSegment(IPresenterItemSegment piSegment);
        void AddDeviceTrack(Uri media, MediaProperties mediaProperties);
        void RemoveDeviceTrack(Uri media);
        string GetThumbnail(int viewIndex);
        void SetThumbnail(int viewIndex, Uri imageMedia);
        void ResetThumbnail(int viewIndex);

        /// <summary>
        /// After the media file of a device track was replaced by a shorter (trimmed) one: the
        /// track's media takes the new duration, the scene's cues span it, and the document's
        /// media size changes by sizeDelta bytes.
        /// </summary>
        void UpdateDeviceTrackDuration(Uri media, long duration, long sizeDelta);
        void ConnectDataSourceManager(Renmevik.Model.Drawing.IDocument viewDrawingDocument);
        void ConnectImageResourceManager(Renmevik.Model.Drawing.IDocument viewDrawingDocument);
    }
}
