namespace Renmevik.Component.MonoDroidMedia.Glx
{
    using System;
    using Android.Views;

    /// <summary>
    /// A message to the GL loop: its kind, and what that kind carries (the surface holder and
    /// its format and size for the surface events, the frame time for DoFrame, the action to run
    /// on the GL thread for Action).
    /// </summary>
    public class GlMessage
    {
        public GlEventTypeEnum EventType { get; set; }

        public ISurfaceHolder Holder { get; set; }

        public Android.Graphics.Format Format { get; set; }

        public int Width { get; set; }

        public int Height { get; set; }

        public long FrameTimeNanoSecs { get; set; }

        public Action Action { get; set; }
    }
}
