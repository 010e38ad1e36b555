namespace Renmevik.Library.Base
{
    /// <summary>
    /// Visits every element of a local document: Document.Accept calls VisitDocument, then visits
    /// its attached files, its media (its Medias and those its device tracks hold in place), each
    /// scene with its device track properties (and their drawings) and overlays, and each segment
    /// with its drawing, audio comments and track properties.
    /// </summary>
    public interface ILocalVisitor
    {
        void VisitAudioComment(AudioComment comment);
        void VisitDocument(Document document);
        void VisitDrawing(Drawing drawing);
        void VisitFileDescriptionItem(FileDescriptionItem fileDescItem);
        void VisitMedia(Media media);
        void VisitScene(Scene scene);
        void VisitSegment(Segment segment);
        void VisitDeviceTrackProperty(DeviceTrackProperty dtp);
        void VisitGraphicDataOverlay(GraphicDataOverlay go);
    }
}
