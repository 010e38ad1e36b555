/*
 * Holds two process-wide mutable strings, each starting empty, readable and writable anywhere.
 */
using System;
using Renmevik.ViewModel.Session;
using Renmevik.Common;

namespace Renmevik.Application.EasyCapture
{
	public static class HetakusoNaVM
	{
		public static string RemoteContentTitle = String.Empty;
		public static string LastSearchString = String.Empty;
	}
}
