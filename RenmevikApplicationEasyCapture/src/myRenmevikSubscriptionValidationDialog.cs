/*
 * Shows a non-cancelable alert explaining why the synchronization subscription cannot be used,
 * chosen from the scheduler's subscription state. OnCreateDialog picks the title, message and
 * optional neutral button. OnResume runs once the dialog is shown and attaches the neutral
 * button's action using the same order of checks. That action opens either the plans page or a
 * Passport permalink and records an analytics event through the application object. Cancel closes
 * the dialog and, when the configuration forces the subscription, logs the user out.
 */
using Renmevik.Application.EasyCaptureBase;
using Renmevik.Application.EasyCaptureBase.Resources;
using Renmevik.Common;
using Renmevik.Common.Statistics;
using Renmevik.Library.Synchronization;
using Renmevik.Library.Web;
using Renmevik.Model.WebSession;
using Renmevik.MonoDroidControl.Resources;
using Renmevik.ViewModel.Session;
using System;
using System.Linq;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.App;
using Renmevik.MonoDroidControl;

namespace Renmevik.Application.EasyCapture
{
	public class myRenmevikSubscriptionValidationDialog : AndroidX.AppCompat.App.AppCompatDialogFragment
	{
		public static myRenmevikSubscriptionValidationDialog CreateDialog()
		{
			myRenmevikSubscriptionValidationDialog dialog = new myRenmevikSubscriptionValidationDialog();
			// Setting Cancelable on the fragment keeps back presses and outside touches from
			// dismissing the dialog.
			dialog.Cancelable = false;
			return dialog;
		}

		/// <summary>
		/// Constructor the Xamarin runtime uses to wrap an existing Java instance.
		/// </summary>
		protected myRenmevikSubscriptionValidationDialog(IntPtr handle, JniHandleOwnership transfer)
			: base(handle, transfer)
		{
		}

		public myRenmevikSubscriptionValidationDialog()
		{
		}

		public override Android.App.Dialog OnCreateDialog(Android.OS.Bundle savedInstanceState)
		{
			Dialog dialog = null;
			using (var builder = new AndroidX.AppCompat.App.AlertDialog.Builder(this.Activity, Resource.Style.AlertDialogTheme))
			{
				string title;
				string message;

				// Checks run in a fixed order and the first that holds wins, so a user without a
				// subscription sees the setup text even if other flags are set.
				if (!SynchronizationScheduler.Instance.myRenmevikSubscription.HasSubscription)
				{
					// myRenmevik not set up yet
					title = EasyCaptureStrings.IDS_SYNCSTATUS_TITLE_NOMYRENMEVIK2;
					message = EasyCaptureStrings.IDS_SYNCSTATUS_DESC_NOMYRENMEVIK2;
					// The null handler leaves the button without an action here; OnResume attaches
					// it once the dialog's buttons exist.
					builder.SetNeutralButton(EasyCaptureStrings.IDS_PROMO_TRYMYRENMEVIK2, (EventHandler<DialogClickEventArgs>)null);
				}
				else if (SynchronizationScheduler.Instance.myRenmevikSubscription.HasExpired)
				{
					// that license has expired
					title = EasyCaptureStrings.IDS_SYNCSTATUS_TITLE_MYRENMEVIKEXPIRED;
					message = EasyCaptureStrings.IDS_SYNCSTATUS_DESC_MYRENMEVIKEXPIRED;
					builder.SetNeutralButton(EasyCaptureStrings.IDS_RENEW_MYRENMEVIK, (EventHandler<DialogClickEventArgs>)null);
				}
				else if (SynchronizationScheduler.Instance.myRenmevikSubscription.IsQuotaExceeded)
				{
					// quota exceeded
					title = EasyCaptureStrings.IDS_SYNCSTATUS_TITLE_INVALIDMYRENMEVIK;
					// Quota and unknown states get no neutral button, so OnResume finds none to
					// wire.
					message = EasyCaptureStrings.IDS_SYNCSTATUS_DESC_MYRENMEVIKEXCEEDED;
				}
				else
				{
					title = EasyCaptureStrings.IDS_SYNCSTATUS_TITLE_UNKNOWN;
					message = EasyCaptureStrings.IDS_SYNCSTATUS_DESC_UNKNOWN;
				}

				builder.SetTitle(title);
				builder.SetMessage(message);

				builder.SetCancelable(false);
				// Cancelling logs the user out when ForceMyRenmevik is true.
				builder.SetNegativeButton(MonoDroidStrings.IDS_CANCEL, (sender3, e3) =>
				{
					// The cast throws InvalidCastException if the hosting application is of
					// another type.
					if (((RenmevikExpressApplication)Activity.Application).ApplicationConfiguration.ForceMyRenmevik == true)
					{
						((RenmevikExpressApplication)Activity.Application).LoginViewModel.Logout();
					}
					return;
				});

				// Create the dialog
				dialog = builder.Create();
			}
			return dialog;
		}

