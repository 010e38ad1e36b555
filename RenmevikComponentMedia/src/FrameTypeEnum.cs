
/*
 * Frame layouts a video encoding profile can name; Undefined is value zero.
 */
namespace Renmevik.Component.Media
{
    public enum FrameTypeEnum
    {
        Undefined,
        Progressive,
        Interlaced,
        IP_P,
    }
}
