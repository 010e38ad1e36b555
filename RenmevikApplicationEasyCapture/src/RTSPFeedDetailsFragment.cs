/*
 * Edits one RTSP feed's label, address and optional credentials, or collects them for a new feed
 * when no CaptureDevice is set. OnCreatePreferences loads the XML, styles every preference and
 * fills them through ViewModelToView. Handlers attached in OnResume and removed in OnPause keep
 * summaries current and raise CanSaveChanged once the stored texts match the edit. The host checks
 * CanSave, then calls Save for an existing feed or AddNewCameraAndSave for a new one, and both
 * copy the preferences back through ViewToViewModel. CaptureDevice must be assigned before the
 * preferences are created, because it decides between new and edit mode. The view model must also
 * be set for saving and forgetting to work.
 */
using System;
using System.Linq;
using Android.OS;
using AndroidX.AppCompat.App;
using AndroidX.Preference;

using Renmevik.Application.EasyCapture.PrefDialog;
using Renmevik.Application.EasyCaptureBase.Resources;
using Renmevik.Common;
using Renmevik.Component.Media;
using Renmevik.ViewModel.Media;

namespace Renmevik.Application.EasyCapture
{
    class RTSPFeedDetailsFragment : PreferenceFragmentCompat, IDetailsFragment
    {
        #region ViewModel declaration

        /// <summary>
        /// Holds the feed collection. While it is null, CanSave returns false.
        /// </summary>
        private IIPCameraInspectorViewModel m_ipCameraInspectorVM;

        #endregion ViewModel declaration

        #region CaptureDevice declaration

        /// <summary>
        /// Null means a new feed is being entered; otherwise the fields edit this feed directly on
        /// Save.
        /// </summary>
        private IRTSPFeed m_captureDevice;

        #endregion CaptureDevice declaration

        #region Preference declaration
        private StyledPreferenceCategory m_section1;
        private StyledPreferenceCategory m_section2;
        private StyledPreferenceCategory m_section3;

        private StyledEditTextPreference m_userLabelPreference;

        private StyledEditTextPreference m_ipAddressPreference;
        private StyledSwitchPreference m_securedConnectionSwitchPreference;
        private StyledEditTextPreference m_userNamePreference;
        private StyledEditTextPreference m_passwordPreference;
        private StyledPreference m_securedConnectionMsgPreference;

        private StyledPreference m_forgetFeedPreference;
        #endregion Preference declaration

        /// <summary>
        /// Text pre-filled into the address field for a new feed, so the user only types the rest.
        /// </summary>
        string ipAddress0 = "rtsp://";

        public RTSPFeedDetailsFragment()
        {
        }

        #region ViewModel accessors

        public IIPCameraInspectorViewModel IPCameraInspectorViewModel
        {
            set { m_ipCameraInspectorVM = value; }
        }

        #endregion ViewModel accessors

        #region Camera accessors

        public IRTSPFeed CaptureDevice
        {
            get { return m_captureDevice; }
            set { m_captureDevice = value; }
        }

        #endregion Camera accessors

        #region Preferences lifecycle

