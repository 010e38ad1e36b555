/*
 * Edits or creates a shared network camera entry: a user label and an IP address, with a derived
 * full address shown read-only and a forget action for existing entries. If CaptureDevice is null
 * when the preferences are created, the screen runs in "new" mode: the forget row is hidden and
 * AddNewCameraAndSave creates the entry. Otherwise, Save writes back into the existing device.
 * Both properties must be set before OnCreatePreferences, which reads the device, while CanSave
 * and the forget action use the view model. Each edit refreshes the summaries and raises
 * CanSaveChanged through the dispatcher, so a host can query CanSave.
 */
using Renmevik.Application.EasyCaptureBase.Resources;
using AlertDialog = AndroidX.AppCompat.App.AlertDialog;
using Android.Content;
using Android.OS;
using Android.Widget;
using AndroidX.Preference;
using Renmevik.Application.EasyCapture.PrefDialog;
using Renmevik.Common;
using Renmevik.ViewModel.Media;
using System;
using System.Collections.Generic;
using Android.App;
using System.Linq;
using Renmevik.Component.Media;
using Android.Graphics;

namespace Renmevik.Application.EasyCapture
{
    [Application.Attributes.Preserve(AllMembers = true)]
    internal class SharedCameraDetailsFragment : PreferenceFragmentCompat, IDetailsFragment
    {
        /// <summary>
        /// Placeholder shown for a new camera; it parses as an IP address, so the derived full
        /// address is non-empty and the address check in CanSave passes from the start.
        /// </summary>
        private static string ipAddress0 = @"0.0.0.0";

        private IIPCameraInspectorViewModel m_ipCameraInspectorVM;
        /// <summary>
        /// Null means a camera is being created; ForgetThisFeed sets it back to null after the
        /// entry is removed.
        /// </summary>
        private ISharedCamera m_captureDevice;

        private StyledPreferenceCategory m_section1;
        private StyledPreferenceCategory m_section2;

        private StyledEditTextPreference m_userLabelPreference;
        private StyledEditTextPreference m_ipAddressPreference;
        private StyledPreference m_fullAddressPreference;
        private StyledPreference m_forgetFeedPreference;

        public SharedCameraDetailsFragment()
        {
        }

        public IIPCameraInspectorViewModel IPCameraInspectorViewModel
        {
            set
            {
                m_ipCameraInspectorVM = value;
            }
        }

        public ISharedCamera CaptureDevice
        {
            get
            {
                return m_captureDevice;
            }

            set
            {
                m_captureDevice = value;
            }
        }

        public override void OnCreatePreferences(Bundle savedInstanceState, string rootKey)
        {
            this.SetPreferencesFromResource(Resource.Xml.liveplayback_sharedcamera_preferences, rootKey);

            // New mode is decided once, here; setting CaptureDevice later does not change whether
            // the forget row is visible.
            bool isNew = m_captureDevice == null;
            
            Color prefCategoryBackground = UIHelper.GetColor(this.Context, Resource.Color.preferences_category_background_color);
            Color prefBackground = UIHelper.GetThemeBackgroundColor(this.Context);

            m_section1 = (StyledPreferenceCategory)this.FindPreference("section1");
            m_section1.BackgroundColor = prefCategoryBackground;
            m_section2 = (StyledPreferenceCategory)this.FindPreference("section2");
            m_section2.BackgroundColor = prefCategoryBackground;

            m_userLabelPreference = (StyledEditTextPreference)this.FindPreference("edittext_userlabel");
            m_userLabelPreference.Title = EasyCaptureStrings.IDS_IPC_USER_LABEL;
            // Blank defaults; ViewModelToView at the end of this method overwrites text and
            // summary.
            m_userLabelPreference.Summary = string.Empty;
            m_userLabelPreference.Text = string.Empty;
            m_userLabelPreference.DialogTitle = EasyCaptureStrings.IDS_IPC_USER_LABEL_HINT;
            m_userLabelPreference.BackgroundColor = prefBackground;

            m_ipAddressPreference = (StyledEditTextPreference)this.FindPreference("edittext_ipaddress");
            m_ipAddressPreference.Title = EasyCaptureStrings.IDS_IPC_IPV4;

            m_ipAddressPreference.Summary = string.Empty;
            m_ipAddressPreference.Text = string.Empty;
            m_ipAddressPreference.DialogTitle = EasyCaptureStrings.IDS_IPC_IPV4;
            m_ipAddressPreference.BackgroundColor = prefBackground;

            m_fullAddressPreference = (StyledPreference)this.FindPreference("text_fulladdress");
            m_fullAddressPreference.Title = string.Empty;
            m_fullAddressPreference.Summary = string.Empty;
            m_fullAddressPreference.BackgroundColor = prefBackground;

            m_forgetFeedPreference = (StyledPreference)FindPreference("button_forgetfeed");
            m_forgetFeedPreference.Title = EasyCaptureStrings.IDS_RTSP_FORGET;
            m_forgetFeedPreference.Visible = !isNew;
            m_forgetFeedPreference.TextColor = UIHelper.GetColor(this.Context, Resource.Color.view_ui_color_red);
            m_forgetFeedPreference.BackgroundColor = prefBackground;

            ViewModelToView();
        }

