/*
 * Shows a single-choice list of collections in an alert dialog and moves the current presenter
 * item into the chosen collection when Move is pressed. OnCreateDialog builds a collection lister
 * view model, sorted A–Z and preselecting the item's parent, and passes it and the item to the
 * list adapter. OnResume subscribes to that view model and the global cache and picks up the
 * dialog's buttons; OnPause releases both. The item survives recreation as a content reference
 * path in the saved state, looked up again in the global cache in OnCreate. Move is enabled only
 * when the selected collection differs from the item's parent.
 */
using System;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.OS;
using Renmevik.ViewModel.Presenter;

using AndroidX.AppCompat.App;
using AndroidX.Fragment.App;
using Renmevik.Common;
using Renmevik.Model.Session;
using Renmevik.Application.EasyCaptureBase.Resources;
using Renmevik.Library.Web;
using Renmevik.Library.Synchronization;
using Renmevik.Application.EasyCaptureBase;
using Renmevik.Model.LocalPresenter;
using Renmevik.Common.Statistics;
using Renmevik.Library.Base;
using Renmevik.Model.WebSession;
using Renmevik.Model.Presenter;
using Renmevik.ViewModel;
using Renmevik.Component.ReporterLib;
using Renmevik.Library;
using AlertDialog = AndroidX.AppCompat.App.AlertDialog;

namespace Renmevik.Application.EasyCapture
{
    public class OrganizerCollListMoveToDialog : AppCompatDialogFragment
    {
        /// <summary>
        /// PresenterItemMatch must be set on the returned instance before the dialog is created,
        /// because CreateViewModel and the adapter read it in OnCreateDialog.
        /// </summary>
        public static OrganizerCollListMoveToDialog CreateDialog()
        {
            OrganizerCollListMoveToDialog dialog = new OrganizerCollListMoveToDialog();
            return dialog;
        }

        protected OrganizerCollListMoveToDialog(nint handle, JniHandleOwnership transfer) : base(handle, transfer)
        {
        }

        /// <summary>
        /// Android recreates the fragment through this constructor; the item then comes back
        /// through OnCreate from the saved state.
        /// </summary>
        public OrganizerCollListMoveToDialog()
        {
        }

        private ListView m_listView = null;
        /// <summary>
        /// Both buttons are fetched from the shown dialog in RegisterUIHandler and cleared in
        /// UnregisterUIHandler, so they are null whenever the fragment is not resumed.
        /// </summary>
        private Button m_createNewCollectionButton = null;
        private Button m_moveButton = null;

        private IPresenterItemMatch m_match = null;
        /// <summary>
        /// Created at most once per view in CreateViewModel, disposed and nulled in OnDestroyView;
        /// its SelectedPICollection is the target of Move.
        /// </summary>
        private IPresenterItemCollectionListerViewModel m_collectionListerViewModel;

        public IPresenterItemMatch PresenterItemMatch 
        {
            get { return m_match; }
            // Setting the item after OnCreateDialog does not reach the adapter or the view model's
            // selection; only the stored field changes.
            set
            {
                if (value == m_match)
                {
                    return;
                }

                m_match = value;
            }
        }

