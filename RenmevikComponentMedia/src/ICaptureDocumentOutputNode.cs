
/*
 * An output of a capture document: its id, encoding profile and type.
 */
namespace Renmevik.Component.Media
{
    public interface ICaptureDocumentOutputNode
    {
        int Id { get; }
        IEncodingProfile EncodingProfile { get; }
        CaptureDocumentOutputNodeType Type { get; }
    }
}
