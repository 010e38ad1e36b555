/*
 * A media sample that carries separate decode and presentation timestamps as long values.
 */
namespace Renmevik.Component.MediaCore;

public interface IMediaSample
{
    long DecodeTimeStamp { get; }
    long PresentationTimeStamp { get; }
}
