/*
 * Holds one video capture device's identity as settable properties: its media framework, device
 * id, display name, its capture modes and a default capture mode value.
 */
using System;
using System.Collections.Generic;
using VAST.Common;
using VAST.Platform;

namespace VAST.Capture
{
    public class VideoCaptureDeviceDescriptor
    {
        public MediaFramework Framework { get; set; }

        public String DeviceId { get; set; }

        public String Name { get; set; }

        public Int32 DefaultCaptureMode { get; set; }

        public List<VideoCaptureMode> CaptureModes { get; set; }


    }
}
