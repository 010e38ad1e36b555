/*
 * Draws a settings row with a manual-add button and, when scanning is supported, a scan button and
 * a busy overlay. Button clicks become ManualAddRequested and ScanRequested events. The row's
 * views exist only after the list binds it, so the holder from the latest bind is kept, and the
 * scanning state is applied to it whenever IsScanning changes or the row is bound again. A warning
 * summary can be shown and is cleared later through the dispatcher.
 */
using System;
using Android.Content;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using AndroidX.Preference;
using Renmevik.Application.EasyCaptureBase.Resources;
using Renmevik.Common;
using static Renmevik.Common.ExtendedDispatcher;

namespace Renmevik.Application.EasyCapture.PrefDialog
{
    public class AddIPSourcePreference : Preference
    {
        string m_scanTitle = null;
        string m_addTitle = null;
        bool m_supportsScan = false;
        bool m_hasRegistered;
        public event EventHandler ScanRequested;
        public event EventHandler ManualAddRequested;
        PreferenceViewHolder m_holder;
        Color m_backgroundColor;
        bool m_isScanning;

        public AddIPSourcePreference(Context context, string scanTitle, string addTitle, bool supportsScan, Color backgroundColor): base (context)
        {
            m_scanTitle = scanTitle;
            m_addTitle = addTitle;
            m_supportsScan = supportsScan;
            m_backgroundColor = backgroundColor;

            // With scan support the whole row uses a custom layout and no title is set here;
            // add-only keeps the standard row, puts its layout in the widget slot and shows the
            // add title.
            if (m_supportsScan)
            {
                LayoutResource = Resource.Layout.PreferenceAddIPSourceScan;
            }
            else
            {
                WidgetLayoutResource = Resource.Layout.PreferenceAddIPSourceAddOnly;
                Title = m_addTitle;
            }
        }
        
        public override void OnBindViewHolder(PreferenceViewHolder holder)
        {
            base.OnBindViewHolder(holder);

            m_holder = holder;

            View view = holder.ItemView;

            // The row itself is not clickable, so only its buttons produce requests.
            view.Clickable = false;

            ImageButton addButton = (ImageButton)holder.FindViewById(2131296600);
            // Any earlier handler is removed before attaching, so rebinding does not fire
            // requests twice.
            addButton.Click -= AddButton_Click;
            addButton.Click += AddButton_Click;

            if (m_supportsScan)
            {
                Button scanButton = (Button)holder.FindViewById(Resource.Id.detail_medium_down_button);
                {
                    scanButton.Text = EasyCaptureStrings.IDS_IPC_SCAN;
                    scanButton.Click -= ScanButton_Click;
                    scanButton.Click += ScanButton_Click;
                }
            }
            
            holder.DividerAllowedAbove = true;
            holder.DividerAllowedBelow = true;

            holder.ItemView.SetBackgroundColor(m_backgroundColor);
            
            m_hasRegistered = true;
            // The busy state is applied through the dispatcher queue after this bind returns,
            // using the holder stored above, so a scanning state set before the first bind still
            // shows up.
            ExtendedDispatcher.Dispatcher.BeginInvoke(UpdateBusyIndicator);
        }

        public override void OnAttached()
        {
            base.OnAttached();
        }

        public override void OnDetached()
        {
            base.OnDetached();
        }

        void UpdateBusyIndicator()
        {
            // Before the first bind there is no view to update; m_isScanning keeps the value for
            // the next bind.
            if (m_holder == null)
                return;

            if (m_holder.ItemView == null)
                return;

            View progressView = m_holder.FindViewById(Resource.Id.progress_overlay);
            if (progressView == null)
                return;
            
            if (m_isScanning)
            {
                progressView.Visibility = ViewStates.Visible;
                progressView.Clickable = true;
            }
            else
            {
                progressView.Visibility = ViewStates.Gone;
                progressView.Clickable = false;
            }
        }

        public bool IsScanning
        {
            set
            {
                m_isScanning = value; UpdateBusyIndicator();
            }
        }

        public void DisplayWarningMessage()
        {
            Summary = EasyCaptureStrings.IDS_IPC_SCANNODEVICEFOUND;
            // A second call while a clear is pending queues another clear, and the earlier one
            // still fires first and empties the newer warning.
            ExtendedDispatcher.Dispatcher.TimedInvoke(2000, () => { Summary = string.Empty; });
        }

        void AddButton_Click(object sender, EventArgs e)
        {
            ManualAddRequested?.Invoke(this, e);
        }

        void ScanButton_Click(object sender, EventArgs e)
        {
            ScanRequested?.Invoke(this, e);
        }
    }
}