        public override Dialog OnCreateDialog(Bundle savedInstanceState)
        {
            Dialog returnDialog = null;
            
            // Initialize the model
            CreateViewModel();
            
            // Inflate our layout
            using(View v = Activity.LayoutInflater.Inflate(Resource.Layout.organizer_coll_list_moveto_dialog_view, null))
            {
                // Init the list view
                m_listView = v.FindViewById<ListView>(Resource.Id.listView);
                // Without a list view the dialog is still built, but nothing can be selected.
                if(m_listView != null)
                {
                    OrganizerCollItemListAdapter adapter = new OrganizerCollItemListAdapter();
                    adapter.PresenterItemCollectionListerViewModel = m_collectionListerViewModel;
                    // The adapter includes the local collection row with LocalCollectionEnabled
                    // off; PresenterDataGlobalCache_PresenterItemAdded relies on that extra first
                    // row when it converts list indexes to rows.
                    adapter.ShowLocalCollection = true;
                    adapter.LocalCollectionEnabled = false;
                    adapter.PresenterItemMatch = m_match;

                    m_listView.Adapter = adapter;
                    m_listView.ChoiceMode = ChoiceMode.Single;
                    // AfterDescendants lets views inside a row take focus before the list itself
                    // does.
                    m_listView.DescendantFocusability = DescendantFocusability.AfterDescendants;
                    m_listView.ItemClick += ListView_ItemClick;
                }

                using (LinearLayout descriptionPanel = v.FindViewById<LinearLayout>(Resource.Id.collection_description_view))
                {
                    if (descriptionPanel != null)
                    {
                        descriptionPanel.Visibility = ViewStates.Gone;
                    }
                }

                // Init the Dialog
                using (AlertDialog.Builder builder = new AlertDialog.Builder(Activity, Resource.Style.Renmevik_AlertDialog_Theme))
                {
                    builder.SetView(v);
                    builder.SetTitle(EasyCaptureStrings.IDS_MYCOLLECTIONS);
                    builder.SetCancelable(true);
                    // Positive and negative buttons close the dialog once their handler has run.
                    builder.SetPositiveButton(EasyCaptureStrings.IDS_MOVE, (sender, e) => { Dialog_MoveButtonClicked(sender, e); });
                    builder.SetNegativeButton(EasyCaptureStrings.IDS_CANCEL, (sender, e) => { Dialog_CancelButtonClicked(sender, e); });
                    // No listener is given here. RegisterUIHandler later attaches a Click handler
                    // straight to the button view, which replaces the dialog's own handling of
                    // that button, so pressing it opens another screen while this dialog stays
                    // open.
                    builder.SetNeutralButton(EasyCaptureStrings.IDS_ADD_COLLECTION, (IDialogInterfaceOnClickListener)null);
                    returnDialog = builder.Create();
                }
            }

            return returnDialog;       
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // Retrieve the data
            if (savedInstanceState != null)
            {
                // The key must match the one written in OnSaveInstanceState.
                String docReferenceString = savedInstanceState.GetCharSequence("PresenterItemMatch_ContentReference");
                if (!string.IsNullOrEmpty(docReferenceString))
                {
                    DCPReference docReference = new DCPReference(docReferenceString);
                    // If any link of this chain is missing, or the found item is not an
                    // IPresenterItemMatch, PresenterItemMatch stays null and the Move button can
                    // never be enabled.
                    if (((RenmevikExpressApplication)Activity.Application).ApplicationController != null &&
                        ((RenmevikExpressApplication)Activity.Application).ApplicationController.ApplicationViewModel != null &&
                        ((RenmevikExpressApplication)Activity.Application).ApplicationController.ApplicationViewModel.PresenterContext != null &&
                        ((RenmevikExpressApplication)Activity.Application).ApplicationController.ApplicationViewModel.PresenterContext.GlobalCacheManager != null &&
                        ((RenmevikExpressApplication)Activity.Application).ApplicationController.ApplicationViewModel.PresenterContext.GlobalCacheManager.PresenterDataGlobalCache != null)
                    {
                        PresenterItemMatch = ((RenmevikExpressApplication)Activity.Application).ApplicationController.ApplicationViewModel.PresenterContext.GlobalCacheManager.PresenterDataGlobalCache.FindPresenterItem(docReference) as IPresenterItemMatch;
                    }
                }

            }
        }

        public override void OnSaveInstanceState(Bundle outState)
        {
            base.OnSaveInstanceState(outState);
            if (PresenterItemMatch != null && PresenterItemMatch.ContentReference != null)
            {
                // Only the path form of the reference is saved; OnCreate rebuilds a DCPReference
                // from it and searches the global cache.
                outState.PutCharSequence("PresenterItemMatch_ContentReference", PresenterItemMatch.ContentReference.ToPathStringForm());
            }
            
            return;
        }

        public override void OnDismiss(IDialogInterface dialog)
        {
            base.OnDismiss(dialog);
        }

        public override void OnResume()
        {
            base.OnResume();
            // RegisterUIHandler must run before UpdateMoveButtonEnabled, because m_moveButton is
            // only fetched there and the update does nothing while it is null.
            RegisterViewModel();
            RegisterUIHandler();

            // The button starts disabled. UpdateMoveButtonEnabled writes the flag only when the
            // selection, item, parent and button are all present, so any missing piece keeps Move
            // off.
            if (m_moveButton != null)
            {
                m_moveButton.Enabled = false;
            }
            
            UpdateMoveButtonEnabled();
            ViewModelToView();
        }

        public override void OnPause()
        {
            // Unhooks what OnResume attached, so no handlers stay on the shared global cache while
            // the dialog is in the background.
            base.OnPause();
            UnregisterUIHandler();
            UnregisterViewModel();
        }

