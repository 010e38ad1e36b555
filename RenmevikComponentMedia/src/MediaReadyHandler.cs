
/*
 * Event signature carrying the media buffer source that became ready.
 */
namespace Renmevik.Component.Media
{
    public delegate void MediaReadyHandler(IMediaBufferSource sender);
}