        public override void OnCreatePreferences(Bundle savedInstanceState, string rootKey)
        {
            SetPreferencesFromResource(Resource.Xml.rtspfeed_preferences, rootKey);

            // Read once here, so assigning CaptureDevice after creation does not change the Forget
            // button's visibility.
            var forceNewFeed = m_captureDevice == null;

            var fgColor = UIHelper.GetColor(Context, Resource.Color.detailscategoryline);
            var bgColor = UIHelper.GetThemeBackgroundColor(Context);

            // First section
            m_section1 = (StyledPreferenceCategory)FindPreference("section1");
            m_section1.BackgroundColor = fgColor;

            m_section2 = (StyledPreferenceCategory)FindPreference("section2");
            m_section2.BackgroundColor = fgColor;

            m_section3 = (StyledPreferenceCategory)FindPreference("section3");
            m_section3.BackgroundColor = fgColor;

            // Initialize user label preference
            m_userLabelPreference = (StyledEditTextPreference)FindPreference("edittext_userlabel");
            m_userLabelPreference.Title = EasyCaptureStrings.IDS_IPC_USER_LABEL;
            // Always blank and computed later
            m_userLabelPreference.Summary = string.Empty;
            // Always blank and computed later
            m_userLabelPreference.Text = string.Empty;
            m_userLabelPreference.DialogTitle = EasyCaptureStrings.IDS_IPC_USER_LABEL_HINT;
            m_userLabelPreference.BackgroundColor = bgColor;

            // Initialize ip address preference
            m_ipAddressPreference = (StyledEditTextPreference)FindPreference("edittext_ipaddress");
            m_ipAddressPreference.Title = EasyCaptureStrings.IDS_IPC_IPV4;
            // Always blank and computed later
            m_ipAddressPreference.Summary = string.Empty;
            // Always blank and computed later
            m_ipAddressPreference.Text = string.Empty;
            m_ipAddressPreference.DialogTitle = EasyCaptureStrings.IDS_IPC_IPV4;
            m_ipAddressPreference.BackgroundColor = bgColor;

            // Initialize secured connection switch preference
            m_securedConnectionSwitchPreference = (StyledSwitchPreference)FindPreference("switch_securedconnection");
            m_securedConnectionSwitchPreference.Title = EasyCaptureStrings.IDS_IPC_SECURED_CONNECTION;
            m_securedConnectionSwitchPreference.BackgroundColor = bgColor;

            // Initialize username preference
            m_userNamePreference = (StyledEditTextPreference)FindPreference("edittext_username");
            m_userNamePreference.Title = EasyCaptureStrings.IDS_IPC_USERNAME;
            // Always blank and computed later
            m_userNamePreference.Summary = string.Empty;
            // Always blank and computed later
            m_userNamePreference.Text = string.Empty;
            m_userNamePreference.DialogTitle = EasyCaptureStrings.IDS_IPC_USERNAME;
            // Depending on the switch's key greys these fields out while the switch is off.
            m_userNamePreference.Dependency = m_securedConnectionSwitchPreference.Key;
            m_userNamePreference.BackgroundColor = bgColor;

            // Initialize password preference
            m_passwordPreference = (StyledEditTextPreference)FindPreference("edittext_password");
            m_passwordPreference.Title = EasyCaptureStrings.IDS_IPC_PASSWORD;
            // Always blank and computed later
            m_passwordPreference.Summary = string.Empty;
            // Always blank and computed later
            m_passwordPreference.Text = string.Empty;
            m_passwordPreference.DialogTitle = EasyCaptureStrings.IDS_IPC_PASSWORD;
            m_passwordPreference.Dependency = m_securedConnectionSwitchPreference.Key;
            m_passwordPreference.BackgroundColor = bgColor;

            // Initialize secured connection message preference
            m_securedConnectionMsgPreference = (StyledPreference)FindPreference("text_securedconnection_msg");
            m_securedConnectionMsgPreference.Summary = EasyCaptureStrings.IDS_IPC_SECURED_CONNECTION_MESSAGE;
            m_securedConnectionMsgPreference.Dependency = m_securedConnectionSwitchPreference.Key;
            m_securedConnectionMsgPreference.BackgroundColor = fgColor;

            // Forget Button
            m_forgetFeedPreference = (StyledPreference)FindPreference("button_forgetfeed");
            m_forgetFeedPreference.Title = EasyCaptureStrings.IDS_RTSP_FORGET;
            // A feed that doesn't exist yet can't be forgotten, so the button is hidden in
            // new-feed mode.
            m_forgetFeedPreference.Visible = !forceNewFeed;
            m_forgetFeedPreference.TextColor = UIHelper.GetColor(Context, Resource.Color.button_negative);
            m_forgetFeedPreference.BackgroundColor = bgColor;

            ViewModelToView();
        }