        public override void OnDestroy()
        {
            base.OnDestroy();
        }

        public override void OnDestroyView()
        {
            // The view model is disposed together with the view; the next OnCreateDialog finds the
            // field null and builds a fresh one.
            DestroyViewModel();

            if (m_listView != null)
            {
                m_listView.Dispose();
                m_listView = null;
            }

            base.OnDestroyView();
        }


        private void Dialog_MoveButtonClicked(Object sender, DialogClickEventArgs e)
        {
            // Captured before the move so that the analytics action describes the collection the
            // item is leaving.
            bool wasCloud = !PresenterItemMatch.ParentCollection.IsSynchronized;

            // Sanity Check
            if (PresenterItemMatch != null && PresenterItemMatch.ParentCollection != null &&
                m_collectionListerViewModel != null && m_collectionListerViewModel.SelectedPICollection != null)
            {
                try
                {
                    // Moves from the current parent's Id to the selected collection's Id.
                    PresenterItemMatch.MoveToCollection(PresenterItemMatch.ParentCollection.Id, m_collectionListerViewModel.SelectedPICollection.Id);

                    // Notify sync scheduler of a moved doc
                    if (PresenterItemMatch != null && PresenterItemMatch is IPresenterItemSynchronization)
                    {
                        var si = PresenterItemMatch as IPresenterItemSynchronization;
                        // Only items that report IsInSyncCollection notify the scheduler of the
                        // move.
                        if (si != null && si.IsInSyncCollection)
                        {
                            SynchronizationScheduler.Instance.DocumentMoved(PresenterItemMatch);
                        }
                    }

                    // Send google analytics event
                    String eventCategory = StatisticsTrackingEventCategory.Collection.ToString();
                    // A parent that was not synchronized counts as cloud, so its move is reported
                    // as MoveCloudSessionToLocalCollection; a synchronized parent gives
                    // MoveLocalSessionToCloudCollection.
                    String eventAction = wasCloud ? StatisticsTrackingEventAction.MoveCloudSessionToLocalCollection.ToString() : StatisticsTrackingEventAction.MoveLocalSessionToCloudCollection.ToString();
                    // The value sent with the event is the media size in KB, for example 2048
                    // bytes gives 2.0.
                    String eventLabel = StatisticsTrackingEventLabel.MoveDialog.ToString();
                    ((RenmevikExpressApplication)Activity.Application).SendGoogleAnalyticsEvent(eventCategory, eventAction, eventLabel, (float)PresenterItemMatch.OverallMediaSizeInBytes / 1024f);
                    
                }
                catch (Exception exception)
                {
                    // A failed move is logged with the item, source and target Ids, followed by
                    // two diagnostic dumps, each in its own try so a failure in one does not stop
                    // the other.
                    var appVM = ((RenmevikExpressApplication)Activity.Application).ApplicationController.ApplicationViewModel;
                    appVM.SystemUIHandler.LogError(
                        string.Format("Could not move document {0} from collection {1} to collection {2}", PresenterItemMatch.Id, PresenterItemMatch.ParentCollection.Id, m_collectionListerViewModel.SelectedPICollection.Id), exception);
                    try
                    {
                        var pi = PresenterItemMatch as PIMatch;
                        if (pi != null)
                        {
                            var doc = pi.Match;
                            // The document is serialized as XML into a string and logged whole.
                            if (doc != null && doc is Document)
                            {
                                using (var sw = new System.IO.StringWriter())
                                using (var xws = System.Xml.XmlWriter.Create(sw))
                                {
                                    (doc as Document).WriteXml(xws);
                                    xws.Flush();
                                    String s = sw.ToString();
                                    appVM.SystemUIHandler.LogError(string.Format("Document content is: {0}\n", s));
                                }
                            }
                        }
                    }
                    catch
                    {
                        appVM.SystemUIHandler.LogError(string.Format("Unable to dump document content.\n"));
                    }
                    try
                    {
                        // If the item is not a PIMatch, this dereference throws and the catch
                        // below logs a short message instead.
                        var doc = (PresenterItemMatch as PIMatch).Match as Document;
                        if (doc != null)
                        {
                            // The visitor walks the document and writes what it finds through the
                            // same SystemUIHandler.
                            var l = new DocumentLoggerVisitor(appVM.SystemUIHandler);
                            doc.Accept(l);
                        }
                    }
                    catch
                    {
                        appVM.SystemUIHandler.LogError(string.Format("Unable to visit document for remote media.\n"));
                    }
                }
            }

            // Schedule a synchronization
            SynchronizationScheduler.Instance.ScheduleSynchronization();
            
        }


