/*
 * Forwards WebView callbacks to a WebNavigatorActivity. CustomWebViewClient hands URL-override
 * decisions to the activity and asks it to rebuild its options menu when a page finishes, while
 * CustomWebChromeClient passes load progress to the activity's progress bar.
 */
using Android.Webkit;

namespace Renmevik.Application.EasyCapture
{
	public class CustomWebViewClient : Android.Webkit.WebViewClient
	{
		WebNavigatorActivity m_navigatorActivity;

		public CustomWebViewClient(WebNavigatorActivity webNavigatorActivity)
		{
			m_navigatorActivity = webNavigatorActivity;
		}

		public override bool ShouldOverrideUrlLoading(WebView view, IWebResourceRequest request)
		{
			return m_navigatorActivity.ShouldOverrideUrlLoading (view, request);
		}

		public override WebResourceResponse ShouldInterceptRequest(WebView view, IWebResourceRequest request)
		{
			return base.ShouldInterceptRequest(view, request);
		}

		public override void OnPageFinished(WebView view, string url)
		{
			base.OnPageFinished(view, url);
			// Rebuilding the menu after each page lets the back and forward items follow the
			// WebView's new history.
			this.m_navigatorActivity.InvalidateOptionsMenu();
		}

	}


	public class CustomWebChromeClient : Android.Webkit.WebChromeClient
	{
		WebNavigatorActivity m_navigatorActivity;

		public CustomWebChromeClient(WebNavigatorActivity webNavigatorActivity)
		{
			m_navigatorActivity = webNavigatorActivity;
		}

		public override void OnProgressChanged(WebView view, int newProgress)
		{
			m_navigatorActivity.UpdateProgress(newProgress);
		}
	}
}
