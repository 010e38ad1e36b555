
namespace Renmevik.Component.Media
{
    /// <summary>
    /// Where the probing of an IP camera stands. IPCameraImp casts Network.Onvif.Camera.StatusEnum
    /// to it by number, so the order is that of Camera.StatusEnum.
    /// </summary>
    public enum IPCameraStatusEnum
    {
        Idle,
        ReachableAndNotOnvif,
        ReachableAndOnvif,
        Connected,
        NoPTZ,
        Error,
    }
}
