
namespace Renmevik.Component.MediaCore;

/// <summary>
/// The format of an audio stream, as the platform describes it.
/// </summary>
public interface IAudioFormat
{
}
