/*
 * Declares the contract shared by live capture view models. Each flow action (start, stop, toggle,
 * switch source and cancel) is offered as an ICommand, a method and a Can property, so bindings
 * and direct callers can use the same gates. Flow state is read-only: MediaFlowState, IsReady,
 * IsFlowing, LastError and the selected capture device. The data input device, preview orientation
 * and desired encoding profile can be set. A view box manager and a nested live preview view model
 * are also exposed.
 */
using System;

using Renmevik.Component.Media;
using Renmevik.Math;
using Renmevik.UICommon;
using Renmevik.Windows.Input;
using ICommand = System.Windows.Input.ICommand;


namespace Renmevik.ViewModel.Media
{
    public interface ILiveMediaViewModel : IMainViewModel, ICommandBinding
    {
        ICommand StartFlowCommand
        {
            get;
        }

        ICommand StopFlowCommand
        {
            get;
        }

        ICommand ToggleFlowCommand
        {
            get;
        }

        ICommand SwitchSourceCommand
        {
            get;
        }

        ICommand CancelFlowCommand
        {
            get;
        }

        /// <summary>
        /// Paired calls; an implementation is expected to balance each RegisterEvents with an
        /// UnregisterEvents.
        /// </summary>
        void RegisterEvents();

        void UnregisterEvents();

        void StartFlow();

        /// <summary>
        /// The overloads of StartFlow and ToggleFlow differ only in taking an explicit
        /// VideoOrientationEnum.
        /// </summary>
        void StartFlow(VideoOrientationEnum videoOrientationEnum);

        void StopFlow();

        void ToggleFlow();

        void ToggleFlow(VideoOrientationEnum videoOrientationEnum);

        void SwitchSource();

        Boolean CanSwitchSource
        {
            get;
        }

        /// <summary>
        /// The elapsed flow time is available both through this method and through the FlowDuration
        /// property.
        /// </summary>
        Int64 GetFlowDuration();

        void CancelFlow();

        /// <summary>
        /// Takes separate video and drawing viewports, plus a drawing rotation in degrees and a
        /// drawing scale.
        /// </summary>
        void SetViewPort(Rect2 videoViewPort, Rect2 drawingViewPort, Double drawingRotationDeg, Double drawingScale);

        Boolean CanStartFlow
        {
            get;
        }

        Boolean CanStopFlow
        {
            get;
        }

        Boolean CanToggleFlow
        {
            get;
        }

        Boolean CanCancelFlow
        {
            get;
        }

        MediaFlowState MediaFlowState
        {
            get;
        }

        Boolean IsReady
        {
            get;
        }

        Boolean IsFlowing
        {
            get;
        }

        Int64 FlowDuration
        {
            get;
        }

        IVideoAudioCaptureDevice SelectedCaptureDevice
        {
            get;
        }

        IDataSourceDeviceProxy SelectedDataInputDevice
        {
            get;
            set;
        }

        IViewBoxManager ViewBoxManager
        {
            get;
        }

        /// <summary>
        /// Fully qualified: Renmevik.Component.Media.VideoOrientationEnum is the one orientation enum.
        /// </summary>
        Renmevik.Component.Media.VideoOrientationEnum PreviewOrientation
        {
            get;
            set;
        }

        IVideoAudioEncodingProfile DesiredEncodingProfile
        {
            get;
            set;
        }

        Exception LastError
        {
            get;
        }

        ILivePreviewViewModel LivePreviewViewModel
        {
            get;
        }
    }
}
