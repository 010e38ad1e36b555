// Stand-in for an ONVIF IP camera: starts the stand-in camera on 127.0.0.1 and prints each PTZ
// command it receives. Usage: dotnet run --project stubs/OnvifCamera [port] (default 8899).
using System;

namespace OnvifCamera
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 8899;
            using (OnvifCameraServer camera = new OnvifCameraServer(port))
            {
                camera.Profiles.Add(new CameraProfile { Token = "profile_hd", Name = "HD", StreamPath = "hd" });
                camera.Profiles.Add(new CameraProfile { Token = "profile_sd", Name = "SD", Width = 640, Height = 360, BitrateLimit = 1024, StreamPath = "sd" });
                camera.PtzMoveReceived += move => Console.WriteLine(move);
                camera.Start();
                Console.WriteLine("ONVIF camera stand-in: device service at {0}, WS-Discovery on udp 127.0.0.1:{1}", camera.DeviceServiceUri, camera.DiscoveryPort);
                Console.WriteLine("Press Enter to stop.");
                // With no console input (started in the background) it runs until the process is stopped.
                if (Console.ReadLine() == null)
                    System.Threading.Thread.Sleep(System.Threading.Timeout.Infinite);
            }
            return 0;
        }
    }
}
