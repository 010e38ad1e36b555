/*
 * Asks the user to confirm deleting one or more presenter items, then hands each confirmed item to
 * the application view model and reports the outcome through three static events. Each confirmed
 * item waits in a shared list, and success is raised only when the presenter data global cache
 * later raises PresenterItemMatchRemoved for an item on that list. An exception from the delete
 * call raises DocumentDeletionException, and cancelling raises DocumentDeletionCanceled.
 */
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Renmevik.Application.EasyCaptureBase.Resources;
using Renmevik.Common;
using Renmevik.Common.Statistics;
using Renmevik.Component.ReporterLib;
using Renmevik.Model.Presenter;

namespace Renmevik.Application.EasyCapture
{

	public static class DocumentDeleter
	{
        public static event DocumentDeletionSuccessfulHandler DocumentDeletionSuccessful;
        public static event DocumentDeletionExceptionHandler DocumentDeletionException;
        public static event DocumentDeletionCanceledHandler DocumentDeletionCanceled;

		/// <summary>
		/// Shows the dialog and returns at once; nothing is deleted until the positive button is
		/// pressed.
		/// </summary>
		public static void DeleteDocument(Android.App.Activity activity, IPresenterItemMatch piMatch)
		{
			Guard.ArgumentNull("activity", activity);
			Guard.ArgumentNull("piMatch", piMatch);

			var alert = new AndroidX.AppCompat.App.AlertDialog.Builder(activity, Resource.Style.AlertDialogThemeX);
			alert.SetTitle(EasyCaptureStrings.IDS_DELETE_ITEM);
			alert.SetMessage(EasyCaptureStrings.IDS_CONFIRM_DELETE_DOCUMENT);

			alert.SetNegativeButton(
				EasyCaptureStrings.IDS_CANCEL,
                (sender, e) => {
                    if (DocumentDeletionCanceled != null)
                        DocumentDeletionCanceled();
				});
			alert.SetPositiveButton(
				EasyCaptureStrings.IDS_DELETE,
				(sender, e) =>
				{
					// The item joins the waiting list before the delete starts, so a removal
					// raised by the cache during the delete call is still matched to it.
					s_matchWaitingDeletion.Add(piMatch);
					DoDocumentDelete(activity, piMatch);
				});
			alert.Create().Show();
		}

		public static void DeleteDocuments(Android.App.Activity activity, IEnumerable<IPresenterItemMatch> piMatches)
		{
			Guard.ArgumentNull("activity", activity);
			Guard.ArgumentNull("piMatches", piMatches);

			var alert = new AndroidX.AppCompat.App.AlertDialog.Builder(activity, Resource.Style.AlertDialogThemeX);
			alert.SetTitle(EasyCaptureStrings.IDS_DELETE_ITEM);
			// piMatches is enumerated here for the count and again on confirmation, so a lazy
			// sequence is evaluated more than once.
			alert.SetMessage(EasyCaptureStrings.IDS_CONFIRM_DELETE_N_DOCUMENTSFormat(piMatches.Count()));

            alert.SetNegativeButton(
                EasyCaptureStrings.IDS_CANCEL,
                (sender, e) => {
                    if (DocumentDeletionCanceled != null)
                        DocumentDeletionCanceled();
                });
			alert.SetPositiveButton(
				EasyCaptureStrings.IDS_DELETE,
				(sender, e) =>
				{
					// Every item is listed before any delete starts; an exception from one item's
					// delete call is caught and does not stop the others.
					s_matchWaitingDeletion.AddRange(piMatches);
					foreach (var piMatch in piMatches)
					{
						DoDocumentDelete(activity, piMatch);
					}
				});
			alert.Create().Show();
		}

		/// <summary>
		/// Set once the removal handler is attached, so it is not subscribed again; the cache used
		/// is the one reached through the first deleted item.
		/// </summary>
		private static bool s_registeredToGlobalCache;
		private static List<IPresenterItemMatch> s_matchWaitingDeletion = new List<IPresenterItemMatch>();

		private static void GlobalCacheManager_PresenterDataGlobalCache_PresenterItemMatchRemoved(IPresenterItemMatch presenterItemMatch, int index)
		{
			// Removals of items not on the list are ignored.
			if (s_matchWaitingDeletion.Contains(presenterItemMatch))
			{
				s_matchWaitingDeletion.Remove(presenterItemMatch);
                if (DocumentDeletionSuccessful != null)
					DocumentDeletionSuccessful(presenterItemMatch);
			}
		}

		private static void DoDocumentDelete(Android.App.Activity activity, IPresenterItemMatch piMatch)
		{
			// The item's state is checked against each of the three deletion states before any
			// registration or delete.
			Guard.ArgumentInvalid("piMatch.State", piMatch.State, PresenterItemStateEnum.DeletionPending);
			Guard.ArgumentInvalid("piMatch.State", piMatch.State, PresenterItemStateEnum.Deleting);
			Guard.ArgumentInvalid("piMatch.State", piMatch.State, PresenterItemStateEnum.Deleted);

			if (!s_registeredToGlobalCache)
			{
                piMatch.PresenterContext.GlobalCacheManager.PresenterDataGlobalCache.PresenterItemMatchRemoved += GlobalCacheManager_PresenterDataGlobalCache_PresenterItemMatchRemoved;
				s_registeredToGlobalCache = true;
			}

			try
			{
				//Google Analytics
				{
					var category = StatisticsTrackingEventCategory.Presenter.ToString();
					var action = StatisticsTrackingEventAction.PresenterItemDelete.ToString();
					// A CollectionId of -1 gives the Video label; any other value gives
					// Collection.
					var label = piMatch.ContentReference.CollectionId != -1 ? StatisticsTrackingEventLabel.Collection.ToString() : StatisticsTrackingEventLabel.Video.ToString();
					((RenmevikExpressApplication)(activity.Application)).SendGoogleAnalyticsEvent(category, action, label);
				}

                ((RenmevikExpressApplication)activity.Application).ApplicationController.ApplicationViewModel.DeleteDocument(piMatch);
			}
			catch (System.Exception ex)
			{
				// Removal from the waiting list and the help data happen only when a handler is
				// subscribed; with none, the exception is swallowed.
				if (DocumentDeletionException != null)
				{
					s_matchWaitingDeletion.Remove(piMatch);
					ExceptionFactory.AddHelpData(ex, "DCPReference", piMatch.ContentReference.ToPathStringForm());
					ExceptionFactory.AddHelpData(ex, "State", piMatch.State.ToString());
					DocumentDeletionException(ex);
				}
			}
		}
	}
}
