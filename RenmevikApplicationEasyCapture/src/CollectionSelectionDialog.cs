/*
 * Shows a modal list of presenter item collections so the user can pick one, then reports the pick
 * (or null on cancel) to whoever subscribed to the static proxy's event. OnCreateDialog builds a
 * sorted, activated lister view model and binds it to the list adapter. OnResume attaches handlers
 * to the view model, the global cache and the dialog buttons, and OnPause detaches them, so all of
 * them fire only while the dialog is resumed. OnDestroyView disposes the view model, so a
 * recreated view gets a fresh one. The Proceed button is enabled only while a collection is
 * selected.
 */
using System;
using System.Linq;
using System.ComponentModel;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;
using AndroidX.AppCompat.App;
using AlertDialog = AndroidX.AppCompat.App.AlertDialog;

using Renmevik.Common;
using Renmevik.Library.Synchronization;
using Renmevik.Model.Presenter;
using Renmevik.Model.Session;
using Renmevik.ViewModel.Presenter;

namespace Renmevik.Application.EasyCapture
{
    /// <summary>
    /// Holds the event that delivers the dialog's outcome; one instance is shared by every dialog
    /// through the static field, so subscribers outlive any single dialog and receive the activity
    /// current at the time of the click.
    /// </summary>
    public class CollectionSelectionDialogProxy
    {
        public event CollectionSelectedHandler CollectionSelected;

        /// <summary>
        /// Raises the event only if someone subscribed; with no subscribers the result is dropped
        /// silently.
        /// </summary>
        public void DoCollectionSelected(FragmentActivity activity, IPresenterItemCollection result)
        {
            if (CollectionSelected != null)
            {
                CollectionSelected(activity, result);
            }
        }
    }

    public class CollectionSelectionDialog : AppCompatDialogFragment
    {
        #region Proxy

        /// <summary>
        /// Static and shared across all dialog instances, so subscribers must unsubscribe
        /// themselves to avoid being kept alive and notified by later dialogs.
        /// </summary>
        public static CollectionSelectionDialogProxy g_proxy = new CollectionSelectionDialogProxy();
        public CollectionSelectionDialogProxy Proxy
        {
            get
            {
                return g_proxy;
            }
        }

        #endregion

        ListView m_listView;

        Button m_createNewCollectionButton;
        Button m_proceedButton;
        /// <summary>
        /// Label of the positive button; kept in the arguments bundle as well, so it can be
        /// restored in OnCreate after recreation.
        /// </summary>
        string m_actionText;

        IPresenterItemCollectionListerViewModel m_collectionListerViewModel;
        /// <summary>
        /// Read by no member shown here; the initial selection comes from DefaultPICollection
        /// instead.
        /// </summary>
        IPresenterItemCollection m_defaultSelection;

        public static CollectionSelectionDialog CreateDialog(string actionText)
        {
            CollectionSelectionDialog dialog = new CollectionSelectionDialog(actionText);
            return dialog;
        }

        private static int g_nextId = 100;
        /// <summary>
        /// Field initializers run for every constructor, including the JNI one, so each instance
        /// takes the next number, starting at 100, 101 and so on.
        /// </summary>
        private int AAID = g_nextId++;

        /// <summary>
        /// Used by the runtime when it wraps an existing Java object; no fields are set here, so
        /// m_actionText comes only from OnCreate.
        /// </summary>
        protected CollectionSelectionDialog(IntPtr handle, JniHandleOwnership transfer)
            : base(handle, transfer)
        {
        }

        public CollectionSelectionDialog()
            : base()
        {
        }

        /// <summary>
        /// Android recreates fragments through the parameterless constructor; the action text is
        /// also kept in the arguments, so it is restored after recreation.
        /// </summary>
        public CollectionSelectionDialog(string actionText)
            : base()
        {
            m_actionText = actionText;
            Bundle args = new Bundle();
            args.PutString("actionText", actionText);
            Arguments = args;
        }

        /// <summary>
        /// Null before OnCreateDialog builds the view model and again after OnDestroyView disposes
        /// it.
        /// </summary>
        public IPresenterItemCollection SelectedPICollection
        {
            get
            {
                return m_collectionListerViewModel?.SelectedPICollection;
            }
        }

        /// <summary>
        /// Must be set before OnCreateDialog runs, because CreateViewModel copies it into the view
        /// model only when it first creates one.
        /// </summary>
        public IPresenterItemCollection DefaultPICollection { get; set; } = null;

