using Android.Views;
using Android.Widget;

namespace Renmevik.Application.EasyCapture
{
    /// <summary>
    /// The views of one row of the organizer's video list, kept in the row's Tag.
    /// </summary>
    public class OrganizerDocItemViewHolder : Java.Lang.Object
    {
        public OrganizerDocItemViewHolder(View view)
        {
            Icon = view.FindViewById<ImageView>(Resource.Id.OrganizerDocItem_Icon_image);
            Name = view.FindViewById<TextView>(Resource.Id.OrganizerDocItem_Name_text);
            StatusMark = view.FindViewById<ImageView>(Resource.Id.OrganizerDocItem_Status_image);
            Check = view.FindViewById<ImageView>(Resource.Id.OrganizerDocItem_Check_image);
        }

        /// <summary>The video's thumbnail.</summary>
        public ImageView Icon { get; private set; }

        /// <summary>The video's name.</summary>
        public TextView Name { get; private set; }

        /// <summary>Shown while a job (upload, download, synchronization) runs on the video.</summary>
        public ImageView StatusMark { get; private set; }

        /// <summary>Shown on the current video.</summary>
        public ImageView Check { get; private set; }
    }
}
