/*
 * Holds one keyword row showing the keyword's category and its values, and reports taps through a
 * callback with the row's current binding position. Assigning TemplatedKeywordEditViewModel
 * redraws the labels straight away; required keywords get the footnote marker and a bold category.
 */
using System;
using Android.Graphics;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Renmevik.Application.EasyCaptureBase.Resources;
using Renmevik.ViewModel.Session;
using AndroidX.RecyclerView.Widget;

namespace Renmevik.Application.EasyCapture
{
    public class KeywordListRecyclerViewHolder : AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder
    {
        /// <summary>
        /// Write-only through TemplatedKeywordEditViewModel, which redraws the row each time it is
        /// assigned.
        /// </summary>
        ITemplatedKeywordEditViewModel m_templatedKeywordEditViewModel;

        public KeywordListRecyclerViewHolder(View itemView, Action<int> onItemClicked) : base(itemView)
        {
            Separator = itemView.FindViewById<View>(Resource.Id.KeywordValue_BottomSeparator);
            CategoryLabel = itemView.FindViewById<TextView>(Resource.Id.KeywordValue_CategoryTextView);
            ValueLabel = itemView.FindViewById<TextView>(Resource.Id.KeywordValue_ValueTextView);

            ImageView accessory = itemView.FindViewById<ImageView>(Resource.Id.KeywordValue_Accessory);
            // The accessory icon is tinted once with the link colour when the holder is created,
            // so it is not redone on each bind.
            accessory.SetColorFilter(new PorterDuffColorFilter(UIHelper.GetColor(itemView.Context, Resource.Color.link_blue),
                                                               PorterDuff.Mode.SrcAtop));

            // The position is read when the tap happens, not when the holder is created, so a
            // recycled holder reports the row it currently shows.
            if (onItemClicked != null)
                itemView.Click += (sender, e) => onItemClicked(this.BindingAdapterPosition);
        }

        protected KeywordListRecyclerViewHolder(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public ITemplatedKeywordEditViewModel TemplatedKeywordEditViewModel
        {
            set 
            {
                m_templatedKeywordEditViewModel = value;
                ViewModelToView();
            }
        }

        public View Separator { get; private set;}

        TextView CategoryLabel { get; set;}

        TextView ValueLabel { get; set;}

        protected void ViewModelToView()
        {
            // Both labels must exist and a view model must be bound; otherwise the row is left as
            // it is.
            if (CategoryLabel == null || ValueLabel == null)
                return;

            if (m_templatedKeywordEditViewModel == null)
                return;

            // Required (non-optional) keywords get the footnote string appended to the category;
            // optional ones get an empty suffix.
            string safetyPrefix = m_templatedKeywordEditViewModel.Template.IsOptional ? 
                                  string.Empty :
                                  EasyCaptureStrings.IDS_PUBLISH_FOOTNOTE;

            CategoryLabel.Text = string.Format("{0}{1}", m_templatedKeywordEditViewModel.Category, safetyPrefix); 
            if (!m_templatedKeywordEditViewModel.Template.IsOptional)
                CategoryLabel.SetTypeface(CategoryLabel.Typeface, Android.Graphics.TypefaceStyle.Bold);

            // The values are joined with ", "; for values "red" and "blue" the label reads "red,
            // blue". A separator is only added once the text so far is non-empty, so a leading
            // empty value adds no comma.
            if (m_templatedKeywordEditViewModel.HasValue)
            {
                string keywordValue = string.Empty;
                foreach (string value in m_templatedKeywordEditViewModel.Values)
                {
                    keywordValue += string.IsNullOrEmpty(keywordValue) ? value : string.Format(", {0}", value); 
                }
                ValueLabel.Text = keywordValue;
            }    
            else
                ValueLabel.Text = "-";
        }
    }
}