        public override Dialog OnCreateDialog(Bundle savedInstanceState)
        {
            Dialog dialog = null;

            // Builds the view model before the adapter is created, because the adapter is handed
            // the view model right away.
            CreateViewModel();

            using (var view = Activity.LayoutInflater.
                Inflate(Resource.Layout.organizer_tag_to_presenteritemcollection_dialog, null))
            {
                m_listView = view.FindViewById<ListView>(Resource.Id.collection_listview);
                if (m_listView != null)
                {
                    OrganizerCollItemListAdapter adapter = new OrganizerCollItemListAdapter();
                    adapter.PresenterItemCollectionListerViewModel = m_collectionListerViewModel;
                    // The adapter is told to show an enabled local collection row, which is not
                    // part of PresenterItemCollectionList; this is why item positions are offset
                    // by one elsewhere.
                    adapter.ShowLocalCollection = true;
                    adapter.LocalCollectionEnabled = true;

                    m_listView.Adapter = adapter;

                    m_listView.ChoiceMode = Android.Widget.ChoiceMode.Single;
                    m_listView.DescendantFocusability = DescendantFocusability.BeforeDescendants;
                    m_listView.ItemClick += ListView_ItemClick;
                }

                // The layout's own create-new row is hidden; creating a collection goes through
                // the neutral button instead.
                using (LinearLayout createNewCollectionLayout = view.FindViewById<LinearLayout>(Resource.Id.create_new_collection_layout))
                {
                    if (createNewCollectionLayout != null)
                    {
                        createNewCollectionLayout.Visibility = ViewStates.Gone;
                    }
                }

                using (AlertDialog.Builder builder = new AlertDialog.Builder(this.Activity, Resource.Style.DLGTHEME_Light_MinWidth_60))
                {
                    builder.SetView(view);
                    builder.SetTitle(Renmevik.Application.EasyCaptureBase.Resources.EasyCaptureStrings.IDS_MYCOLLECTIONS);
                    builder.SetCancelable(true);

                    // Uses m_actionText, which OnCreate has already restored from the arguments,
                    // because OnCreate runs before OnCreateDialog.
                    builder.SetPositiveButton(m_actionText, (sender, e) =>
                    {
                        OnProceedButtonClicked(sender, e);
                    });
                    builder.SetNegativeButton(Renmevik.Application.EasyCaptureBase.Resources.EasyCaptureStrings.IDS_CANCEL, (sender, e) =>
                    {
                        OnCancelButtonClicked(sender, e);
                    });
                    // Passes a null listener; the click handler is attached in RegisterUIHandler,
                    // once the dialog has real buttons.
                    builder.SetNeutralButton(Renmevik.Application.EasyCaptureBase.Resources.EasyCaptureStrings.IDS_ADD_COLLECTION, (Android.Content.IDialogInterfaceOnClickListener)null);

                    dialog = builder.Create();
                }
            }

            return dialog;
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // Falls back to the current field when there are no arguments or no key, so a dialog
            // built through the string constructor keeps its text.
            m_actionText = Arguments?.GetString("actionText") ?? m_actionText;
        }

        public override void OnSaveInstanceState(Bundle outState)
        {
            base.OnSaveInstanceState(outState);
        }

        public override void OnDismiss(IDialogInterface dialog)
        {
            base.OnDismiss(dialog);
        }

        public override void OnResume()
        {
            base.OnResume();
            // OnResume runs after the DialogFragment has shown its dialog in OnStart, so GetButton
            // in RegisterUIHandler returns real buttons here.
            RegisterViewModel();
            RegisterUIHandler();

            if (m_proceedButton != null)
            {
                // Disabled first, then UpdateDownloadButtonEnabled enables it again if a selection
                // already exists; for example, a DefaultPICollection set before creation leaves
                // Proceed enabled at once.
                m_proceedButton.Enabled = false;
            }
            UpdateDownloadButtonEnabled();

            ViewModelToView();
        }

        public override void OnPause()
        {
            base.OnPause();
            UnregisterUIHandler();
            // Detaching here mirrors OnResume, so a paused dialog neither reacts to cache
            // additions nor touches its buttons.
            UnregisterViewModel();
        }

        public override void OnDestroy()
        {
            base.OnDestroy();
        }

        public override void OnDestroyView()
        {
            // Disposes the view model before the view is torn down; a later OnCreateDialog then
            // builds a new one, because CreateViewModel checks for null.
            DestroyViewModel();

            if (m_listView != null)
            {
                m_listView.Dispose();
                m_listView = null;
            }

            base.OnDestroyView();
        }

