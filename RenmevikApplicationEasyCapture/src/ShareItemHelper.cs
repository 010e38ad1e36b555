/*
 * Shares a presenter match or collection. ShareItem takes a local path for items that also carry
 * synchronization data and a remote path for the rest. Both paths await a share code from
 * GetShareItemAsync and the item name from GetItemNameAsync, each of which turns PropertyChanged
 * notifications into a task. They open the system share chooser only when a share code was
 * obtained. The local path first checks for a valid subscription and then the item's sync-list and
 * synchronization state, and it shows a promo activity or a dialog instead of sharing when a check
 * fails.
 */
using Android.Content;
using Android.Runtime;
using Android.Views;
using AndroidX.AppCompat.App;
using AndroidX.Core.Text;
using AndroidX.Core.View;
using Renmevik.Application.EasyCapture;
using Renmevik.Application.EasyCaptureBase.Resources;
using Renmevik.Common;
using Renmevik.Common.Statistics;
using Renmevik.Component.ReporterLib;
using Renmevik.Library.Synchronization;
using Renmevik.Model.Presenter;
using Renmevik.Model.Session;
using Renmevik.ViewModel.Publisher;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using DrawerLayout = AndroidX.DrawerLayout.Widget.DrawerLayout;

namespace Renmevik.Application.EasyCapture
{
	public static class ShareItemHelper
	{
		public static void ShareItem(Android.Content.Context context, IPresenterItem itemToShare)
		{
			// check parameters
			Guard.ArgumentNull("context", context);
			Guard.ArgumentNull("itemToShare", itemToShare);
			// is the item a match?
			if (itemToShare is IPresenterItemMatch)
			{
				// The same object cast to its synchronization interface; null means it carries no
				// sync data, so the remote path is taken.
				var itemToShareSync = itemToShare as IPresenterItemSynchronization;

				// there is a sharecode only for the match in the sync list
				if (itemToShareSync == null)
				{
					// this item is not part of SyncList, hence we call the backend to get a code
					ShareRemoteItem(context, itemToShare);
				}
				else
				{
					// we happen to be in Easy Capture Express, the item is in Sync List, just get sharecode directly
					ShareLocalItem(context, itemToShare);
				}
			}
			else if (itemToShare is IPresenterItemCollection)
			{
				var itemToShareSync = itemToShare as IPresenterItemSynchronization;

				if (itemToShareSync == null)
				{
					ShareRemoteItem(context, itemToShare);
				}
				else
				{
					ShareLocalItem(context, itemToShare);
				}

			}
			else
			{
				// An item that is neither a match nor a collection is rejected.
				throw new NotSupportedException();
			}
		}

