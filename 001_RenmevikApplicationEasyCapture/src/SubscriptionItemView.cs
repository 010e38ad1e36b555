using System;
using Android.Content;
using Android.Graphics;
using Android.Text;
using Android.Views;
using Android.Widget;
using Renmevik.ViewModel.Common;
using Renmevik.ViewModel.Organizer;
using Renmevik.WindowsX;
using Java.Lang;
using Java.Util;
using Thread = Java.Lang.Thread;
using Exception = System.Exception;
using Renmevik.Application.EasyCapture;
using Renmevik.ViewModel.Presenter;

namespace Renmevik.Application.EasyCapture
{
	/// <summary>
	/// Holds no members.
	/// </summary>
	public static class SubscriptionItemView
	{
	}
}
