using System;
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Util;
using AndroidX.Preference;

namespace Renmevik.Application.EasyCapture.PrefDialog
{
    /// <summary>
    /// Plain preference row (a text or a button) with the same color-on-bind rule as the styled
    /// text field row, and an optional title text color.
    /// </summary>
    public class StyledPreference : Preference
    {
        /// <summary>
        /// Null until a color is assigned, so rows keep the styled default.
        /// </summary>
        private Color? m_backgroundColor = null;
        private Color? m_textColor = null;

        protected StyledPreference(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public StyledPreference(Context context) : base(context)
        {
        }

        public StyledPreference(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        /// <summary>
        /// Write-only; takes effect at the next bind.
        /// </summary>
        public Color BackgroundColor
        {
            set
            {
                m_backgroundColor = value;
            }
        }

        /// <summary>
        /// The color of the title text; write-only, takes effect at the next bind.
        /// </summary>
        public Color TextColor
        {
            set
            {
                m_textColor = value;
            }
        }

        public override void OnBindViewHolder(PreferenceViewHolder holder)
        {
            base.OnBindViewHolder(holder);

            if (m_backgroundColor.HasValue)
                holder.ItemView.SetBackgroundColor(m_backgroundColor.Value);

            if (m_textColor.HasValue && holder.FindViewById(Android.Resource.Id.Title) is Android.Widget.TextView title)
                title.SetTextColor(m_textColor.Value);

            holder.DividerAllowedAbove = true;
            holder.DividerAllowedBelow = true;
        }
    }
}