        private void OnProceedButtonClicked(object sender, DialogClickEventArgs e)
        {
            // Reports the current selection; if nothing is selected, subscribers receive null,
            // just as they do on cancel.
            Proxy.DoCollectionSelected(this.Activity, this.SelectedPICollection);
        }

        public override void OnCancel(IDialogInterface dialog)
        {
            base.OnCancel(dialog);

            // Covers back press or a touch outside the dialog (it is cancelable), so every
            // dismissal without Proceed reports null.
            Proxy.DoCollectionSelected(this.Activity, null);
        }

        private void OnCancelButtonClicked(object sender, DialogClickEventArgs e)
        {
            Proxy.DoCollectionSelected(this.Activity, null);
        }

        void OnCreateNewCollectionButtonClicked(object sender, EventArgs e)
        {
            // Without a subscription, shows a promotional screen instead and returns, so no
            // new-collection dialog opens.
            ImyRenmevikSubscription myRenmevikSubscription = SynchronizationScheduler.Instance.myRenmevikSubscription;
            if (myRenmevikSubscription == null || !myRenmevikSubscription.HasSubscription)
            {
                Intent intent = new Intent(this.Activity, typeof(PromoMyRenmevikActivity));
                intent.PutExtra(PromoMyRenmevikActivity.PromoTitle, Renmevik.Application.EasyCaptureBase.Resources.EasyCaptureStrings.IDS_MISSINGMYDDFSUBS_NEWCLOUDCOLLECTION_TITLE);
                intent.PutExtra(PromoMyRenmevikActivity.PromoText, Renmevik.Application.EasyCaptureBase.Resources.EasyCaptureStrings.IDS_MISSINGMYDDFSUBS_NEWCLOUDCOLLECTION_MSG);
                intent.PutExtra(PromoMyRenmevikActivity.PromoImageId, Resource.Drawable.LoginPromotionCollection);
                this.Activity.StartActivity(intent);
                return;
            }
            CreateNewCollectionDialog newDialog = CreateNewCollectionDialog.CreateDialog();
            newDialog.ChannelManagerViewModel = ((RenmevikExpressApplication)Activity.Application).ApplicationController.ApplicationViewModel.ChannelManagerViewModel;
            // The new-collection dialog cannot be dismissed by back or an outside touch; its tag
            // lets it be found in the fragment manager.
            newDialog.Cancelable = false;
            newDialog.Show(this.Activity.SupportFragmentManager, "OrganizerCollListCreateNewCollectionDialog");
        }

        #region ListView

        void ListView_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            // Matches the adapter's item id against collection Ids; a row that has no match, such
            // as the local collection row, falls through to the local collection branch.
            IPresenterItemCollection selection = m_collectionListerViewModel.PresenterItemCollectionList.FirstOrDefault((x) => x.Id == e.Id);

            if (selection != null)
            {
                // The selection change raises PropertyChanged, which updates the Proceed button;
                // the adapter refresh redraws the checked state.
                m_collectionListerViewModel.SelectedPICollection = selection;

                if (m_listView != null && m_listView.Adapter != null)
                {
                    ((OrganizerCollItemListAdapter)m_listView.Adapter).NotifyDataSetChanged();
                }
            }
            else if (m_collectionListerViewModel.LocalPresenterItemCollection != null)
            {
                // Used when the clicked id matches no listed collection and a local collection
                // exists; if there is none, the click changes nothing.
                m_collectionListerViewModel.SelectedPICollection = m_collectionListerViewModel.LocalPresenterItemCollection;
                if (m_listView != null && m_listView.Adapter != null)
                {
                    ((OrganizerCollItemListAdapter)m_listView.Adapter).NotifyDataSetChanged();
                }
            }
        }

        #endregion

        #region View model

        /// <summary>
        /// Runs only if no view model exists yet: it initializes it with the application's
        /// presenter context, applies any default selection, sorts it A to Z and activates it.
        /// </summary>
        void CreateViewModel()
        {
            if (m_collectionListerViewModel == null)
            {
                PresenterItemCollectionListerViewModel viewModel = new PresenterItemCollectionListerViewModel();
                var applicationViewModel = ((RenmevikExpressApplication)Activity.Application).ApplicationController.ApplicationViewModel;

                viewModel.Init(applicationViewModel.PresenterContext, applicationViewModel.PresenterContext.PresenterItemRetrieverFactory);
                if (DefaultPICollection != null)
                {
                    viewModel.SelectedPICollection = DefaultPICollection;
                }
                viewModel.SortAlphaAZ();
                viewModel.Activate(true);

                m_collectionListerViewModel = viewModel;
            }
        }

