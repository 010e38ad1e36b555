/*
 * Decoder state that holds only whether end of stream was reached.
 */
namespace Renmevik.Component.MonoDroidMedia.VideoComposition
{
    public struct MediaDecoderState
    {
        public bool IsEndOfStream;
    }
}