		/// <summary>
		/// Declared async void, so ShareItem returns before the share code arrives, and an
		/// exception thrown after an await cannot be caught by the caller. The context must be an
		/// Activity whose Application is the express application, or the first cast throws.
		/// </summary>
		static async void ShareLocalItem(Android.Content.Context context, IPresenterItem itemToShare)
		{
			// get the expressApp
			var expressApp = (RenmevikExpressApplication)((Android.App.Activity)context).Application;
			// Unlike the remote path, this path takes the presenter context from the application
			// view model rather than from the item.
			var presenterContext = expressApp.ApplicationController.ApplicationViewModel.RemotePresenterContext;
			var projectItemToShare = itemToShare as IPresenterItemSynchronization;
			if (projectItemToShare == null)
			{
				expressApp.ApplicationController.SystemUIHandler.LogError("Try to share an invalid item");
				return;
			}
			// check my renmevik subscription
			ImyRenmevikSubscription subscription = SynchronizationScheduler.Instance.myRenmevikSubscription;
			// A missing or invalid subscription opens the promo activity with a share-specific
			// title, text and image, and nothing more happens.
			if (subscription == null || !subscription.IsValid)
			{
				var intent = new Intent(context, typeof(PromoMyRenmevikActivity));
				intent
					.PutExtra(PromoMyRenmevikActivity.PromoTitle, EasyCaptureStrings.IDS_MISSINGMYDDFSUBS_SHARE_TITLE)
					.PutExtra(PromoMyRenmevikActivity.PromoText, EasyCaptureStrings.IDS_MISSINGMYDDFSUBS_SHARE_MSG)
					.PutExtra(PromoMyRenmevikActivity.PromoImageId, Resource.Drawable.AccountAlertSynchronosize);
				context.StartActivity(intent);
				return;
			}
			// Only matches must be in the sync collection; a collection skips this check. Any
			// value other than true counts as not in the list. The dialog lets the user cancel or
			// open the move-to dialog for the match, and nothing is shared in this call either
			// way.
			if ((itemToShare is IPresenterItemMatch) && (itemToShare as IPresenterItemSynchronization).IsInSyncCollection != true)
			{
				// Handle for showing confirmation dialog that we need add this item to sync list
				expressApp.SendGoogleAnalyticsEvent(
					StatisticsTrackingEventCategory.Menu.ToString(),
					StatisticsTrackingEventAction.Click.ToString(),
					StatisticsTrackingEventLabel.MoveToSyncListForSharing.ToString());
				using (var dialog = new AlertDialog.Builder(context, Renmevik.Application.EasyCapture.Resource.Style.MyAlertDialogTheme))
				{
					dialog.SetTitle(EasyCaptureStrings.IDS_SHARE_NOTSYNC_TITLE);
					dialog.SetMessage(EasyCaptureStrings.IDS_SHARE_NOTSYNC_MSG);
					dialog.SetCancelable(true);

					dialog.SetNegativeButton(EasyCaptureStrings.IDS_CANCEL, (sender, e) =>
					{

					});
					dialog.SetNeutralButton(EasyCaptureStrings.IDS_MOVE, (sender, e) =>
					{
						var dialogMoveTo = OrganizerCollListMoveToDialog.CreateDialog();
						var presenterItemMatch = (itemToShare as IPresenterItemMatch);
						if (presenterItemMatch != null)
						{
							dialogMoveTo.PresenterItemMatch = presenterItemMatch;
						}
						dialogMoveTo.Show(((AppCompatActivity)context).SupportFragmentManager, "OrganizerCollListMoveToDialog");
					});
					dialog.Create().Show();
				}

				return;
			}
			else if ((itemToShare as IPresenterItemSynchronization).HasBeenSynchronized != true)
			{
				// the item was moved to the sync list, but it has not been synchronized yet
				expressApp.SendGoogleAnalyticsEvent(StatisticsTrackingEventCategory.Menu.ToString(),
					StatisticsTrackingEventAction.Click.ToString(),
					StatisticsTrackingEventLabel.NotSynchronized.ToString());
				// Reached by a collection, or by a match already in the sync list, that has not
				// been synchronized yet; the neutral button opens the synchronization status
				// dialog instead of sharing.
				using (var dialog = new AlertDialog.Builder(context, Renmevik.Application.EasyCapture.Resource.Style.MyAlertDialogTheme))
				{
					dialog.SetTitle(EasyCaptureStrings.IDS_SHARE_NOTSYNCYET__NOTSCHED_TITLE);
					dialog.SetMessage(EasyCaptureStrings.IDS_SHARE_NOTSYNCYET_NOTSCHED_MSG);
					dialog.SetCancelable(true);

					dialog.SetNegativeButton(EasyCaptureStrings.IDS_CANCEL, (sender, e) =>
					{

					});
					dialog.SetNeutralButton(EasyCaptureStrings.IDS_SYNCSTATUS_TITLE, (sender, e) =>
					{
						var dialogNotSynced = SynchronizationStatusDialog.CreateDialog();
						dialogNotSynced.Show(((AppCompatActivity)context).SupportFragmentManager, "SynchronizationStatusDialog");
					});
					dialog.Create().Show();
				}
				return;
			}


			// the sharecode retrieval 
			var item = await GetShareItemAsync(itemToShare, presenterContext);
			//(1) compute item name
			var sharingItemName = await GetItemNameAsync(itemToShare);
			//(2) Open the share dialog
			if (item.Status == State.HasShareCode)
			{
				expressApp.SendGoogleAnalyticsEvent(StatisticsTrackingEventCategory.Menu.ToString(),
					StatisticsTrackingEventAction.Click.ToString(),
					StatisticsTrackingEventLabel.ShareExpress.ToString());

				// format the share dialog text
				var shareDialogText = string.Format(EasyCaptureStrings.IDS_SHARE_CONTENTLINK_MSG, item.ShareCode);
				// The chooser carries the share code as plain text and the item name as the
				// subject; if no code was obtained, the method does nothing further.
				var share = new Intent(Android.Content.Intent.ActionSend);
				share.AddFlags(ActivityFlags.NewDocument);
				share.SetType("text/plain");
				share.PutExtra(Android.Content.Intent.ExtraText, item.ShareCode);
				share.PutExtra(Android.Content.Intent.ExtraSubject, sharingItemName);

				context.StartActivity(Android.Content.Intent.CreateChooser(share, EasyCaptureStrings.IDS_SHARE_SHARING));
			}
		}

