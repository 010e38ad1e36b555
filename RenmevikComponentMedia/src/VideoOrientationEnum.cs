
namespace Renmevik.Component.Media
{
    /// <summary>
    /// The clockwise rotation, in degrees, that turns the stored video upright.
    /// VideoOrientationNone means the orientation is not known; Default is Normal.
    /// </summary>
    public enum VideoOrientationEnum
    {
        VideoOrientationNone = -1,
        Normal = 0,
        Rotated90 = 90,
        Rotated180 = 180,
        Rotated270 = 270,
        Default = Normal,
    }
}
