// Stand-in for an ONVIF IP camera: one media profile the stand-in camera offers (what a real
// camera reports in GetProfiles and streams at the URI GetStreamUri gives).
namespace OnvifCamera
{
    public class CameraProfile
    {
        public string Token { get; set; }
        public string Name { get; set; }
        /// <summary>JPEG, MPEG4 or H264.</summary>
        public string Encoding { get; set; } = "H264";
        public int Width { get; set; } = 1920;
        public int Height { get; set; } = 1080;
        public int FrameRateLimit { get; set; } = 25;
        public int EncodingInterval { get; set; } = 1;
        public int BitrateLimit { get; set; } = 4096;
        public int GovLength { get; set; } = 50;
        /// <summary>Path of the RTSP stream of this profile, e.g. "stream1".</summary>
        public string StreamPath { get; set; }
    }
}
