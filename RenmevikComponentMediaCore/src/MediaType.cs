/*
 * Media kinds with explicit values; Unknown is zero and therefore the default.
 */
namespace Renmevik.Component.MediaCore;

public enum MediaType
{
    Unknown = 0,
    Video = 1,
    Audio = 2,
    Data = 3
}
