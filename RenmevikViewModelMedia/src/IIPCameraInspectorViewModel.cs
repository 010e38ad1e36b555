/*
 * Extends the IP capture device enumerator with a settable selected device and a parameterless
 * change event.
 */
using System;

using Renmevik.Component.Media;

namespace Renmevik.ViewModel.Media
{
    public interface IIPCameraInspectorViewModel : IIPCaptureDeviceEnumerator
    {
        ICaptureDevice SelectedItem
        {
            get;
            set;
        }

        event Action SelectedItemChanged;
    }
}
