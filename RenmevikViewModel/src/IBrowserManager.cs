using System;

namespace Renmevik.ViewModel
{
	/// <summary>
	/// Browser services behind a platform-neutral interface, reached through
	/// ISystemUIHandler.BrowserManager. Cookie expiry is counted in days from now.
	/// NavigateTarget.Self keeps the current page in history, while Blank opens a new browser.
	/// WindowLocation may be left unimplemented where the platform cannot provide it, so callers
	/// should be ready for it to fail or return nothing. The Navigate overload with width and
	/// height sizes a popup and controls its location bar and scrollbars.
	/// </summary>
	public interface IBrowserManager
	{
		/// <summary>
		/// Clears a cookie.
		/// </summary>
		/// <param name="key">The key which identifies the cookie.</param>
		void ClearCookie (string key);
		/// <summary>
		/// Sets a cookie
		/// </summary>
		/// <param name="key">The key which identifies the cookie.</param>
		/// <param name="value">The value of the cookie.</param>
		/// <param name="expDays">The number of days until the cookie expires.</param>
		void SetCookie (string key, string value, int expDays);
		/// <summary>
		/// Sets a cookie
		/// </summary>
		/// <param name="key">The key which identifies the cookie.</param>
		/// <param name="value">The value of the cookie.</param>
		/// <param name="expDays">The number of days until the cookie expires.</param>
		/// <param name="escape">If true then escape the value params.</param>
		void SetCookie (string key, string value, int expDays, bool escape);
		/// <summary>
		/// Gets the value of a specific cookie.
		/// </summary>
		/// <param name="key">The key which identifies the cookie.</param>
		/// <returns>The value of the cookie.</returns>
		string GetCookie (string key);
		/// <summary>
		/// Executes JavaScript code.
		/// </summary>
		/// <param name="code">The JavaScript code to execute.</param>
		/// <returns>True if the code is executed with success; otherwise, False.</returns>
		bool ExecuteScript (string code);
		/// <summary>
		/// Navigates in the same page.
		/// </summary>
		/// <param name="navigateToUri">The navigate to URI.</param>
		void NavigateInSamePage (Uri navigateToUri);
		/// <summary>
		/// Opens a page in a new tab.
		/// </summary>
		/// <param name="navigateToUri">The Uri to open.</param>
		void NavigateInNewPage (Uri navigateToUri);
		/// <summary>
		/// Navigates to a specific Uri.
		/// </summary>
		/// <param name="navigateToUri">The Uri to open.</param>
		/// <param name="target">The target used to open the page in a new page.</param>
		void Navigate (Uri navigateToUri, NavigateTarget target);
		/// <summary>
		/// Navigates to a specific Uri.
		/// </summary>
		/// <param name="navigateToUri">The Uri to open.</param>
		/// <param name="target">The target used to open the page in a new page.</param>
		/// <param name="width">The width of the popup.</param>
		/// <param name="height">The height of the popup.</param>
		/// <param name="showLocation">Shows the location bar if true.</param>
		/// <param name="showScrollbars">Shows the scrollbars if true.</param>
		void Navigate (Uri navigateToUri, NavigateTarget target, int width, int height, bool showLocation, bool showScrollbars);
		/// <summary>
		/// Converts the NavigateTarget emun to its string representation.
		/// </summary>
		/// <param name="target">The target used with the Navigate command.</param>
		/// <returns>The string representation of the target.</returns>
		string GetNavigateTargetString (NavigateTarget target);
		/// <summary>
		/// Encodes a URL.
		/// </summary>
		/// <param name="url">The URL.</param>
		/// <returns>The encoded URL.</returns>
		string UrlEncode (string url);

		/// <summary>
		/// Gets the window location. (e.g. URL, stack query or query string)
		/// Do not implement this property if there is no easy way to retrieve this value.
		/// </summary>
		string WindowLocation { get; }
		/// <summary>
		/// Determines whether the browser blocks popup text
		/// </summary>
		bool BrowserBlocksPopup { get; }
		/// <summary>
		/// Determines whether the browser supports advanced progressive download
		/// </summary>
		bool BrowserSupportsAdvancedProgressiveDownload { get; }
	}

	/// <summary>
	/// Specifies all the possible navigate targets for a new page.
	/// </summary>
	public enum NavigateTarget
	{
		/// <summary>
		/// Opens the Uri in the same browser while keeping the current location in the browser history.
		/// </summary>
		Self,
		/// <summary>
		/// Opens the Uri in a new browser.
		/// </summary>
		Blank,
	}
}
