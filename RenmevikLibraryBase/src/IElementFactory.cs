using System;

namespace Renmevik.Library.Base
{
    /// <summary>
    /// Creates the elements of documents: a library session creates new ones through it, and a
    /// document reads its elements through it, so that a library extension gets its own element
    /// types (derived from these) in both cases. A device track is created for its kind, so an
    /// extension can give a track of its own kind its extension object.
    /// </summary>
    public interface IElementFactory
    {
        Document CreateDocument();
        Scene CreateScene();
        Segment CreateSegment();
        DeviceTrack CreateDeviceTrack(Guid kind);
        Media CreateMedia();
        TrimmedMedia CreateTrimmedMedia();
        Drawing CreateDrawing();
        AudioComment CreateAudioComment();
        DeviceTrackProperty CreateDeviceTrackProperty();
        GraphicDataOverlay CreateGraphicDataOverlay();
        FileDescriptionItem CreateFileDescriptionItem();
    }
}