        private void Dialog_CancelButtonClicked(Object sender, DialogClickEventArgs e)
        {
        }


        /// <summary>
        /// Without a subscription this opens the promo screen, passing its title, text and image
        /// through the extra keys that PromoMyRenmevikActivity reads in OnCreate. With a
        /// subscription it shows a non-cancelable new-collection dialog on top of this one.
        /// </summary>
        private void Dialog_CreateNewCollectionButtonClicked(object sender, EventArgs e)
        {
            ImyRenmevikSubscription mds = SynchronizationScheduler.Instance.myRenmevikSubscription;
            if (mds == null || !mds.HasSubscription)
            {
                Intent newIntent = new Intent(Activity, typeof(PromoMyRenmevikActivity));
                newIntent.PutExtra(PromoMyRenmevikActivity.PromoTitle, EasyCaptureStrings.IDS_MISSINGMYDDFSUBS_NEWCLOUDCOLLECTION_TITLE);
                newIntent.PutExtra(PromoMyRenmevikActivity.PromoText, EasyCaptureStrings.IDS_MISSINGMYDDFSUBS_NEWCLOUDCOLLECTION_MSG);
                newIntent.PutExtra(PromoMyRenmevikActivity.PromoImageId, Resource.Drawable.eap_adding_a_cloud_collection_v2);
                Activity.StartActivity(newIntent);
                return;
            }


            CreateNewCollectionDialog dialog = CreateNewCollectionDialog.CreateDialog();
            // The new-collection dialog gets the application's channel manager view model. If a
            // new collection then appears in the global cache and in this lister's list,
            // PresenterDataGlobalCache_PresenterItemAdded selects it.
            dialog.ChannelManagerViewModel = ((RenmevikExpressApplication)Activity.Application).ApplicationController.ApplicationViewModel.ChannelManagerViewModel;
            dialog.Cancelable = false;
            dialog.Show(Activity.SupportFragmentManager, "OrganizerCollListCreateNewCollectionDialog");
        }


        private void ListView_ItemClick(object sender, Android.Widget.AdapterView.ItemClickEventArgs e)
        {
            // Rows whose id is -1 leave the selection unchanged.
            if (e.Id != -1)
            {
                // The clicked row's id is matched against collection Ids, so a row id that matches
                // no collection selects nothing.
                var selectedPIC = m_collectionListerViewModel.PresenterItemCollectionList.FirstOrDefault(x => x.Id == e.Id);
                if (selectedPIC != null)
                {
                    // UpdateMoveButtonEnabled reads this selection, and the adapter is told to
                    // redraw so the chosen row is shown.
                    m_collectionListerViewModel.SelectedPICollection = selectedPIC;

                    if (m_listView != null && m_listView.Adapter != null)
                    {
                        ((OrganizerCollItemListAdapter)m_listView.Adapter).NotifyDataSetChanged();
                    }
                }
            }
        }


        /// <summary>
        /// Does nothing while a view model already exists, so a second OnCreateDialog call within
        /// the same view reuses it.
        /// </summary>
        private void CreateViewModel()
        {
            // Sanity Check
            if (m_collectionListerViewModel == null)
            {
                PresenterItemCollectionListerViewModel vm = new PresenterItemCollectionListerViewModel();
                ApplicationViewModel appVM = ((RenmevikExpressApplication)Activity.Application).ApplicationController.ApplicationViewModel;
                vm.Init(appVM.PresenterContext, appVM.PresenterContext.PresenterItemRetrieverFactory);

                if (PresenterItemMatch != null)
                {
                    // Preselecting the current parent means the selected Id equals the parent Id
                    // at first, so Move stays disabled until another collection is chosen.
                    vm.SelectedPICollection = PresenterItemMatch.ParentCollection;
                }

                vm.SortAlphaAZ();
                vm.Activate(true);
                
                m_collectionListerViewModel = vm;
            }
        }