		/// <summary>
		/// Shares without any subscription or sync checks, and fetches the share code through the
		/// item's own presenter context.
		/// </summary>
		static async void ShareRemoteItem(Android.Content.Context context, IPresenterItem itemToShare)
		{
			// the presenter context
			var presenterContext = itemToShare.PresenterContext;
			// the sharecode retrieval
			var item = await GetShareItemAsync(itemToShare, presenterContext);
			//(1) compute item name
			var sharingItemName = await GetItemNameAsync(itemToShare);
			//(2) Open the share dialog
			if (item.Status == State.HasShareCode)
			{
				// format the share dialog text
				var shareDialogText = string.Format(EasyCaptureStrings.IDS_SHARE_CONTENTLINK_MSG, item.ShareCode);
				var share = new Intent(Android.Content.Intent.ActionSend);
				share.AddFlags(ActivityFlags.NewDocument);
				share.SetType("text/plain");
				share.PutExtra(Android.Content.Intent.ExtraText, item.ShareCode);
				share.PutExtra(Android.Content.Intent.ExtraSubject, sharingItemName);

				context.StartActivity(Android.Content.Intent.CreateChooser(share, EasyCaptureStrings.IDS_SHARE_SHARING));
			}
		}

		/// <summary>
		/// Returns a task that LocalShareItem's PropertyChanged events complete. A Status change
		/// completes it when the new status is not NotReady, Permitted, Committed or HasShareCode,
		/// so the caller receives that other status. A ShareCode change completes it once Status is
		/// HasShareCode. If neither happens, the task never completes, and TrySetResult makes any
		/// later notification harmless.
		/// </summary>
		static Task<ILocalShareItem> GetShareItemAsync(IPresenterItem presenterItem, IPresenterContext presenterContext)
		{
			// create a sharing model
			var sessionManager = presenterContext.SessionManager;
			var shareUrlRetriever = presenterContext.LibraryDataRetrieverFactory.CreateShareUrlDataRetriever();
			// Create the LocalShareItem from the above objects
			var lsi = new LocalShareItem(sessionManager, shareUrlRetriever);
			// create a TCS
			var tcs = new TaskCompletionSource<ILocalShareItem>();
			// add the property changed event handler
			lsi.PropertyChanged += (sender, e) =>
			{
				if (e.PropertyName == "Status" &&
					lsi.Status != State.NotReady &&
					lsi.Status != State.Permitted &&
					lsi.Status != State.Committed &&
					lsi.Status != State.HasShareCode)
				{
					tcs.TrySetResult(lsi);
				}
				if (e.PropertyName == "ShareCode" && lsi.Status == State.HasShareCode)
				{
					tcs.TrySetResult(lsi);
				}
			};
			// The handler is attached before PresenterItem is set and ShareCode is read, so a
			// notification raised by either step is not missed.
			lsi.PresenterItem = presenterItem;
			var share = lsi.ShareCode;
			return tcs.Task;
		}

		/// <summary>
		/// Returns the item name at once if it is already non-null; otherwise it waits for a Name
		/// change that leaves it non-null. The task never completes while the name stays null.
		/// </summary>
		static Task<string> GetItemNameAsync(IPresenterItem presenterItem)
		{
			// create a TCS
			var tcs = new TaskCompletionSource<string>();
			// the consts
			const string name = "Name";
			// the handler
			PropertyChangedEventHandler handler = null;

			handler =
				(sender, e) =>
				{
					if (BindableObject.IsProperty(sender, e, name) &&
						(presenterItem.Name != null))
					{
						// The handler removes itself so that the item's event no longer references
						// it or the task source once the result is set.
						presenterItem.PropertyChanged -= handler;
						tcs.TrySetResult(presenterItem.Name);
					}
				};
			// initial work
			presenterItem.PropertyChanged += handler;
			// Subscribing before this check closes the gap in which the name could be set between
			// the check and the subscription; TrySetResult lets both the handler and this branch
			// run without error.
			if (presenterItem.Name != null)
			{
				presenterItem.PropertyChanged -= handler;
				tcs.TrySetResult(presenterItem.Name);
			}
			// success
			return tcs.Task;
		}
	}
}
