/*
 * A list row with a title, a summary and an optional small action button in its widget slot.
 * Tapping the row is handled by the base Preference; tapping the button raises ActionRequested.
 * Recycled rows can deliver a different button on each bind, so the class remembers the button it
 * is hooked to, hooks the new one when that changes, and tags the button with the row it now
 * belongs to. UnregisterIfRequired lets the owning element drop the hook when it is destroyed.
 */
using System;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Views;
using Android.Widget;
using AndroidX.Preference;

namespace Renmevik.Application.EasyCapture.PrefDialog
{
    public class ElementWithButtonPreference : Preference
    {
        bool m_hasActionButton; // decide whether we add the small "Details" button
        bool m_hasRegistered;
        public string m_title = null;
        Color? m_backgroundColor = null;
        ImageButton m_actionButton;
        public event EventHandler ActionRequested;
        public Color BackgroundColor
        {
            set { m_backgroundColor = value; }
        }
        /// <summary>
        /// Set by StyledStringElement to the element's id.
        /// </summary>
        public int Id = -1;

        public ElementWithButtonPreference(Context context, string title, string caption, bool hasActionButton) : base (context)
        {            
            m_title = title;
            m_hasActionButton = hasActionButton;

            WidgetLayoutResource = Resource.Layout.PreferenceActionButton;

            // Null title or caption leaves the base default in place.
            if (title != null)
                Title = title;
            if (caption != null)
                Summary = caption;
        }

        public void UnregisterIfRequired()
        {
            // Afterwards m_actionButton is null, so the next bind sees a different button and
            // hooks it again, even though m_hasRegistered stays true.
            if (m_actionButton != null && m_hasRegistered)
            {
                m_actionButton.Click -= ActionButton_Click;
                m_actionButton = null;
            }
        }

        public override void OnBindViewHolder(PreferenceViewHolder holder)
        {
            base.OnBindViewHolder(holder);

            ImageButton actionButton = (ImageButton)holder.FindViewById(2131296599);
            // The button is marked with the row it is bound to now, so a recycled button does not
            // also run the row it showed before.
            actionButton.Tag = this;
            if (m_hasActionButton)
            {
                actionButton.Visibility = ViewStates.Visible;
                // Hooked again only when the bound button changes, so later binds to the same
                // button add no duplicate handlers.
                if (!m_hasRegistered || m_actionButton != actionButton)
                {
                    if (m_actionButton != null)
                        m_actionButton.Click -= ActionButton_Click;
                    m_hasRegistered = true;
                    m_actionButton = actionButton;
                    m_actionButton.Click += ActionButton_Click;
                }
            }
            else
            {
                actionButton.Visibility = ViewStates.Gone;
            }

            holder.DividerAllowedAbove = true;
            holder.DividerAllowedBelow = true;

            if (m_backgroundColor.HasValue)
                holder.ItemView.SetBackgroundColor(m_backgroundColor.Value);
        }

        public override void OnAttached()
        {
            base.OnAttached();
        }

        public override void OnDetached()
        {
            base.OnDetached();
        }

        void ActionButton_Click(object sender, EventArgs e)
        {
            if ((sender as View)?.Tag != this)
                return;
            ActionRequested?.Invoke(this, e);
        }
    }
}
