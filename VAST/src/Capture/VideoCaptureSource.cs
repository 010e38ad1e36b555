using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Threading.Tasks;
using VAST.Common;
using VAST.Media;

/////////////////////////////////////////////////////////////////////////////////

namespace VAST.Capture
{
	/// <summary>
	/// Enumerates the capturable video source kinds.
	/// </summary>
	public enum VideoSourceKind
	{
		/// <summary>A hardware capture device.</summary>
		CaptureDevice,
		/// <summary>Desktop screen capture.</summary>
		Screen,
		/// <summary>Static image or text.</summary>
		Overlay
	}

	/// <summary>
	/// Interface for a preview control (typically a UI panel).
	/// </summary>
	public interface IPreviewControl
	{
		/// <returns>True if either the internal or optional external preview control
		/// is ready to be used.</returns>
		bool IsNativeControlReady();

		/// <summary>
		/// Gets the native preview control.
		/// </summary>
		/// <returns>
		/// On Android this returns the preview/render Surface. On iOS this returns an
		/// instance of the PreviewView class.
		/// </returns>
		object GetNativeControl();
	}

	/// <summary>
	/// Interface for a specialized video capture media source.
	/// </summary>
	public interface IVideoCaptureSource : IMediaSource
	{
		/// <summary>
		/// Output settings of the composed, encoded picture; Capture properties describe the raw
		/// camera input.
		/// </summary>
		int Width { get; set; }
		int Height { get; set; }
		Codec Codec { get; set; }
		Rational Framerate { get; set; }
		int KeyframeInterval { get; set; }
		int Bitrate { get; set; }
		int Profile { get; set; }
		int Level { get; set; }
		IPreviewControl PreviewControl { get; set; }
		float Brightness { get; set; }
		float Contrast { get; set; }
		int BlurSize { get; set; }

		bool IsCameraEnabled { get; set; }
		string CameraId { get; set; }
		int CaptureWidth { get; set; }
		int CaptureHeight { get; set; }
		Rational CaptureFramerate { get; set; }
		/// <summary>
		/// Camera, screen and overlay layers are placed by their locations and stacked by their Z
		/// orders.
		/// </summary>
		int CameraRotation { get; set; }
		Rect CameraLocation { get; set; }
		int CameraZOrder { get; set; }

		bool IsScreenEnabled { get; set; }
		Rect ScreenLocation { get; set; }
		int ScreenZOrder { get; set; }

		ObservableCollection<OverlayImage> OverlayImages { get; set; }
		int OverlayImagesZOrder { get; set; }

		ObservableCollection<OverlayText> OverlayTexts { get; set; }
		int OverlayTextsZOrder { get; set; }

		/// <summary>
		/// The expected counts and maximum size let the source set up resources before capturing.
		/// </summary>
		void Initialize(int expectedSourceObjectCount, int expectedMaxWidth, int expectedMaxHeight);
		void Uninitialize();
		/// <summary>
		/// The snapshot is delivered asynchronously as an image stream.
		/// </summary>
		Task<Stream> TakeSnapshot();

		List<VideoCaptureDeviceDescriptor> EnumerateDevices();
	}
}
