namespace Renmevik.Library.Base
{
    /// <summary>
    /// Reads a document into the plain element types of this library.
    /// </summary>
    internal class PlainDocumentDeserializerFactory : IDocumentDeserializerFactory
    {
        public Scene CreateScene() { return new Scene(); }
        public Segment CreateSegment() { return new Segment(); }
        public DeviceTrack CreateDeviceTrack() { return new DeviceTrack(); }
        public Media CreateMedia() { return new Media(); }
        public Drawing CreateDrawing() { return new Drawing(); }
        public AudioComment CreateAudioComment() { return new AudioComment(); }
        public DeviceTrackProperty CreateDeviceTrackProperty() { return new DeviceTrackProperty(); }
        public GraphicDataOverlay CreateGraphicDataOverlay() { return new GraphicDataOverlay(); }
        public FileDescriptionItem CreateFileDescriptionItem() { return new FileDescriptionItem(); }
    }
}
