using Android.Views;
using Android.Widget;
using Renmevik.Application.EasyCaptureBase.Resources;
using Renmevik.Model.Presenter;
using Renmevik.ViewModel.Presenter;

namespace Renmevik.Application.EasyCapture
{
    /// <summary>
    /// The collections of a collection lister as list rows: the device's own collection first
    /// (when shown), then the listed ones; the selected collection's row is activated. A row's
    /// id is its collection's, -1 for a disabled local row. The row of the collection that already
    /// holds PresenterItemMatch is disabled.
    /// </summary>
    public class OrganizerCollItemListAdapter : BaseAdapter
    {
        /// <summary>Gets or sets the lister whose collections are shown.</summary>
        public IPresenterItemCollectionListerViewModel PresenterItemCollectionListerViewModel { get; set; }

        /// <summary>Gets or sets whether the device's own collection has a row.</summary>
        public bool ShowLocalCollection { get; set; }

        /// <summary>Gets or sets whether the device's own collection can be picked.</summary>
        public bool LocalCollectionEnabled { get; set; }

        /// <summary>Gets or sets the match being moved (its collection cannot be picked), or null.</summary>
        public IPresenterItemMatch PresenterItemMatch { get; set; }

        IPresenterItemCollection LocalCollection
        {
            get
            {
                return ShowLocalCollection && PresenterItemCollectionListerViewModel != null ? PresenterItemCollectionListerViewModel.LocalPresenterItemCollection : null;
            }
        }

        IPresenterItemCollection GetCollection(int position)
        {
            var local = LocalCollection;
            if (local != null)
            {
                if (position == 0)
                {
                    return local;
                }
                position--;
            }

            var list = PresenterItemCollectionListerViewModel == null ? null : PresenterItemCollectionListerViewModel.PresenterItemCollectionList;
            return list != null && position >= 0 && position < list.Count ? list[position] : null;
        }

        public override int Count
        {
            get
            {
                var list = PresenterItemCollectionListerViewModel == null ? null : PresenterItemCollectionListerViewModel.PresenterItemCollectionList;
                return (list == null ? 0 : list.Count) + (LocalCollection == null ? 0 : 1);
            }
        }

        public override Java.Lang.Object GetItem(int position)
        {
            return null;
        }

        public override long GetItemId(int position)
        {
            var collection = GetCollection(position);
            if (collection == null || (collection == LocalCollection && !LocalCollectionEnabled))
            {
                return -1;
            }
            return collection.Id;
        }

        public override bool AreAllItemsEnabled()
        {
            return false;
        }

        public override bool IsEnabled(int position)
        {
            var collection = GetCollection(position);
            if (collection == null || (collection == LocalCollection && !LocalCollectionEnabled))
            {
                return false;
            }
            return PresenterItemMatch == null || PresenterItemMatch.ParentCollection == null || PresenterItemMatch.ParentCollection.Id != collection.Id;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            View view = convertView ?? LayoutInflater.From(parent.Context).Inflate(Resource.Layout.organizer_collection_list_item, parent, false);
            var collection = GetCollection(position);

            var icon = view.FindViewById<ImageView>(Resource.Id.CollectionItem_Icon_image);
            icon.SetImageResource(collection != null && collection.IsSynchronized ? Resource.Drawable.collection_icon_cloud : Resource.Drawable.collection_icon_device);
            view.FindViewById<TextView>(Resource.Id.CollectionItem_Name_text).Text = collection == null || collection.Name == null ? string.Empty : collection.Name;
            int count = collection == null ? 0 : collection.GetChildCount();
            view.FindViewById<TextView>(Resource.Id.CollectionItem_VideosCount_text).Text = count > 1 ? EasyCaptureStrings.IDS_X_VIDEOSFormat(count) : EasyCaptureStrings.IDS_1_VIDEOFormat(count);
            view.FindViewById<View>(Resource.Id.CollectionItem_Ellipsis_image).Visibility = ViewStates.Gone;

            view.Enabled = IsEnabled(position);
            view.Activated = collection != null && PresenterItemCollectionListerViewModel != null && PresenterItemCollectionListerViewModel.SelectedPICollection == collection;
            return view;
        }
    }
}
