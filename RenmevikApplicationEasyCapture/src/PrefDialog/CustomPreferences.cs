/*
 * Three subclasses add an optional background color and fixed divider settings to the standard
 * AndroidX edit-text, switch and category rows. Each stores the color through a write-only
 * property and applies it in OnBindViewHolder, so a color set after the row is shown takes effect
 * at the next bind. The edit-text and switch rows allow dividers on both sides; categories allow
 * none and also lift the single-line limit on their summary.
 */
using System;
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Util;
using AndroidX.Preference;

namespace Renmevik.Application.EasyCapture.PrefDialog
{
    public class StyledEditTextPreference : EditTextPreference
    {
        /// <summary>
        /// Null means no color was set, so the themed background is left as it is.
        /// </summary>
        private Color? m_backgroundColor = null;

        /// <summary>
        /// The handle constructor is the one the .NET Android runtime calls to wrap an existing
        /// Java object; the other constructors mirror the base class overloads.
        /// </summary>
        protected StyledEditTextPreference(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public StyledEditTextPreference(Context context) : base(context)
        {
        }

        public StyledEditTextPreference(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public StyledEditTextPreference(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
        {
        }

        public StyledEditTextPreference(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes)
        {
        }

        public Color BackgroundColor
        {
            set
            {
                m_backgroundColor = value;
            }
        }

        public override void OnBindViewHolder(PreferenceViewHolder holder)
        {
            // The base binding runs first, so the background and divider flags set below override
            // whatever the library applied.
            base.OnBindViewHolder(holder);

            if (m_backgroundColor.HasValue)
                holder.ItemView.SetBackgroundColor(m_backgroundColor.Value);

            holder.DividerAllowedAbove = true;
            holder.DividerAllowedBelow = true;
        }
    }

    public class StyledSwitchPreference : SwitchPreference
    {
        private Color? m_backgroundColor = null;

        protected StyledSwitchPreference(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
            // not used; need for inheritance
        }

        public StyledSwitchPreference(Context context) : base(context)
        {
            // not used; need for inheritance
        }

        public StyledSwitchPreference(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            // not used; need for inheritance
        }

        public StyledSwitchPreference(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
        {
            // not used; need for inheritance
        }

        public StyledSwitchPreference(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes)
        {
            // not used; need for inheritance
        }

        public Color BackgroundColor
        {
            set
            {
                m_backgroundColor = value;
            }
        }

        public override void OnBindViewHolder(PreferenceViewHolder holder)
        {
            base.OnBindViewHolder(holder);

            if(m_backgroundColor.HasValue)
                holder.ItemView.SetBackgroundColor(m_backgroundColor.Value);

            holder.DividerAllowedAbove = true;
            holder.DividerAllowedBelow = true;
        }
    }

    public class StyledPreferenceCategory : PreferenceCategory
    {
        /// <summary>
        /// Starts as Red rather than null, so the category row is painted red unless
        /// BackgroundColor is set; Section always sets it to the section's color.
        /// </summary>
        Color? m_backgroundColor = Color.Red;

        protected StyledPreferenceCategory(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
            // not used; need for inheritance
        }

        public StyledPreferenceCategory(Context context) : base(context)
        {
            // not used; need for inheritance
        }

        public StyledPreferenceCategory(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            // not used; need for inheritance
        }

        public StyledPreferenceCategory(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
        {
            // not used; need for inheritance
        }

        public StyledPreferenceCategory(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes)
        {
            // not used; need for inheritance
        }

        public Color BackgroundColor
        {
            set
            {
                m_backgroundColor = value;
            }
        }

        public override void OnBindViewHolder(PreferenceViewHolder holder)
        {
            base.OnBindViewHolder(holder);

            if (m_backgroundColor.HasValue)
                holder.ItemView.SetBackgroundColor(m_backgroundColor.Value);

            // the lines below are needed in order to remove the line limit set by the style on the summary text
            if (holder.FindViewById(Android.Resource.Id.Summary) is Android.Widget.TextView summary)
                summary.SetSingleLine(false);

            // Unlike the edit-text and switch rows, a category refuses dividers on both sides.
            holder.DividerAllowedAbove = false;
            holder.DividerAllowedBelow = false;
        }
    }
}
