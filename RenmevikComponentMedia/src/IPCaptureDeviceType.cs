using System;

namespace Renmevik.Component.Media
{
    /// <summary>
    /// The kinds of network capture device (flags: discovery takes several). The other names
    /// stand for the same kinds.
    /// </summary>
    [Flags]
    public enum IPCaptureDeviceType
    {
        None = 0,
        IPCamera = 1,
        RTSPFeed = 2,
        SharedCamera = 4,
        OnVif = IPCamera,
        Camera = IPCamera,
        RTSP = RTSPFeed,
        RTSPCamera = RTSPFeed,
        RTSPUnicastClient = RTSPFeed,
        Internal_IPad_CameraPush = SharedCamera,
    }
}