        public override void OnResume()
        {
            base.OnResume();

            // Paired with the removals in OnPause, so handlers do not accumulate across resume
            // cycles.
            m_ipAddressPreference.BindEditText += IpAddressPreference_BindEditText;
            m_userLabelPreference.PreferenceChange += UserLabelPreference_PreferenceChange;
            m_ipAddressPreference.PreferenceChange += IpAddressPreference_PreferenceChange;   
            m_forgetFeedPreference.PreferenceClick += ForgetFeedPreference_PreferenceClick;
        }

        public override void OnPause()
        {
            m_ipAddressPreference.BindEditText -= IpAddressPreference_BindEditText;
            m_userLabelPreference.PreferenceChange -= UserLabelPreference_PreferenceChange;
            m_ipAddressPreference.PreferenceChange -= IpAddressPreference_PreferenceChange;            
            m_forgetFeedPreference.PreferenceClick -= ForgetFeedPreference_PreferenceClick;

            base.OnPause();
        }

        /// <summary>
        /// Raised through NotifyCanSaveChanged whenever the label or address may have changed what
        /// CanSave returns.
        /// </summary>
        public event CanSaveChangedHandler CanSaveChanged;

        /// <summary>
        /// Acts only on an existing device and does not check CanSave; new entries go through
        /// AddNewCameraAndSave.
        /// </summary>
        public void Save()
        {
            if (m_captureDevice == null)
            {
                return;
            }

            ViewToViewModel(m_captureDevice);
        }

        /// <summary>
        /// Acts only in new mode: when CanSave passes, AddNewEmpty creates a device of the fixed
        /// type and the fields are written into it; otherwise nothing is added.
        /// </summary>
        public void AddNewCameraAndSave()
        {
            if (m_captureDevice != null)
            {
                return;
            }

            if (CanSave())
            {
                ISharedCamera a = (ISharedCamera)m_ipCameraInspectorVM.AddNewEmpty(IPCaptureDeviceType.Internal_IPad_CameraPush);
                ViewToViewModel(a);
            }
        }

        public bool CanSave()
        {
            if (m_ipCameraInspectorVM == null)
            {
                return false;
            }

            // The address is valid only if it parses as an IP address; text like "abc" yields an
            // empty full address and fails.
            string fa = GetFullAddress(m_ipAddressPreference.Text);
            bool addressIsValid = !string.IsNullOrEmpty(fa);

            if(m_captureDevice != null)
            {
                // When the device exists, the label may be empty
                // We then keep the existing label
                return addressIsValid;
            }
            else
            {
                // When the device does not exist, we need both a valid label and a valid address
                return addressIsValid && !string.IsNullOrEmpty(m_userLabelPreference.Text);
            }
        }

        public bool MustUpdateOnClose()
        {
            return true;
        }

        private void ForgetThisFeed()
        {
            if (m_captureDevice == null)
            {
                return;
            }

            // Forget takes an index, so the device is located by its position in a fresh copy;
            // when it is not found, nothing happens and the screen stays open.
            List<ICaptureDevice> arr = m_ipCameraInspectorVM.CopyToArray().ToList<ICaptureDevice>();
            int i = arr.IndexOf(m_captureDevice);
            if(i >= 0)
            {
                m_ipCameraInspectorVM.Forget(i);
                
                // Clearing the device first makes any later Save return early instead of writing
                // into the forgotten entry.
                this.CaptureDevice = null;
                this.CloseSelf();
            }
        }

        private void ViewModelToView()
        {
            if (m_captureDevice == null)
            {                
                m_userLabelPreference.Text = string.Empty;
                m_userLabelPreference.Summary = GetValueOrEmpty(null);                

                m_ipAddressPreference.Text = ipAddress0;                
                m_ipAddressPreference.Summary = ipAddress0;

                m_fullAddressPreference.Summary = GetFullAddress(ipAddress0);

                NotifyCanSaveChanged(m_userLabelPreference.Text, m_ipAddressPreference.Text);
            }
            else
            {
                if(m_userLabelPreference == null)
                {
                    return;
                }

                // A null Address gives a null host, which shows the placeholder summary and an
                // empty full address.
                string a = m_captureDevice.Address?.Host;

                m_userLabelPreference.Text = m_captureDevice.UserLabel;
                m_userLabelPreference.Summary = GetValueOrEmpty(m_captureDevice.UserLabel);

                m_ipAddressPreference.Text = a;
                m_ipAddressPreference.Summary = GetValueOrEmpty(a);                

                m_fullAddressPreference.Summary = GetFullAddress(a);

                // Reports the initial state so a host can set its save control as soon as the
                // screen is filled.
                NotifyCanSaveChanged(m_userLabelPreference.Text, m_ipAddressPreference.Text);
            }
        }