        private void RegisterViewModel()
        {
            if (m_collectionListerViewModel != null)
            {
                m_collectionListerViewModel.PropertyChanged += CollectionListViewModel_PropertyChanged;
            }

            ((RenmevikExpressApplication)Activity.Application).ApplicationController.ApplicationViewModel.PresenterContext.GlobalCacheManager.PresenterDataGlobalCache.PresenterItemAdded += PresenterDataGlobalCache_PresenterItemAdded;
        }

        private void PresenterDataGlobalCache_PresenterItemAdded(IPresenterItem presenterItem)
        {
            // Sanity check
            IPresenterItemCollection collection = presenterItem as IPresenterItemCollection;
            // The added item is used only if it is a collection already present in the lister's
            // list.
            if (collection != null && m_collectionListerViewModel != null &&
                m_collectionListerViewModel.PresenterItemCollectionList != null &&
                m_collectionListerViewModel.PresenterItemCollectionList.Contains(collection))
            {
                m_collectionListerViewModel.SelectedPICollection = collection;
                if (m_listView != null)
                {
                    // IndexOf gives the position in the view model's list. For example, the third
                    // collection has index 2 and is scrolled to list row 3.
                    int index = m_collectionListerViewModel.PresenterItemCollectionList.IndexOf(collection);
                    // the +1 accounts for the 'local collection' item that is always displayed
                    m_listView.SetSelection(index + 1);
                }
            }
        }

        private void CollectionListViewModel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (BindableObject.IsProperty(sender, e, "SelectedPICollection"))
            {
                // A changed selection re-evaluates whether Move may be pressed.
                UpdateMoveButtonEnabled();
            }
            else if (BindableObject.IsProperty(sender, e, "PresenterItemCollectionList"))
            {
                // A replaced or changed collection list only needs the rows redrawn.
                if (m_listView != null && m_listView.Adapter != null)
                {
                    ((OrganizerCollItemListAdapter)m_listView.Adapter).NotifyDataSetChanged();
                }
            }
        }

        private void UnregisterViewModel()
        {
            if (m_collectionListerViewModel != null)
            {
                m_collectionListerViewModel.PropertyChanged -= CollectionListViewModel_PropertyChanged;
            }

            ((RenmevikExpressApplication)Activity.Application).ApplicationController.ApplicationViewModel.PresenterContext.GlobalCacheManager.PresenterDataGlobalCache.PresenterItemAdded -= PresenterDataGlobalCache_PresenterItemAdded;
        }

        private void DestroyViewModel()
        {
            if (m_collectionListerViewModel != null)
            {
                m_collectionListerViewModel.Dispose();
                m_collectionListerViewModel = null;
            }
        }

        private void ViewModelToView()
        {
        }

        /// <summary>
        /// The button is left untouched unless every input is present. For example, a selected Id
        /// equal to the parent's Id gives false, and any other Id gives true.
        /// </summary>
        private void UpdateMoveButtonEnabled()
        {
            if (m_collectionListerViewModel != null && m_collectionListerViewModel.SelectedPICollection != null &&
                PresenterItemMatch != null && PresenterItemMatch.ParentCollection != null &&
                m_moveButton != null)
            {
                m_moveButton.Enabled = m_collectionListerViewModel.SelectedPICollection.Id != PresenterItemMatch.ParentCollection.Id;
            }
        }

        /// <summary>
        /// The dialog's buttons exist only once the dialog has been shown, which is why they are
        /// fetched from OnResume rather than OnCreateDialog.
        /// </summary>
        private void RegisterUIHandler()
        {
            //If you register to the create new collection button on the OnCreateDialog then the buton is disabled
            m_moveButton = ((AlertDialog)Dialog).GetButton((int)DialogButtonType.Positive);
            m_createNewCollectionButton = ((AlertDialog)Dialog).GetButton((int)DialogButtonType.Neutral);

            if (m_createNewCollectionButton != null)
            {
                //This is the normal even that prevents the dialog closing
                //http://stackoverflow.com/questions/2620444/how-to-prevent-a-dialog-from-closing-when-a-button-is-clicked
                m_createNewCollectionButton.Click += Dialog_CreateNewCollectionButtonClicked;
            }
        }

        private void UnregisterUIHandler()
        {
            if (m_createNewCollectionButton != null)
            {
                m_createNewCollectionButton.Click -= Dialog_CreateNewCollectionButtonClicked;
            }

            // Both references are cleared even when no handler was attached, so
            // UpdateMoveButtonEnabled does nothing until the next resume.
            m_createNewCollectionButton = null;
            m_moveButton = null;
        }

    }
}
