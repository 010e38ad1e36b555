/*
 * Decides whether an intent is a view action on an http or https link to one of the known hosts. A
 * link counts if its host is on the long or short host list or matches the production server's
 * authority, ignoring case.
 */
using Android.Content;
using System;
using System.Collections.Generic;

namespace Renmevik.Application.EasyCapture
{
	public static class SharedLinkHelpers
	{
		static private List<string> m_longDFUriAuthorities = new List<string> { "vendortv.example", "www.vendortv.example", "dcpdev.vendor.example" };
		static private List<string> m_shortDFUriAuthorities = new List<string> { "vendorshort.example", "shortdev.vendor.example" };

		static public bool IsIntentOpenRenmevikTVLink(Intent intent)
		{
			Uri uri;
			//Filter own server links
			if (intent.Action == null || intent.Action != Intent.ActionView)
			{
				return false;
			}

			if (intent.Data == null)
				return false;

			if (!Uri.TryCreate(intent.DataString, UriKind.Absolute, out uri))
				return false;

			if (!(string.Equals(uri.Scheme, "http", StringComparison.InvariantCultureIgnoreCase) ||
				string.Equals(uri.Scheme, "https", StringComparison.InvariantCultureIgnoreCase)))
			{
				return false;
			}

			// The back-end's own address (the server setting) is the app's web address too.
			bool isUriRenmevik = m_longDFUriAuthorities.Find(x => string.Equals(uri.Authority, x, StringComparison.InvariantCultureIgnoreCase)) != null
				|| string.Equals(uri.Authority, new Uri(Renmevik.Model.WebSession.DefaultServer.ProductionUrl).Authority, StringComparison.InvariantCultureIgnoreCase);
			// Uri.Authority keeps a non-default port, so a link to host h on port 8443 has
			// authority "h:8443" and matches no listed host.
			bool isShortUriRenmevik = m_shortDFUriAuthorities.Find(x => string.Equals(uri.Authority, x, StringComparison.InvariantCultureIgnoreCase)) != null;

			return isUriRenmevik | isShortUriRenmevik;
		}

		/// <summary>
		/// Returns null for a null intent, otherwise the raw data string, which may itself be null.
		/// </summary>
		static public string IntentToLink(Intent intent)
		{
			if (intent == null)
			{
				return null;
			}

			return intent.DataString;
		}
	}
}
