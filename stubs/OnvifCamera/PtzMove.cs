// Stand-in for an ONVIF IP camera: a PTZ command the stand-in camera received (a real camera
// would move its head); recorded so a caller can see what was sent.
namespace OnvifCamera
{
    public class PtzMove
    {
        /// <summary>ContinuousMove, AbsoluteMove, RelativeMove, GotoHomePosition or Stop.</summary>
        public string Operation { get; set; }
        public string ProfileToken { get; set; }
        public float? Pan { get; set; }
        public float? Tilt { get; set; }
        public float? Zoom { get; set; }
        /// <summary>The Timeout of a ContinuousMove (xs:duration), null when not sent.</summary>
        public string Timeout { get; set; }
        /// <summary>For Stop: whether pan/tilt and zoom were asked to stop.</summary>
        public bool StopPanTilt { get; set; }
        public bool StopZoom { get; set; }

        public override string ToString()
        {
            return string.Format("{0} profile={1} pan={2} tilt={3} zoom={4} timeout={5}", Operation, ProfileToken, Pan, Tilt, Zoom, Timeout);
        }
    }
}
