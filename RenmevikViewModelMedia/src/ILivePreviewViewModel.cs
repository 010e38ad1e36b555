/*
 * Declares preview control with change notification on top of ILivePreviewControl. It provides a
 * PreviewState, run, pause and stop methods, a CanPausePreview gate and a flag for transport
 * control support. Delays appear both as UInt32 values and as Double seconds. MaxPreviewDelaySec
 * can be set, but PreviewDelaySec is read-only, so the current delay is set only through
 * PreviewDelay.
 */
using System;
using System.ComponentModel;

using Renmevik.Component.Media;
using Renmevik.Math;
using Renmevik.UICommon;
using Renmevik.Library.Base;

namespace Renmevik.ViewModel.Media
{
    public interface ILivePreviewViewModel : ILivePreviewControl, INotifyPropertyChanged
    {
        Boolean SupportsPreviewTransportControl
        {
            get;
        }

        PreviewState PreviewState
        {
            get;
        }

        Double BufferingSec
        {
            get;
        }

        UInt32 MaxPreviewDelay
        {
            get;
            set;
        }

        Double MaxPreviewDelaySec
        {
            get;
            set;
        }

        UInt32 PreviewDelay
        {
            get;
            set;
        }

        Double PreviewDelaySec
        {
            get;
        }

        Boolean CanPausePreview
        {
            get;
        }

        void PausePreview();

        void RunPreview();

        void StopPreview();
    }
}
