/*
 * Exposes an element's IP capture device and a Refresh call taking a selection flag.
 */
using Renmevik.Component.Media;

namespace Renmevik.Application.EasyCapture.PrefDialog
{
    public interface IIPSourceSummaryElement
    {
        IIPCaptureDevice IPCaptureDevice { get; }
        void Refresh(bool select);
    }
}
