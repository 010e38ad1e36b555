/*
 * Wraps a native window handle as a preview control, reports it as ready on every call and hands
 * the handle back as an object.
 */
using System;

namespace VAST.Capture
{
    public class MFPreviewControl : IPreviewControl
    {
        private IntPtr previewHwnd = IntPtr.Zero;

        public MFPreviewControl(IntPtr previewHwnd)
        {
            this.previewHwnd = previewHwnd;
        }

        public bool IsNativeControlReady()
        {
            return true;
        }

        public object GetNativeControl()
        {
            return previewHwnd;
        }
    }
}