        private void ViewToViewModel(ISharedCamera captureDevice)
        {
            // The label is written even when empty, before ForceUserLabel is applied.
            captureDevice.UserLabel = m_userLabelPreference.Text;

            LiveReplaySettingsFragment.ForceUserLabel(m_ipCameraInspectorVM, captureDevice);

            string fullAddress = GetFullAddress(m_ipAddressPreference.Text);
            try
            {
                // An empty full address makes the Uri constructor throw, so the device keeps its
                // previous Address.
                captureDevice.Address = new Uri(fullAddress);
            }
            // Should be considered "Empty address" case.
            catch (Exception)
            {
            }
        }

        private string GetFullAddress(string ipAddress)
        {
            System.Net.IPAddress parsedIpAddress;

            // Accepts any form IPAddress.TryParse accepts, including IPv6 and shortened numeric
            // forms; anything else gives an empty string.
            if(System.Net.IPAddress.TryParse(ipAddress, out parsedIpAddress))
            {
                return NetworkStreamerConstants.BuiltInCameraUri(parsedIpAddress);
            }

            return string.Empty;
        }

        private string GetValueOrEmpty(string s)
        {
            if (string.IsNullOrEmpty(s))
            {
                return string.Format("({0})", EasyCaptureStrings.IDS_EMPTY);
            }
            else
            {
                return s;
            }
        }

        private void CloseSelf()
        {
            this.Activity.OnBackPressed();
        }

        private void NotifyCanSaveChanged(string userLabel, string ipAddress)
        {
            // PreferenceChange fires before the preference stores its new Text, so the check is
            // posted to the dispatcher and, while Text still differs from the captured values,
            // re-posted until they match; only then are listeners told, so CanSave reads the new
            // values.
            ExtendedDispatcher.Dispatcher.BeginInvoke(() =>
            {
                // Ensure the preference values have not changed since the action started
                // to avoid out of sync error
                if (m_userLabelPreference.Text == userLabel && m_ipAddressPreference.Text == ipAddress)
                {
                    CanSaveChanged?.Invoke(this);
                }
                else
                {
                    NotifyCanSaveChanged(userLabel, ipAddress);
                }
            });
        }       

        private void UserLabelPreference_PreferenceChange(object sender, Preference.PreferenceChangeEventArgs e)
        {
            // The summary updates immediately; Text changes only after this handler returns with
            // Handled set.
            m_userLabelPreference.Summary = GetValueOrEmpty(e.NewValue.ToString());            
            e.Handled = true;

            this.NotifyCanSaveChanged(e.NewValue.ToString(), m_ipAddressPreference.Text);
        }

        private void IpAddressPreference_PreferenceChange(object sender, Preference.PreferenceChangeEventArgs e)
        {
            m_ipAddressPreference.Summary = GetValueOrEmpty(e.NewValue.ToString());

            // The full address is recomputed from the new text and is empty when it does not
            // parse.
            string a = GetFullAddress(e.NewValue.ToString());
            m_fullAddressPreference.Summary = a;
            e.Handled = true;

            this.NotifyCanSaveChanged(m_userLabelPreference.Text, e.NewValue.ToString());
        }

        private void ForgetFeedPreference_PreferenceClick(object sender, Preference.PreferenceClickEventArgs e)
        {
            if (m_captureDevice == null)
            {
                return;
            }
           
            string title = EasyCaptureStrings.IDS_RTSP_FORGET;
            // The confirmation names the camera using the same caption as its summary element.
            string message = EasyCaptureStrings.IDS_RTSP_FORGET_MESSAGEFormat(IPSourceSummaryElement.ComputeCaption(m_captureDevice));

            using (var alt = new AlertDialog.Builder(this.Context, Resource.Style.DialogAlert))
            {
                alt.SetTitle(title);
                alt.SetMessage(message);
                // Not cancelable, so the dialog closes only through Cancel or OK.
                alt.SetCancelable(false);
                alt.SetNegativeButton(EasyCaptureStrings.IDS_CANCEL, delegate
                {
                    // Do nothing
                });
                alt.SetPositiveButton(EasyCaptureStrings.IDS_OK, delegate
                {
                    // Only OK forgets the entry, which also closes this screen.
                    ForgetThisFeed();
                });                
                alt.Create().Show();
            }
        }
      
        private void IpAddressPreference_BindEditText(object sender, EditTextPreference.BindEditTextEventArgs e)
        {
            if (e.P0 != null)
            {
                // Single-line mode stops the address from taking line breaks.
                e.P0.SetSingleLine(true);
            }
        }
    }
}
