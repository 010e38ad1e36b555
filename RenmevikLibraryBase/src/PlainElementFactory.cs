using System;

namespace Renmevik.Library.Base
{
    /// <summary>
    /// Creates the plain element types of this library; a library extension derives from it to
    /// create its own types of some elements.
    /// </summary>
    public class PlainElementFactory : IElementFactory
    {
        /// <summary>
        /// A new document that reads its elements through this factory.
        /// </summary>
        public virtual Document CreateDocument() { return new Document(this); }
        public virtual Scene CreateScene() { return new Scene(); }
        public virtual Segment CreateSegment() { return new Segment(); }
        public virtual DeviceTrack CreateDeviceTrack(Guid kind) { return new DeviceTrack { Kind = kind }; }
        public virtual Media CreateMedia() { return new Media(); }
        public virtual TrimmedMedia CreateTrimmedMedia() { return new TrimmedMedia(); }
        public virtual Drawing CreateDrawing() { return new Drawing(); }
        public virtual AudioComment CreateAudioComment() { return new AudioComment(); }
        public virtual DeviceTrackProperty CreateDeviceTrackProperty() { return new DeviceTrackProperty(); }
        public virtual GraphicDataOverlay CreateGraphicDataOverlay() { return new GraphicDataOverlay(); }
        public virtual FileDescriptionItem CreateFileDescriptionItem() { return new FileDescriptionItem(); }
    }
}