        public override void OnResume()
        {
            base.OnResume();
            // Every subscription here has a matching removal in OnPause. Without the pair, each
            // resume would add another copy of the handler.
            m_ipAddressPreference.BindEditText += IpAddressPreference_BindEditText;
            m_userLabelPreference.PreferenceChange += UserLabelPreference_PreferenceChange;
            m_ipAddressPreference.PreferenceChange += IpAddressPreference_PreferenceChange;
            m_forgetFeedPreference.PreferenceClick += ForgetFeedPreference_PreferenceClick;
            m_userNamePreference.PreferenceChange += UserNamePreference_PreferenceChange;
            m_passwordPreference.PreferenceChange += PasswordPreference_PreferenceChange;
        }

        public override void OnPause()
        {
            m_ipAddressPreference.BindEditText -= IpAddressPreference_BindEditText;
            m_userLabelPreference.PreferenceChange -= UserLabelPreference_PreferenceChange;
            m_ipAddressPreference.PreferenceChange -= IpAddressPreference_PreferenceChange;
            m_forgetFeedPreference.PreferenceClick -= ForgetFeedPreference_PreferenceClick;
            m_userNamePreference.PreferenceChange -= UserNamePreference_PreferenceChange;
            m_passwordPreference.PreferenceChange -= PasswordPreference_PreferenceChange;

            base.OnPause();
        }

        #endregion Preferences lifecycle

        #region IDetailsFragment events

        /// <summary>
        /// Raised only from NotifyCanSaveChanged, after the preference texts have caught up with
        /// the edit.
        /// </summary>
        public event CanSaveChangedHandler CanSaveChanged;

        #endregion IDetailsFragment events

        #region IDetailsFragment members

        /// <summary>
        /// Applies to existing feeds only and does not consult CanSave. New feeds go through
        /// AddNewCameraAndSave.
        /// </summary>
        public void Save()
        {
            if (m_captureDevice == null)
                return;

            ViewToViewModel(m_captureDevice);
        }

        /// <summary>
        /// Does nothing in edit mode or when CanSave fails, so no empty feed is added to the
        /// collection.
        /// </summary>
        public void AddNewCameraAndSave()
        {
            if (m_captureDevice != null)
                return;

            if (CanSave())
            {
                // Create a new capture device and add it to the collection
                var captureDevice = (IRTSPFeed)m_ipCameraInspectorVM.AddNewEmpty(IPCaptureDeviceType.RTSPFeed);

                // Update the view model after adding the capture device to the list of capture devices
                ViewToViewModel(captureDevice);
            }
        }

        /// <summary>
        /// An existing feed only needs an address that parses as an absolute URI; a new feed also
        /// needs a non-empty label. Plain text such as "abc" makes GetFullAddress return empty, so
        /// the result is false in both modes.
        /// </summary>
        public bool CanSave()
        {
            if (m_ipCameraInspectorVM == null)
                return false;

            var ipV4 = GetFullAddress(m_ipAddressPreference.Text);
            var hasValidIPAddress = !string.IsNullOrEmpty(ipV4);
            if (m_captureDevice != null)
                return hasValidIPAddress;

            return hasValidIPAddress && !string.IsNullOrEmpty(m_userLabelPreference.Text);
        }

        /// <summary>
        /// The host is always told to refresh when this fragment closes.
        /// </summary>
        public bool MustUpdateOnClose()
        {
            return true;
        }

        #endregion IDetailsFragment members

        #region Forget feed logic

        private void ForgetThisFeed()
        {
            if (m_captureDevice == null)
                return;

            // Forget takes a position, so the feed is located in a copy of the collection. If it
            // is no longer present, nothing is removed and the fragment stays open.
            var captureDevices = this.m_ipCameraInspectorVM.CopyToArray().ToList();
            var index = captureDevices.IndexOf(m_captureDevice);
            if (index >= 0)
            {
                this.m_ipCameraInspectorVM.Forget(index);
                // Clearing the device before closing makes any later Save return early.
                this.CaptureDevice = null;
                // Close this fragment
                this.CloseSelf();
            }
        }
        #endregion Forget feed logic

