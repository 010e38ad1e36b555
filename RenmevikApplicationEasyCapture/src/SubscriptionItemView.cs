/*
 * Declares SubscriptionItemView as an empty static class; having no members, it offers no
 * behaviour to any caller.
 */
using System;
using Android.Content;
using Android.Graphics;
using Android.Text;
using Android.Views;
using Android.Widget;
using Renmevik.ViewModel.Organizer;
using Java.Lang;
using Java.Util;
using Thread = Java.Lang.Thread;
using Exception = System.Exception;
using Renmevik.Application.EasyCapture;
using Renmevik.ViewModel.Presenter;

namespace Renmevik.Application.EasyCapture
{
	public static class SubscriptionItemView
	{
	}
}
