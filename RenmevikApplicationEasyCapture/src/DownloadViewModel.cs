/*
 * Holds the state of one pending download (parsed link, document references, destination match,
 * started and success flags, destination collection) and passes its completion on to
 * DownloadFinished subscribers.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.App;
using AndroidX.Fragment.App;




using Renmevik.Application.EasyCaptureBase;
using Renmevik.Application.EasyCaptureBase.Resources;
using Renmevik.Common;
using Renmevik.Library.Web;

namespace Renmevik.Application.EasyCapture
{
	public class DownloadViewModel
	{
		public long DestinationCollection;

		public AppLinkParser m_appLinkParser;
		public Library.Base.DCPReference[] m_documentReferences;
		public Model.Presenter.IPresenterItemMatch m_destinationMatch;
		public bool m_downloadStarted;
		public bool m_downloadSuccess;

		public event DownloadFinishedHandler DownloadFinished;

		/// <summary>
		/// Returns every field to its starting value. Handlers attached to DownloadFinished stay
		/// attached.
		/// </summary>
		public void Reset()
		{
			m_appLinkParser = null;
			m_documentReferences = null;
			m_destinationMatch = null;
			m_downloadSuccess = false;
			m_downloadStarted = false;
			DestinationCollection = 0;
		}

		/// <summary>
		/// Raises DownloadFinished only when a handler is attached; with none the call does
		/// nothing.
		/// </summary>
		public void DoDownloadFinished(FragmentActivity activity, bool result)
		{
			if (DownloadFinished != null)
				DownloadFinished(activity, result);
		}
	}
}