		public override void OnResume()
		{
			base.OnResume();

			// Turning off single-line mode lets long messages wrap; disposing releases only the
			// managed wrapper, not the view.
			using (TextView textViewMessage = this.Dialog.FindViewById<TextView>(Resource.Id.message))
			{
				if (textViewMessage != null)
				{
					textViewMessage.SetSingleLine(false);
				}
			}

			// GetButton returns buttons only after the dialog has been shown, which is why the
			// wiring happens here rather than in OnCreateDialog.
			using (var btnNeutral = ((AndroidX.AppCompat.App.AlertDialog)Dialog).GetButton((int)Android.Content.DialogButtonType.Neutral))
			{
				if (btnNeutral != null)
				{
					// Uses the same condition order as OnCreateDialog, so the action matches the
					// label: the plans page when there is no subscription, a renewal link when the
					// subscription has expired.
					if (!SynchronizationScheduler.Instance.myRenmevikSubscription.HasSubscription)
					{
						btnNeutral.Click += (sender, e) =>
						{
							// Go to the license server
							Intent intent = new Intent(Intent.ActionView);
							intent.SetData(Android.Net.Uri.Parse("http://www.vendor.example/Plans?df_source=Android"));
							StartActivity(intent);

							// Send statistics
							var category = StatisticsTrackingEventCategory.Native_Statistics_Category.ToString();
							var action = StatisticsTrackingEventAction.OpenPlansFromPop.ToString();
							var label = StatisticsTrackingEventLabel.myRenmevik.ToString();
							((RenmevikExpressApplication)this.Activity.Application).SendGoogleAnalyticsEvent(category, action, label);
						};
						return;
					}
					else if (SynchronizationScheduler.Instance.myRenmevikSubscription.HasExpired)
					{
						btnNeutral.Click += (sender, e) =>
						{
							// Go to the license server
							bool isProductionServer = !WebServiceClientMobileAdapter.ServerBaseUrl.Contains("dcpdev");
							PermaLinkBuilder linkBuilder = new PermaLinkBuilder(isProductionServer);
							// The tracking info carries the package name as edition and the
							// installed version name.
							var appTrackingInfo = new AppTrackingInfoBase(StatisticsAppType.Android_Native_App)
							{
								Edition = this.Activity.PackageName,
								AppVersion = this.Activity.PackageManager.GetPackageInfo(this.Activity.PackageName, 0).VersionName
							};

							string url = linkBuilder.BuildPermaLink(PermaLinkTarget.Passport, appTrackingInfo);
							Intent intent = new Intent(Intent.ActionView);
							intent.SetData(Android.Net.Uri.Parse(url));
							StartActivity(intent);

							// Send statistics
							var category = StatisticsTrackingEventCategory.Native_Statistics_Category.ToString();
							var action = StatisticsTrackingEventAction.OpenPPFromPop.ToString();
							var label = StatisticsTrackingEventLabel.myRenmevik.ToString();
							((RenmevikExpressApplication)this.Activity.Application).SendGoogleAnalyticsEvent(category, action, label);
						};
					}
				}
			}
		}
	}
}