        void RegisterViewModel()
        {
            if (m_collectionListerViewModel != null)
            {
                // The global cache subscription below is made even when the view model is null,
                // and UnregisterViewModel removes it the same way.
                m_collectionListerViewModel.PropertyChanged += CollectionListViewModel_PropertyChanged;
            }

            ((RenmevikExpressApplication)Activity.Application).ApplicationController.ApplicationViewModel.PresenterContext.GlobalCacheManager.PresenterDataGlobalCache.PresenterItemAdded += PresenterDataGlobalCache_PresenterItemAdded;
        }

        /// <summary>
        /// Selects and scrolls to a collection that appears in the global cache while the dialog is
        /// resumed, but only if the lister's list already contains it; other item types are
        /// ignored.
        /// </summary>
        void PresenterDataGlobalCache_PresenterItemAdded(IPresenterItem presenterItem)
        {
            IPresenterItemCollection collection = presenterItem as IPresenterItemCollection;
            if (collection != null && m_collectionListerViewModel != null)
            {
                if (m_collectionListerViewModel.PresenterItemCollectionList != null &&
                    m_collectionListerViewModel.PresenterItemCollectionList.Contains(collection))
                {
                    m_collectionListerViewModel.SelectedPICollection = collection;
                    if (m_listView != null)
                    {
                        int position = m_collectionListerViewModel.PresenterItemCollectionList.IndexOf(collection);
                        // For example, a collection at list index 2 sits at row 3, because row 0
                        // holds the local collection.
                        m_listView.SetSelection(position + 1/* there is first the local collection which is not in the list*/);
                    }
                }
            }
        }

        /// <summary>
        /// A selection change only updates the Proceed button and returns; a list change redraws
        /// the rows through the adapter.
        /// </summary>
        void CollectionListViewModel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (BindableObject.IsProperty(sender, e, "SelectedPICollection"))
            {
                UpdateDownloadButtonEnabled();
                return;
            }
            if (BindableObject.IsProperty(sender, e, "PresenterItemCollectionList"))
            {
                if (m_listView != null && m_listView.Adapter != null)
                {
                    ((OrganizerCollItemListAdapter)m_listView.Adapter).NotifyDataSetChanged();
                }
            }
        }

        void UnregisterViewModel()
        {
            if (m_collectionListerViewModel != null)
            {
                m_collectionListerViewModel.PropertyChanged -= CollectionListViewModel_PropertyChanged;
            }
            ((RenmevikExpressApplication)Activity.Application).ApplicationController.ApplicationViewModel.PresenterContext.GlobalCacheManager.PresenterDataGlobalCache.PresenterItemAdded -= PresenterDataGlobalCache_PresenterItemAdded;
        }

        void DestroyViewModel()
        {
            if (m_collectionListerViewModel != null)
            {
                m_collectionListerViewModel.Dispose();
                m_collectionListerViewModel = null;
            }
        }

        void ViewModelToView()
        {
        }

        /// <summary>
        /// Leaves the button as it is when there is no view model or no button yet, which is why
        /// OnResume disables it first.
        /// </summary>
        void UpdateDownloadButtonEnabled()
        {
            if (m_collectionListerViewModel == null)
            {
                return;
            }

            if (m_proceedButton != null)
            {
                m_proceedButton.Enabled = m_collectionListerViewModel.SelectedPICollection != null;
            }
        }

        #endregion

        #region UI Handling

        void RegisterUIHandler()
        {
            // The positive button is the Proceed button; both are looked up on each resume,
            // because UnregisterUIHandler clears them on pause.
            m_proceedButton = ((AlertDialog)this.Dialog).GetButton((int)DialogButtonType.Positive);
            m_createNewCollectionButton = ((AlertDialog)this.Dialog).GetButton((int)DialogButtonType.Neutral);

            if (m_createNewCollectionButton != null)
            {
                m_createNewCollectionButton.Click += OnCreateNewCollectionButtonClicked;
            }
        }

        void UnregisterUIHandler()
        {
            if (m_createNewCollectionButton != null)
            {
                m_createNewCollectionButton.Click -= OnCreateNewCollectionButtonClicked;
            }
            // Cleared after detaching so later calls to UpdateDownloadButtonEnabled do not touch a
            // button from a paused dialog.
            m_createNewCollectionButton = null;

            m_proceedButton = null;
        }

        #endregion
    }
}
