/*
 * Wraps an AddIPSourcePreference as an element that sections can hold, giving a settings row for
 * scanning for IP sources or adding one by hand. The preference raises ScanRequested and
 * ManualAddRequested from its buttons; this element re-raises both with itself as sender, and
 * passes the scanning flag and the no-device warning down to the preference.
 */
using System;
using Android.Graphics;
using AndroidX.Preference;

namespace Renmevik.Application.EasyCapture.PrefDialog
{
    /// <summary>
    /// An element that implements the adding.
    /// </summary>
    public class AddIPSourceElement : ElementBase
    {
        AddIPSourcePreference m_addIPSourcePreference;
        public event EventHandler ScanRequested;
        public event EventHandler ManualAddRequested;
        /// <summary>
        /// The preference is built here rather than in Create, so Preference is ready as soon as
        /// the element exists, and the handlers stay attached for the element's lifetime.
        /// </summary>
        public AddIPSourceElement(Android.Content.Context context, string scanTitle, string addTitle, bool supportsScan, Android.Graphics.Color backgroundColor) : base(backgroundColor)
        {
            m_addIPSourcePreference = new AddIPSourcePreference(context, scanTitle, addTitle, supportsScan, backgroundColor);
            m_addIPSourcePreference.ScanRequested += this.AddIPSourcePreference_ScanRequested;
            m_addIPSourcePreference.ManualAddRequested += this.AddIPSourcePreference_ManualAddRequested;
            m_preference = m_addIPSourcePreference;
            m_preference.IconSpaceReserved = false;
        }

        /// <summary>
        /// Write-only; the value goes straight to the preference, which shows or hides its busy
        /// overlay.
        /// </summary>
        public bool IsScanning
        {
            set
            {
                if (m_addIPSourcePreference != null)
                {
                    m_addIPSourcePreference.IsScanning = value;
                }
            }
        }

        public void DisplayWarningMessage()
        {
            if (m_addIPSourcePreference != null)
            {
                m_addIPSourcePreference.DisplayWarningMessage();
            }
        }

        void AddIPSourcePreference_ScanRequested(object sender, EventArgs e)
        {
            ScanRequested?.Invoke(this, e);
        }

        void AddIPSourcePreference_ManualAddRequested(object sender, EventArgs e)
        {
            ManualAddRequested?.Invoke(this, e);
        }
    }
}
