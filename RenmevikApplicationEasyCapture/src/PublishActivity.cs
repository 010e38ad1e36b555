/*
 * Publishes the organizer's picked matches through a publisher wizard view model that lives on the
 * application view model. OnCreate gets that wizard, or creates it the first time, and gives it
 * the remote presenter context and the matches. It also builds a collection lister at the
 * account's personal channel and backs a single-choice list with it. OnStart subscribes to the
 * list, the button and both view models and activates the lister; OnStop undoes exactly that set,
 * and OnDestroy disposes the lister. A row click writes the chosen collection into the wizard's
 * upload destination, and Publish hands off to the wizard and closes the screen.
 */
using System;
using System.ComponentModel;
using System.Linq;
using Android.App;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.App;
using Renmevik.Application.EasyCaptureBase.Resources;
using Renmevik.Common;
using Renmevik.Library.Publishing;
using Renmevik.Model.Presenter;
using Renmevik.ViewModel.Presenter;
using Renmevik.ViewModel.Publisher;

namespace Renmevik.Application.EasyCapture
{
    /// <summary>
    /// Publishes the videos picked in the organizer (the application view model's
    /// PIMatchesToPublish) through the publisher wizard: the user picks the destination among the
    /// account's collections on the server, then Publish schedules one upload a video. Back leaves
    /// without publishing.
    /// </summary>
    [Activity(Label = "@string/app_name")]
    public class PublishActivity : AppCompatActivity
    {
        TextView m_message;
        ListView m_listView;
        Button m_publishButton;
        /// <summary>
        /// Shared with the application view model, so it outlives this activity; only the lister
        /// below is owned and disposed here.
        /// </summary>
        IPublisherWizardViewModel m_publisher;
        /// <summary>
        /// Owned by this activity: created in OnCreate, activated and deactivated with OnStart and
        /// OnStop, disposed in OnDestroy.
        /// </summary>
        PresenterItemCollectionListerViewModel m_collectionLister;

        public PublishActivity()
        {
        }

        protected PublishActivity(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.simple_list_screen);
            Title = EasyCaptureStrings.IDS_UPLOAD_TO;

            var applicationViewModel = ((RenmevikExpressApplication)Application).ApplicationController.ApplicationViewModel;
            // The wizard is made on the first publishing and kept on the application view model
            // (its channel's keywords with it); each publishing starts with no collection picked.
            if (applicationViewModel.PublisherWizardViewModel == null)
            {
                applicationViewModel.PublisherWizardViewModel = new PublisherWizardViewModel(DocumentPublisherScheduler.Instance);
            }
            m_publisher = applicationViewModel.PublisherWizardViewModel;
            m_publisher.UploadDestinationViewModel.CollectionId = 0;
            m_publisher.InitPresenterContext(applicationViewModel.RemotePresenterContext);
            m_publisher.MatchesToPublish = applicationViewModel.PIMatchesToPublish;

            // The destinations: the account's collections on the server, listed at the remote
            // location's channel, which is put at the account's.
            var locationManager = applicationViewModel.RemotePresenterContext.LocationManager;
            long channelId = applicationViewModel.LoginViewModel.LoginSettings.PersonalChannelId;
            // The location is re-initialized only when its channel differs, so an unchanged
            // location keeps its current state instead of being rebuilt on every visit.
            if (locationManager.LocationContext.ChannelId != channelId)
            {
                locationManager.Init(new LocationContext(channelId, 0));
            }
            m_collectionLister = new PresenterItemCollectionListerViewModel();
            // The lister reads through the remote context's item retriever factory; it is only
            // activated in OnStart, so nothing is listed before then.
            m_collectionLister.Init(applicationViewModel.RemotePresenterContext, applicationViewModel.RemotePresenterContext.PresenterItemRetrieverFactory);
            m_collectionLister.SortAlphaAZ();

