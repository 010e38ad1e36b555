/*
 * A settings row element with a caption, a value shown as summary, an optional action button and
 * an optional icon, backed by an ElementWithButtonPreference. The preference does not exist until
 * Create, so the Set methods need the element to have been added to a section first. Destroy
 * detaches the handlers and the button hook. Row taps are raised as Tapped and action-button taps
 * as AccessoryTapped.
 */
using System;
using Android.Graphics;
using AndroidX.Preference;

namespace Renmevik.Application.EasyCapture.PrefDialog
{
    public class StyledStringElement : ElementBase
    {
        ElementWithButtonPreference m_elementWithButtonPreference;
        Android.Content.Context m_context;
        string m_caption;
        string m_value;
        int m_imageId;
        bool m_hasActionButton;
        public event VoidEventHandler Tapped;
        public event VoidEventHandler AccessoryTapped;

        public StyledStringElement(Android.Content.Context context, string caption, string value, bool hasActionButton, Color backgroundColor) : base(backgroundColor)
        {
            m_context = context;
            m_caption = caption;
            m_value = value;
            m_hasActionButton = hasActionButton;
        }
        
        public override void Create()
        {
            base.Create();

            // Each call builds a new preference from m_caption and m_value, which the Set methods
            // keep current, so an element re-added by Section.Insert shows its latest text.
            m_elementWithButtonPreference = new ElementWithButtonPreference(m_context, m_caption, m_value, m_hasActionButton);

            m_elementWithButtonPreference.Id = m_id;
            m_elementWithButtonPreference.Title = m_caption;
            m_elementWithButtonPreference.Summary = m_value;
            m_elementWithButtonPreference.BackgroundColor = m_backgroundColor;

            m_elementWithButtonPreference.PreferenceClick += ElementWithButtonPreference_PreferenceClick;
            m_elementWithButtonPreference.ActionRequested += ElementWithButtonPreference_ActionRequested;

            m_preference = m_elementWithButtonPreference;
            m_preference.IconSpaceReserved = false;
        }

        /// <summary>
        /// Unhooks both events and the action button, so the discarded preference no longer calls
        /// into this element.
        /// </summary>
        public override void Destroy()
        {
            m_elementWithButtonPreference.PreferenceClick -= ElementWithButtonPreference_PreferenceClick;
            m_elementWithButtonPreference.ActionRequested -= ElementWithButtonPreference_ActionRequested;
            m_elementWithButtonPreference.UnregisterIfRequired();
            m_elementWithButtonPreference = null;
            base.Destroy();
        }

        public void SetCaptionAndUpdate(string caption)
        {
            m_caption = caption;
            m_preference.Title = caption;
            Update();
        }

        public void SetCaptionValueAndUpdate(string caption, string value)
        {
            m_caption = caption;
            m_value = value;
            m_preference.Title = caption;
            m_preference.Summary = value;
            Update();
        }

        public void SetCaptionValueImageAndUpdate(string caption, string value, int imageId)
        {
            m_caption = caption;
            m_value = value;
            m_imageId = imageId;
            m_preference.Title = caption;
            m_preference.Summary = value;

            // An image id of 0 means no icon, so the icon is cleared instead of being loaded as a
            // resource.
            if (imageId == 0)
            {
                m_preference.Icon = null;
            }
            else
            {
                m_preference.SetIcon(imageId);
            }
            Update();
        }

        protected void Update()
        {
        }

        void ElementWithButtonPreference_PreferenceClick(object sender, Preference.PreferenceClickEventArgs e)
        {
            Tapped?.Invoke();
        }

        void ElementWithButtonPreference_ActionRequested(object sender, EventArgs e)
        {
            AccessoryTapped?.Invoke();
        }
    }
}