        #region ViewModel / Preference sync

        private void ViewModelToView()
        {
            // New-feed mode: the label starts empty with the "(empty)" placeholder summary, and
            // the address starts as the scheme prefix.
            if (m_captureDevice == null)
            {
                m_userLabelPreference.Text = string.Empty;
                m_userLabelPreference.Summary = GetValueOrEmpty(null);
                m_ipAddressPreference.Text = ipAddress0;
                m_ipAddressPreference.Summary = ipAddress0;
                m_securedConnectionSwitchPreference.Checked = false;

                NotifyCanSaveChanged(m_userLabelPreference.Text, m_ipAddressPreference.Text);

                return;
            }
            if (m_userLabelPreference == null)
                return;

            m_userLabelPreference.Text = m_captureDevice.UserLabel;
            m_userLabelPreference.Summary = GetValueOrEmpty(m_captureDevice.UserLabel);
            m_ipAddressPreference.Text = m_captureDevice.Path;
            m_ipAddressPreference.Summary = GetValueOrEmpty(m_captureDevice.Path);

            // The switch starts on when either the account or the password is non-empty.
            var securedConnection = !string.IsNullOrEmpty(m_captureDevice.AccessAccount) || !string.IsNullOrEmpty(m_captureDevice.AccessPassword);
            m_securedConnectionSwitchPreference.Checked = securedConnection;
            m_userNamePreference.Text = m_captureDevice.AccessAccount;
            m_userNamePreference.Summary = GetValueOrEmpty(m_captureDevice.AccessAccount);
            m_passwordPreference.Text = m_captureDevice.AccessPassword;
            m_passwordPreference.Summary = GetValueOrEmpty(m_captureDevice.AccessPassword);

            NotifyCanSaveChanged(m_userLabelPreference.Text, m_ipAddressPreference.Text);
        }

        private void ViewToViewModel(IRTSPFeed captureDevice)
        {
            // The typed label is stored before ForceUserLabel receives the feed.
            captureDevice.UserLabel = m_userLabelPreference.Text;
            LiveReplaySettingsFragment.ForceUserLabel(m_ipCameraInspectorVM, captureDevice);
            // Text that isn't an absolute URI becomes empty, the Uri constructor then throws, and
            // the feed keeps its previous Address.
            var ipv4 = GetFullAddress(m_ipAddressPreference.Text);
            try
            {
                captureDevice.Address = new Uri(ipv4);
            }
            catch (Exception)
            {
            }
            // Turning the switch off clears both credentials, so ViewModelToView later shows the
            // switch off again.
            if (m_securedConnectionSwitchPreference.Checked)
            {
                captureDevice.AccessAccount = m_userNamePreference.Text;
                captureDevice.AccessPassword = m_passwordPreference.Text;
            }
            else
            {
                captureDevice.AccessAccount = string.Empty;
                captureDevice.AccessPassword = string.Empty;
            }
        }

        /// <summary>
        /// Returns the text exactly as typed when it parses as an absolute URI, otherwise empty.
        /// Callers treat empty as "no valid address".
        /// </summary>
        private string GetFullAddress(string address)
        {
            var uriString = string.Empty;
            if (Uri.TryCreate(address, UriKind.Absolute, out var uri))
                uriString = uri.OriginalString;
            return uriString;
        }

        /// <summary>
        /// Shows the localized empty marker in parentheses when the value is null or empty.
        /// </summary>
        string GetValueOrEmpty(string s) => !string.IsNullOrEmpty(s) ? s : $"({EasyCaptureStrings.IDS_EMPTY})";

        private void CloseSelf()
        {
            // Leaves the screen the same way the back button would.
            Activity.OnBackPressed();
        }

