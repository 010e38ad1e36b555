using Renmevik.Application.EasyCaptureBase;
using Renmevik.Component.Media;
using Renmevik.Model.Presenter;

namespace Renmevik.Application.EasyCapture
{
	/// <summary>
	/// The import of videos of the device (picked in the gallery or recorded by the camera) as new
	/// local documents; GalleryImporterProgressFragment shows its progress and result, so its status
	/// goes to the application's log.
	/// </summary>
	public class MultiVideoImporterViewModel : MultiVideoImporterViewModelBase
	{
		public MultiVideoImporterViewModel(string[] urls, IPresenterContext presenterContext, IVideoComponentFactory videoComponentFactory)
			: base(urls, presenterContext, videoComponentFactory)
		{
		}

		protected override void ShowStatus(string message, float progress)
		{
			SystemUIHandlerStatic.LogInfo(string.Format("MultiVideoImporterViewModel --- {0} ({1:P0})", message, progress));
		}

		protected override void HideStatus()
		{
		}

		protected override void ShowSuccessStatus(string message)
		{
			SystemUIHandlerStatic.LogInfo("MultiVideoImporterViewModel --- " + message);
		}
	}
}
