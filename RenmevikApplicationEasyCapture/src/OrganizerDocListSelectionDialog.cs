/*
 * Shows the local organizer's match items by name in a dialog. The chosen match, or null when the
 * dialog is cancelled, is sent out through the static proxy's MatchSelected event. The matches are
 * taken once, in OnCreateDialog, so a tapped position refers to that snapshot and not to any later
 * list. Every instance shares the same proxy.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Widget;
using AndroidX.AppCompat.App;
using AndroidX.Fragment.App;
using Renmevik.Application.EasyCaptureBase.Resources;
using Renmevik.Model.Presenter;

namespace Renmevik.Application.EasyCapture
{
    /// <summary>
    /// Relays the match the user picked (null when cancelled) to whoever subscribed.
    /// </summary>
    public class OrganizerDocListSelectionDialogProxy
    {
        public event MatchSelectedHandler MatchSelected;

        /// <summary>
        /// Raises MatchSelected with the activity and the result, and does nothing when there is no
        /// subscriber.
        /// </summary>
        public void DoMatchSelected(FragmentActivity activity, IPresenterItemMatch result)
        {
            if (MatchSelected != null)
            {
                MatchSelected(activity, result);
            }
        }
    }

    /// <summary>
    /// Lets the user pick one of the videos of the device (the local organizer's list), for
    /// example the second video of a split screen.
    /// </summary>
    public class OrganizerDocListSelectionDialog : AppCompatDialogFragment
    {
        #region Proxy

        /// <summary>
        /// Static and shared by every instance, as for the collection selection dialog; subscribers
        /// unsubscribe themselves.
        /// </summary>
        public static OrganizerDocListSelectionDialogProxy g_proxy = new OrganizerDocListSelectionDialogProxy();
        public OrganizerDocListSelectionDialogProxy Proxy
        {
            get
            {
                return g_proxy;
            }
        }

        #endregion

        ListView m_listView;
        /// <summary>
        /// The snapshot taken in OnCreateDialog. Items that are not IPresenterItemMatch are left
        /// out, so positions index this list and not the lister's.
        /// </summary>
        List<IPresenterItemMatch> m_matches = new List<IPresenterItemMatch>();

        public static OrganizerDocListSelectionDialog CreateDialog()
        {
            return new OrganizerDocListSelectionDialog();
        }

        public OrganizerDocListSelectionDialog()
            : base()
        {
        }

        protected OrganizerDocListSelectionDialog(IntPtr handle, JniHandleOwnership transfer)
            : base(handle, transfer)
        {
        }

        public override Dialog OnCreateDialog(Bundle savedInstanceState)
        {
            var lister = ((RenmevikExpressApplication)Activity.Application).ApplicationController.ApplicationViewModel.LocalOrganizerViewModel.BrowsingViewModel?.PresenterItemListerViewModel;
            // Empty when there is no browsing view model, lister or item list.
            m_matches = lister?.PresenterItemList?.OfType<IPresenterItemMatch>().ToList() ?? new List<IPresenterItemMatch>();

            var view = Activity.LayoutInflater.Inflate(Resource.Layout.organizer_doc_list_selection_dialog, null);
            m_listView = view.FindViewById<ListView>(Resource.Id.doc_selection_listview);
            // The adapter shows the matches' names in snapshot order, with a null name shown as
            // empty.
            m_listView.Adapter = new ArrayAdapter<string>(Activity, 0, m_matches.Select(m => m.Name ?? string.Empty).ToList());
            m_listView.ItemClick += ListView_ItemClick;

            var builder = new AndroidX.AppCompat.App.AlertDialog.Builder(Activity);
            builder.SetTitle(EasyCaptureStrings.IDS_MYVIDEOS);
            builder.SetView(view);
            // The negative button reports null, like a cancel.
            builder.SetNegativeButton(EasyCaptureStrings.IDS_CANCEL ?? "Cancel", (s, e) => Proxy.DoMatchSelected(Activity, null));
            return builder.Create();
        }

        public override void OnCancel(IDialogInterface dialog)
        {
            base.OnCancel(dialog);

            // Back or a touch outside the dialog also reports null to subscribers.
            Proxy.DoMatchSelected(this.Activity, null);
        }

        public override void OnDestroyView()
        {
            if (m_listView != null)
            {
                m_listView.ItemClick -= ListView_ItemClick;
                m_listView = null;
            }
            base.OnDestroyView();
        }

        private void ListView_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            // A position outside the snapshot is ignored.
            if (e.Position < 0 || e.Position >= m_matches.Count)
                return;
            // The activity is taken before Dismiss, so the event gets the activity the dialog was
            // shown in.
            var activity = this.Activity;
            Dismiss();
            Proxy.DoMatchSelected(activity, m_matches[e.Position]);
        }
    }
}