        /// <summary>
        /// The callback re-posts itself on each dispatcher turn until both preference texts equal
        /// the expected values, then raises CanSaveChanged once.
        /// </summary>
        private void NotifyCanSaveChanged(string userLabel, string ipAddress)
        {
            // WORKAROUND: The EditTextPreference.save() method is asynchronously
            // called by the dialog framework. There is no control about.
            // So, simply wait here until current values are synchronized.
            ExtendedDispatcher.Dispatcher.BeginInvoke(() =>
            {
                if (m_userLabelPreference.Text == userLabel && m_ipAddressPreference.Text == ipAddress)
                    CanSaveChanged?.Invoke(this);
                else
                    NotifyCanSaveChanged(userLabel, ipAddress);
            });
        }

        #endregion ViewModel / Preference sync

        #region Preference / View synchronization
        private void UserLabelPreference_PreferenceChange(object sender, Preference.PreferenceChangeEventArgs e)
        {
            // The change event fires before the preference stores NewValue, so the new value is
            // passed as the expected label for NotifyCanSaveChanged to wait on.
            m_userLabelPreference.Summary = GetValueOrEmpty(e.NewValue.ToString());
            // Marking the event handled accepts the change, so the preference stores the new
            // value.
            e.Handled = true;
            NotifyCanSaveChanged(e.NewValue.ToString(), m_ipAddressPreference.Text);
        }

        private void IpAddressPreference_PreferenceChange(object sender, Preference.PreferenceChangeEventArgs e)
        {
            var newSummary = e.NewValue.ToString();
            m_ipAddressPreference.Summary = GetValueOrEmpty(newSummary);
            e.Handled = true;
            // The new address is passed as the expected value, while the label is taken as it
            // currently stands.
            NotifyCanSaveChanged(m_userLabelPreference.Text, e.NewValue.ToString());
        }

        private void UserNamePreference_PreferenceChange(object sender, Preference.PreferenceChangeEventArgs e)
        {
            // Credentials don't affect CanSave, so no CanSaveChanged notification is needed here.
            m_userNamePreference.Summary = GetValueOrEmpty(e.NewValue.ToString());
            e.Handled = true;
        }

        private void PasswordPreference_PreferenceChange(object sender, Preference.PreferenceChangeEventArgs e)
        {
            m_passwordPreference.Summary = GetValueOrEmpty(e.NewValue.ToString());
            e.Handled = true;
        }

        void ForgetFeedPreference_PreferenceClick(object sender, Preference.PreferenceClickEventArgs e)
        {
            if (m_captureDevice == null)
                return;

            var title = EasyCaptureStrings.IDS_RTSP_FORGET;
            // The confirmation message names the feed by the caption computed from it.
            var message = EasyCaptureStrings.IDS_RTSP_FORGET_MESSAGEFormat(IPSourceSummaryElement.ComputeCaption(m_captureDevice));

            // The builder is disposed at the end of the handler, after the dialog has been created
            // and shown.
            using var builder = new AlertDialog.Builder(Context, Resource.Style.alertDialogStyled);
            builder.SetTitle(title);
            builder.SetMessage(message);
            // Back and outside taps can't close the confirmation, so the user must pick Cancel or
            // OK.
            builder.SetCancelable(false);
            builder.SetNegativeButton(EasyCaptureStrings.IDS_CANCEL, (g, args) =>
            {
            });
            builder.SetPositiveButton(EasyCaptureStrings.IDS_OK, (h, args) =>
            {
                // Only confirming removes the feed; Cancel has an empty handler.
                this.ForgetThisFeed();
            });
            builder.Create().Show();
        }
        #endregion Preference / View synchronization

        private void IpAddressPreference_BindEditText(object sender, EditTextPreference.BindEditTextEventArgs e)
        {
            // P0 is the dialog's EditText. Single-line mode keeps the address on one line and
            // stops Enter from inserting a newline.
            if (e.P0 != null)
                e.P0.SetSingleLine(true);
        }
    }
}
