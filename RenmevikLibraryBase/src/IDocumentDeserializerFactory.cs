namespace Renmevik.Library.Base
{
    /// <summary>
    /// Creates the elements of a document while it is read, so that a library extension can
    /// read a document into its own element types (derived from these).
    /// </summary>
    public interface IDocumentDeserializerFactory
    {
        Scene CreateScene();
        Segment CreateSegment();
        DeviceTrack CreateDeviceTrack();
        Media CreateMedia();
        Drawing CreateDrawing();
        AudioComment CreateAudioComment();
        DeviceTrackProperty CreateDeviceTrackProperty();
        GraphicDataOverlay CreateGraphicDataOverlay();
        FileDescriptionItem CreateFileDescriptionItem();
    }
}