            m_message = FindViewById<TextView>(Resource.Id.screen_message);
            m_listView = FindViewById<ListView>(Resource.Id.screen_list);
            // The adapter reads straight from the lister, which is why each refresh calls
            // NotifyDataSetChanged instead of handing it a new list.
            m_listView.Adapter = new OrganizerCollItemListAdapter() { PresenterItemCollectionListerViewModel = m_collectionLister };
            m_listView.ChoiceMode = ChoiceMode.Single;
            m_publishButton = FindViewById<Button>(Resource.Id.screen_action_button);
            m_publishButton.Text = EasyCaptureStrings.IDS_PUBLISH;
        }

        protected override void OnStart()
        {
            base.OnStart();
            // Every handler added here is removed in OnStop; an extra registration would make each
            // event run twice.
            m_listView.ItemClick += ListView_ItemClick;
            m_publishButton.Click += PublishButton_Click;
            m_publisher.PropertyChanged += Publisher_PropertyChanged;
            m_collectionLister.PropertyChanged += CollectionLister_PropertyChanged;
            m_collectionLister.Activate(true);
            // Initial paint, because no property change may arrive before the user acts.
            ViewModelToView();
        }

        protected override void OnStop()
        {
            m_listView.ItemClick -= ListView_ItemClick;
            m_publishButton.Click -= PublishButton_Click;
            m_publisher.PropertyChanged -= Publisher_PropertyChanged;
            m_collectionLister.PropertyChanged -= CollectionLister_PropertyChanged;
            m_collectionLister.Activate(false);
            base.OnStop();
        }

        protected override void OnDestroy()
        {
            m_collectionLister.Dispose();
            base.OnDestroy();
        }

        void ViewModelToView()
        {
            // No matches counts as zero rather than failing.
            int count = m_publisher.MatchesToPublish == null ? 0 : m_publisher.MatchesToPublish.Length;
            // Only a count above one takes the plural text: 3 gives the videos format with 3,
            // while 1 and 0 both give the singular format.
            m_message.Text = count > 1 ? EasyCaptureStrings.IDS_PUBLISHING_VIDEOSFormat(count) : EasyCaptureStrings.IDS_PUBLISHING_VIDEOFormat(count);
            m_publishButton.Enabled = m_publisher.CanPublish;
            ((BaseAdapter)m_listView.Adapter).NotifyDataSetChanged();
        }

        void ListView_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            // The clicked row's id is matched against the collections' Id; with no list or no
            // match the click is ignored and the destination stays unchanged.
            IPresenterItemCollection collection = m_collectionLister.PresenterItemCollectionList == null ? null
                : m_collectionLister.PresenterItemCollectionList.FirstOrDefault(c => c.Id == e.Id);
            if (collection == null)
            {
                return;
            }

            m_collectionLister.SelectedPICollection = collection;
            // A collection with no parent channel gets channel 0.
            m_publisher.UploadDestinationViewModel.ChannelId = collection.ParentChannel != null ? collection.ParentChannel.Id : 0;
            m_publisher.UploadDestinationViewModel.CollectionId = collection.Id;
            ViewModelToView();
        }

        void PublishButton_Click(object sender, EventArgs e)
        {
            // CanPublish is checked again because the button's enabled state is only as fresh as
            // the last refresh.
            if (!m_publisher.CanPublish)
            {
                return;
            }

            m_publisher.Publish();
            // The uploads go on in the publisher scheduler; the organizer shows their progress.
            Finish();
        }

        void Publisher_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Any wizard property change redraws the screen; the redraw is queued on
            // ExtendedDispatcher rather than run inside the handler.
            ExtendedDispatcher.Dispatcher.BeginInvoke(() => ViewModelToView());
        }

        void CollectionLister_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only a new collection list or a new selection needs a redraw; other lister changes
            // are ignored.
            if (BindableObject.IsProperty(sender, e, "PresenterItemCollectionList") || BindableObject.IsProperty(sender, e, "SelectedPICollection"))
            {
                ExtendedDispatcher.Dispatcher.BeginInvoke(() => ViewModelToView());
            }
        }
    }
}
