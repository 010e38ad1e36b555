namespace Renmevik.Library.Base
{
    /// <summary>
    /// Reads a document into the plain element types of this library; a library extension
    /// derives from it to create its own types of some elements.
    /// </summary>
    public class PlainDocumentDeserializerFactory : IDocumentDeserializerFactory
    {
        public virtual Scene CreateScene() { return new Scene(); }
        public virtual Segment CreateSegment() { return new Segment(); }
        public virtual DeviceTrack CreateDeviceTrack() { return new DeviceTrack(); }
        public virtual Media CreateMedia() { return new Media(); }
        public virtual Drawing CreateDrawing() { return new Drawing(); }
        public virtual AudioComment CreateAudioComment() { return new AudioComment(); }
        public virtual DeviceTrackProperty CreateDeviceTrackProperty() { return new DeviceTrackProperty(); }
        public virtual GraphicDataOverlay CreateGraphicDataOverlay() { return new GraphicDataOverlay(); }
        public virtual FileDescriptionItem CreateFileDescriptionItem() { return new FileDescriptionItem(); }
    }
}
