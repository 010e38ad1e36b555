using System.IO;
using Android.Graphics;
using Android.Views;
using Renmevik.ViewModel.Presenter;

namespace Renmevik.Application.EasyCapture
{
    /// <summary>
    /// Makes and fills the rows of the organizer's video list (layout organizer_doc_item).
    /// </summary>
    public static class OrganizerDocItemView
    {
        /// <summary>Reuses a row given back by the list, else inflates one, and shows the item in it.</summary>
        public static View CreateViewFromViewModelItem(IPresenterItemMatchViewModel viewModel, ViewGroup parent, View convertView)
        {
            View view = convertView;
            if (view == null || !(view.Tag is OrganizerDocItemViewHolder))
            {
                view = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.organizer_doc_item, parent, false);
                view.Tag = new OrganizerDocItemViewHolder(view);
            }

            UpdateViewWithViewModelData(view, viewModel, null);
            return view;
        }

        /// <summary>
        /// Shows the item's data in the row: all of it for a null property name, else only what
        /// the named property changes.
        /// </summary>
        public static void UpdateViewWithViewModelData(View view, IPresenterItemMatchViewModel viewModel, string propertyName)
        {
            var holder = view == null ? null : view.Tag as OrganizerDocItemViewHolder;
            if (holder == null)
            {
                return;
            }

            var match = viewModel == null ? null : viewModel.Match;

            if (propertyName == null || propertyName == "Name")
            {
                holder.Name.Text = match == null || match.Name == null ? string.Empty : match.Name;
            }

            if (propertyName == null || propertyName == "JobStatus")
            {
                holder.StatusMark.Visibility = match != null && match.JobStatus != null ? ViewStates.Visible : ViewStates.Gone;
            }

            if (propertyName == null || propertyName == "Thumbnail")
            {
                string thumbnail = match == null ? null : match.Thumbnail;
                holder.Icon.SetImageBitmap(!string.IsNullOrEmpty(thumbnail) && File.Exists(thumbnail) ? BitmapFactory.DecodeFile(thumbnail) : null);
            }
        }
    }
}
