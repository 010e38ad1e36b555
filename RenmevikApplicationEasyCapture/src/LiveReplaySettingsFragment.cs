/*
 * Shows the IP video sources known to a camera-inspector view model as a preference screen and
 * keeps that screen in step with the model. The screen has a shared-camera section and, when
 * allowed, an RTSP-feed section. Each section starts with an add element for scanning or manual
 * entry, and one summary row follows for each device that passes ShouldList. OnResume calls
 * ViewModelToView, which builds the sections once and then rebuilds the summary rows from the
 * model. Model notifications then insert, refresh or remove single rows and move the highlight to
 * the model's CaptureDefaultCamera. Requests for manual adds, device details and the tutorial are
 * raised as events for the host to handle.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Xml;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.OS;
using Android.Preferences;
using AndroidX.Preference;
using Renmevik.Application.EasyCaptureBase.Resources;
using Renmevik.Component.Media;
using Renmevik.ViewModel.Media;

namespace Renmevik.Application.EasyCapture
{
    /// <summary>
    /// Needs IPCameraInspectorViewModel to be set before the fragment resumes: with no view model,
    /// ViewModelToView returns at once and no sections are built.
    /// </summary>
    public class LiveReplaySettingsFragment : PreferenceFragmentCompat
    {
        /// <summary>
        /// The model whose device list and CaptureDefaultCamera this screen mirrors; its
        /// notifications are only subscribed while it is held here.
        /// </summary>
        private IIPCameraInspectorViewModel m_ipCameraInspectorVM;

        private PrefDialog.RootElement m_root = null;
        /// <summary>
        /// Stays null while AllowIPCamera is false, because BuildSections only creates it inside
        /// that branch; every use of it is null-checked.
        /// </summary>
        private PrefDialog.Section m_IPCamerasSection;
        private PrefDialog.Section m_RTSPFeedsSection;
        /// <summary>
        /// Layout kept by this code: the add element at index 0, then either the jump-start element
        /// or the device summary rows, and the how-to-enable footer always last.
        /// </summary>
        private PrefDialog.Section m_sharedCamerasSection;
        private PrefDialog.Section m_liveDelaySection;
        private PrefDialog.AddIPSourceElement m_addRTSPFeedElement;
        private PrefDialog.AddIPSourceElement m_addIPCameraElement;
        private PrefDialog.AddIPSourceElement m_addSharedCameraElement;
        PrefDialog.StyledStringElement m_howToEnableElement;
        JumpStartElement m_jumpStartElement;

        /// <summary>
        /// The device whose summary row is currently highlighted; it lets the next default-camera
        /// change find and un-highlight that row.
        /// </summary>
        private IIPCaptureDevice m_selectedIpCamera = null;
        /// <summary>
        /// Set after the first BuildSections, so later calls to ViewModelToView only rebuild the
        /// summary rows and do not add the sections to the root a second time.
        /// </summary>
        private bool m_areSectionsBuilt = false;
        bool m_doShowBackNavigation = false;
        bool m_doShowDelayBuffer = false;

        public event EventHandler Exited;
        public event SharedCameraTutorialRequestedHandler SharedCameraTutorialRequested;
        public event IPCaptureDeviceInfoRequestedHandler IPCaptureDeviceInfoRequested;
        public event IPCaptureDeviceAddRequestedHandler IPCaptureDeviceAddRequested;

        /// <summary>
        /// Unsubscribes from the old model before swapping so its notifications stop reaching this
        /// fragment; setting the same model again unsubscribes and then resubscribes, so handlers
        /// never stack up, and setting null only detaches.
        /// </summary>
        public IIPCameraInspectorViewModel IPCameraInspectorViewModel
        {
            set
            {
                if (m_ipCameraInspectorVM != null)
                {
                    RegisterToViewModel(false);
                }
                m_ipCameraInspectorVM = value;
                if (m_ipCameraInspectorVM != null)
                {
                    RegisterToViewModel(true);
                }
            }
        }

		/// <summary>
		/// BuildSections reads this through AllowRTSPFeed only once, when it decides whether to
		/// create the RTSP section, while ShouldList reads it again on every call.
		/// </summary>
		public bool AllowAnyIPSource { get; set; }

        /// <summary>
        /// Always false, so BuildSections skips the network-camera section and ShouldList never
        /// lists an IIPCamera device.
        /// </summary>
        private bool AllowIPCamera
        {
            get { return false; }
        }

        private bool AllowRTSPFeed
        {
            get { return AllowAnyIPSource; }
        }

		#region Events
        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

		/// <summary>
		/// Loads the preference hierarchy from the XML resource; BuildSections later wraps the
		/// resulting PreferenceScreen in the root element.
		/// </summary>
		public override void OnCreatePreferences(Bundle savedInstanceState, string rootKey)
        {
            SetPreferencesFromResource(Resource.Xml.Preferences_dark, rootKey);
        }

        public override void OnStart()
        {
            base.OnStart();
        }

        /// <summary>
        /// Rebuilds the device rows on every resume, so changes made in the model while the
        /// fragment was paused show up; the scanning state is then copied from the model.
        /// </summary>
        public override void OnResume()
        {
            base.OnResume();
            ViewModelToView();
            UpdateScanningIndicators();
        }

		public override void OnPause()
        {
            base.OnPause();
         }

        public override void OnStop()
        {
            base.OnStop();
        }


        public override void OnDestroy()
        {
            base.OnDestroy();
        }
        #endregion

        #region notification handlers
        /// <summary>
        /// The add and remove branches must list the same four handlers, because the property
        /// setter relies on this method to detach everything it attached.
        /// </summary>
        private void RegisterToViewModel(bool register)
        {
            if (register)
            {
                m_ipCameraInspectorVM.ItemChanged += IpCameraInspectorVM_ItemChanged;
                m_ipCameraInspectorVM.ItemInserted += IpCameraInspectorVM_ItemInserted;
                m_ipCameraInspectorVM.CaptureDefaultCameraChanged += IpCameraInspectorVM_CaptureDefaultCameraChanged;
                m_ipCameraInspectorVM.StateChanged += IpCameraInspectorVM_StateChanged;
            }
            else
            {
                m_ipCameraInspectorVM.ItemChanged -= IpCameraInspectorVM_ItemChanged;
                m_ipCameraInspectorVM.ItemInserted -= IpCameraInspectorVM_ItemInserted;
                m_ipCameraInspectorVM.CaptureDefaultCameraChanged -= IpCameraInspectorVM_CaptureDefaultCameraChanged;
                m_ipCameraInspectorVM.StateChanged -= IpCameraInspectorVM_StateChanged;
            }
        }
        #endregion

		#region Initialization
        /// <summary>
        /// Returns at once without a view model. Otherwise it builds the sections on the first
        /// call, clears the summary rows while keeping the fixed elements, and re-adds one row per
        /// listable device in model order. Then it fixes the jump-start element and replays the
        /// default-camera change so the right row is highlighted.
        /// </summary>
        private void ViewModelToView()
        {
            if ( m_ipCameraInspectorVM == null)
                return;

            if (! m_areSectionsBuilt)
            {
                BuildSections();
                m_areSectionsBuilt = true;
            }
            // Unused here while AllowIPCamera is false, since the section then stays null.
            if (m_IPCamerasSection != null && m_IPCamerasSection.Count > 0)
            {
                // skip the "add " element
                m_IPCamerasSection.RemoveRange(1, m_IPCamerasSection.Count - 1);
            }
            if (m_RTSPFeedsSection != null && m_RTSPFeedsSection.Count > 0)
            {
                // skip the "add " element
                m_RTSPFeedsSection.RemoveRange(1, m_RTSPFeedsSection.Count - 1);
            }
            // Count - 2 keeps both the add element at index 0 and the footer at the end. With 5
            // elements (add, two rows, jump-start, footer) it removes 3 starting at index 1,
            // leaving add and footer. Any jump-start element removed here is put back by
            // UpdateJumpStartElement below.
            if (m_sharedCamerasSection != null && m_sharedCamerasSection.Count > 0)
            {
                // skip the "add " element
                m_sharedCamerasSection.RemoveRange(1, m_sharedCamerasSection.Count - 2);
            }
            // Uses OptionallyInsertSummaryElement, so devices that fail ShouldList get no row;
            // each insert also runs the selection and jump-start checks.
            for (int i = 0; i< m_ipCameraInspectorVM.Count; ++i)
            {
                OptionallyInsertSummaryElement(i);
            }

            // consider adding a jump-start element
            UpdateJumpStartElement();

            // update the info for the current camera
            IpCameraInspectorVM_CaptureDefaultCameraChanged();
		}

		/// <summary>
		/// Creates the root, a caption section and the shared-camera section with its add element
		/// and footer. It adds the network-camera and RTSP sections only when AllowIPCamera or
		/// AllowRTSPFeed allows them. The jump-start element is created here, but only
		/// UpdateJumpStartElement places it in a section.
		/// </summary>
		protected void BuildSections()
        {
            // Highlight colour used for every section title, so all section headers look the same.
            Color cameraTitleColor = UIHelper.GetColor(Context, Resource.Color.prefdialog_textcolor_highlight);
            Color backgroundColor = UIHelper.GetThemeBackgroundColor(Context);

            // create the root element
            m_root = new PrefDialog.RootElement(PreferenceScreen, EasyCaptureBase.Resources.EasyCaptureStrings.IDS_IPSOURCES_TITLE, cameraTitleColor);
            Root = m_root;
            // Caption-only section at the top of the root; it holds no device rows and none of the
            // row maintenance touches it.
            PrefDialog.Section section = new PrefDialog.Section(Context, string.Empty, EasyCaptureBase.Resources.EasyCaptureStrings.IDS_IPSOURCES_CAPTION, cameraTitleColor);
            m_root.Add(section);

            // create the section to display shared camera sources
            string title = EasyCaptureBase.Resources.EasyCaptureStrings.IDS_SHAREDCAMERA_SECTION.ToUpper();
            // Section titles are upper-cased from the localized strings before display.
            m_sharedCamerasSection = new PrefDialog.Section(Context, title, null, cameraTitleColor);
            m_addSharedCameraElement = new PrefDialog.AddIPSourceElement(Context, EasyCaptureBase.Resources.EasyCaptureStrings.IDS_IPC_SCAN.ToUpper(), EasyCaptureBase.Resources.EasyCaptureStrings.IDS_IPC_ADD, true, backgroundColor);
            m_root.Add(m_sharedCamerasSection);
            m_addSharedCameraElement.ScanRequested += OnScanSharedCamera;
            m_addSharedCameraElement.ManualAddRequested += OnManualAddSharedCamera;
            m_sharedCamerasSection.Add(m_addSharedCameraElement);
            // Created but not added here; UpdateJumpStartElement inserts it at index 1 whenever
            // the shared section has no summary rows.
            m_jumpStartElement = new JumpStartElement(Context, backgroundColor);
			
            // intro text for how to enable the camera access to Renmevik Express
            string htmlMessageText = EasyCaptureBase.Resources.EasyCaptureStrings.IDS_SHAREDCAMERA_FOOTER;
            // The footer is appended last, and InsertSummaryElement inserts shared-camera rows at
            // Count - 1 so this element stays at the bottom.
            m_howToEnableElement = new PrefDialog.StyledStringElement(Context, htmlMessageText, null, true, backgroundColor);
            m_howToEnableElement.AccessoryTapped += OnHowToEnableElementTapped;
            m_howToEnableElement.Tapped += OnHowToEnableElementTapped;
            m_sharedCamerasSection.Add(m_howToEnableElement);

            // create the section to display IP cameras
            if (AllowIPCamera)
            {
                // Only reached when AllowIPCamera is true; this section and its add element follow
                // the same add-element-first layout as the shared section.
                title = EasyCaptureBase.Resources.EasyCaptureStrings.IDS_NETWORKCAMERA_SECTION.ToUpper();
                m_IPCamerasSection = new PrefDialog.Section(Context, title, null, cameraTitleColor);
                m_root.Add(m_IPCamerasSection);
                // create the General Settings elements
                m_addIPCameraElement = new PrefDialog.AddIPSourceElement(Context, EasyCaptureBase.Resources.EasyCaptureStrings.IDS_IPC_SCAN.ToUpper(), EasyCaptureBase.Resources.EasyCaptureStrings.IDS_IPC_ADD, true, backgroundColor);
                m_addIPCameraElement.ManualAddRequested += OnManualAddNetworkCamera;
                m_addIPCameraElement.ScanRequested += OnScanNetworkCamera;
                m_IPCamerasSection.Add(m_addIPCameraElement);
            }

            // create the section to display RTSP feeds
            if (AllowRTSPFeed)
            {
                // The RTSP add element below gets an empty scan label and false as its fourth
                // argument, and only ManualAddRequested is wired, so this section offers manual
                // entry only.
                title = EasyCaptureBase.Resources.EasyCaptureStrings.IDS_RTSPFEED_SECTION.ToUpper();
                m_RTSPFeedsSection = new PrefDialog.Section(Context, title, null, cameraTitleColor);
                m_root.Add(m_RTSPFeedsSection);
                // create the General Settings elements
                string text = string.Empty;
                m_addRTSPFeedElement = new PrefDialog.AddIPSourceElement(Context, text, EasyCaptureBase.Resources.EasyCaptureStrings.IDS_IPSOURCE_ADD, false, backgroundColor);
                m_addRTSPFeedElement.ManualAddRequested += OnManualAddRTSPFeed;
                m_RTSPFeedsSection.Add(m_addRTSPFeedElement);
            }
        }

		public PrefDialog.RootElement Root
        {
            get { return m_root; }
            set
            {
                m_root = value;
            }
        }
        #endregion

		/// <summary>
		/// Persists the model's devices through the static settings helper; does nothing before a
		/// view model is set.
		/// </summary>
		public void SaveSettings()
        {
            if ( m_ipCameraInspectorVM != null)
            {
                EasyCaptureBase.IPCameraSettings.SaveIPCameraSettings(m_ipCameraInspectorVM);
            }
        }

		#region PreferenceHierarchyElements

        /// <summary>
        /// async void because it is an event handler. DiscoverStreamingDevicesAsync returning false
        /// makes the add element show its warning. The scanning indicator itself is updated
        /// separately through StateChanged.
        /// </summary>
        async void OnScanSharedCamera(object sender, EventArgs e)
        {
            if ( m_ipCameraInspectorVM == null)
                return;
            if (! await m_ipCameraInspectorVM.DiscoverStreamingDevicesAsync(IPCaptureDeviceType.SharedCamera))
            {
                m_addSharedCameraElement.DisplayWarningMessage();
            }
        }
        void OnSharedCameraTutorialRequested(object sender, EventArgs e)
        {
        }
        /// <summary>
        /// Manual adds are handed to the host through IPCaptureDeviceAddRequested, tagged with the
        /// device type; with no subscriber nothing happens.
        /// </summary>
        void OnManualAddSharedCamera(object sender, EventArgs e)
        {
            IPCaptureDeviceAddRequested?.Invoke(IPCaptureDeviceType.SharedCamera);
        }

        /// <summary>
        /// Same flow as the shared-camera scan, but for OnVif discovery and its own add element.
        /// </summary>
        async void OnScanNetworkCamera(object sender, EventArgs e)
        {
            if ( m_ipCameraInspectorVM == null)
                return;
            if (!await m_ipCameraInspectorVM.DiscoverStreamingDevicesAsync(IPCaptureDeviceType.OnVif))
            {
                m_addIPCameraElement.DisplayWarningMessage();
            }
        }
        void OnManualAddNetworkCamera(object sender, EventArgs e)
        {
            IPCaptureDeviceAddRequested?.Invoke(IPCaptureDeviceType.OnVif);
        }

        void OnManualAddRTSPFeed(object sender, EventArgs e)
        {
            IPCaptureDeviceAddRequested?.Invoke(IPCaptureDeviceType.RTSPFeed);
        }

        /// <summary>
        /// Tapping a row makes its device the model's default camera; the inequality check skips
        /// the assignment when that device is already the default.
        /// </summary>
        private void IpCaptureDevice_Tapped(IIPCaptureDevice ipCaptureDevice)
        {
            if (m_ipCameraInspectorVM != null && m_ipCameraInspectorVM.CaptureDefaultCamera != ipCaptureDevice)
            {
                m_ipCameraInspectorVM.CaptureDefaultCamera = ipCaptureDevice;
            }
        }

        /// <summary>
        /// The row's accessory asks the host to show that device's details; UpdateAfterDetails is
        /// the entry point for refreshing afterwards.
        /// </summary>
        private void IpSourceAccessoryTapped(IIPCaptureDevice ipDevice)
        {
            IPCaptureDeviceInfoRequested?.Invoke(ipDevice);
        }

        void OnHowToEnableElementTapped()
        {
            SharedCameraTutorialRequested?.Invoke();
        }

        #endregion

        #region Notifications

        /// <summary>
        /// Inserts a row for the new device if it is listable, and then makes that device the
        /// default camera. If no row was created, the current selection is left alone.
        /// </summary>
        private void IpCameraInspectorVM_ItemInserted(int index)
        {
            PrefDialog.IPSourceSummaryElement element = OptionallyInsertSummaryElement(index);
            if (element == null)
                return;

            if (m_ipCameraInspectorVM == null)
                return;
            // The model is read again through CopyToArray, and an index past its end leaves the
            // selection unchanged.
            var cameras = m_ipCameraInspectorVM.CopyToArray();
            if (index >= cameras.Length)
                return;
            m_ipCameraInspectorVM.CaptureDefaultCamera = cameras[index];
        }

        /// <summary>
        /// Looks only at the shared section. Any summary row there removes the jump-start element,
        /// and an empty list puts it back at index 1, just after the add element. The Contains
        /// checks make repeated calls harmless.
        /// </summary>
        private void UpdateJumpStartElement()
        {
            bool containsSummaryElement = m_sharedCamerasSection.Elements.FindIndex(x => x is PrefDialog.IPSourceSummaryElement) != -1;
            if (containsSummaryElement)
            {
                // if the jump-start element is present, remove it
                if (m_sharedCamerasSection.Contains(m_jumpStartElement))
                    m_sharedCamerasSection.Remove(m_jumpStartElement);
            }
            else
            {
                // if the jump-start element is not present, insert it
                if (!m_sharedCamerasSection.Contains(m_jumpStartElement))
                    m_sharedCamerasSection.Insert(1, m_jumpStartElement);
            }
        }

        /// <summary>
        /// Decides which devices get a row. RTSP feeds are listed when AllowRTSPFeed is true. IP
        /// cameras need AllowIPCamera and AliveAtLastDiscovery. Shared cameras need only
        /// AliveAtLastDiscovery. Null and every other device type give false.
        /// </summary>
        private bool ShouldList(ICaptureDevice device)
        {
            bool result = false;
            // The type tests run in this order, so a device matching more than one interface
            // follows the first branch it matches.
            if (device is IRTSPFeed)
            {
                if (AllowRTSPFeed)
                    result = true;
            }
            else if (device is IIPCamera)
            {
                IIPCamera iPCamera = device as IIPCamera;
                if (iPCamera.AliveAtLastDiscovery)
                {
                    if (AllowIPCamera)
                        result = true;
                }
            }
            else if (device is ISharedCamera)
            {
                var sharedCamera = device as ISharedCamera;
                if (sharedCamera.AliveAtLastDiscovery)
                    result = true;
            }

            return result;
        }

        /// <summary>
        /// Index form used for model notifications. It reads the device from a fresh CopyToArray
        /// and returns false without a model or when the index is past the end.
        /// </summary>
        private bool ShouldList(int index)
        {
            if (m_ipCameraInspectorVM == null)
                return false;
            var cameras = m_ipCameraInspectorVM.CopyToArray();
            if (index >= cameras.Length)
                return false;
            return ShouldList(cameras[index]);
        }

        /// <summary>
        /// Removes the row from whichever section holds it. It then re-checks the selection,
        /// because the removed device may have been the default camera, and updates the jump-start
        /// element in case the shared section is now empty.
        /// </summary>
        private void RemoveSummaryElement(PrefDialog.IPSourceSummaryElement element)
        {
            // remove the old element
            if (m_IPCamerasSection != null && m_IPCamerasSection.Elements.Contains(element))
                m_IPCamerasSection.Remove(element);
            else if (m_sharedCamerasSection != null && m_sharedCamerasSection.Elements.Contains(element))
                m_sharedCamerasSection.Remove(element);
            else if (m_RTSPFeedsSection != null && m_RTSPFeedsSection.Elements.Contains(element))
                m_RTSPFeedsSection.Remove(element);
            // Runs even if no section held the element.
            EnsureOnePermittedCameraSelected();
            UpdateJumpStartElement();
        }

        /// <summary>
        /// Returns null when the device at the index is not listable, so callers can tell whether a
        /// row was added.
        /// </summary>
        private PrefDialog.IPSourceSummaryElement OptionallyInsertSummaryElement(int index)
        {
            bool isAllowed = ShouldList(index);
            PrefDialog.IPSourceSummaryElement element = null;
            if (isAllowed)
            {
                element = InsertSummaryElement(index);
            }
            return element;
        }

        /// <summary>
        /// Builds a row and appends it to the section for the device's type. It returns null
        /// without a model, for an out-of-range index, or for a device that is not an
        /// IIPCaptureDevice.
        /// </summary>
        private PrefDialog.IPSourceSummaryElement InsertSummaryElement(int index)
        {
            IIPCaptureDevice ipDevice;
            if (m_ipCameraInspectorVM == null)
                return null;
            var camera_array = m_ipCameraInspectorVM.CopyToArray();
            if (index >= camera_array.Length)
                return null;
            else
                ipDevice = camera_array[index] as IIPCaptureDevice;
            if (ipDevice == null)
                return null;

            // Gives an unnamed device a generated label before its row is created, so the row has
            // something to show.
            ForceUserLabel(m_ipCameraInspectorVM, ipDevice);

            // create the new element
            PrefDialog.IPSourceSummaryElement newElement = CreateIpSourceSummaryElement(ipDevice, false);

            // insert it at the new position
            if (camera_array[index] is IIPCamera)
            {
                // IP camera and RTSP rows go at the end, after the add element, so rows keep model
                // insertion order.
                if (m_IPCamerasSection != null)
                    m_IPCamerasSection.Insert(m_IPCamerasSection.Count, newElement);
            }
            else if (camera_array[index] is IRTSPFeed)
            {
                if (m_RTSPFeedsSection != null)
                    m_RTSPFeedsSection.Insert(m_RTSPFeedsSection.Count, newElement);
            }
            else if (camera_array[index] is ISharedCamera)
            {
                // Count - 1 places the row just before the footer, keeping the footer last.
                if (m_sharedCamerasSection != null)
                    m_sharedCamerasSection.Insert(m_sharedCamerasSection.Count - 1, newElement);
            }
            // update it with the proper content
            newElement.Refresh(false);
            // A new row can change which devices are listable and whether the shared section is
            // empty, so selection and the jump-start element are re-checked here.
            EnsureOnePermittedCameraSelected();
            UpdateJumpStartElement();
            return newElement;
        }

        /// <summary>
        /// Assigns a label only when the device's UserLabel is null or empty. Numbering starts at
        /// one more than the number of devices already labelled and goes up until no device carries
        /// the formatted label. IIPCamera devices use the camera format; every other device uses
        /// the RTSP-feed format.
        /// </summary>
        internal static void ForceUserLabel(IIPCameraInspectorViewModel ipCameraInspectorVM, IIPCaptureDevice ipCaptureDevice)
        {
            if (ipCameraInspectorVM != null)
            {
                var devices = ipCameraInspectorVM.CopyToArray();
                if (devices != null && ipCaptureDevice != null && string.IsNullOrEmpty(ipCaptureDevice.UserLabel))
                {
                    IEnumerable<IIPCaptureDevice> devicesCast = devices.Cast<IIPCaptureDevice>();
                    // Example: three devices, two of them labelled, gives a first candidate id of
                    // 3. If a device already carries the label formatted from 3, the loop tries 4,
                    // and so on.
                    int cameraId = devicesCast.Where(x => !string.IsNullOrEmpty(x.UserLabel)).Count() + 1;
                    string label = null;
                    IIPCaptureDevice deviceWithSameLabel = null;
                    do
                    {
                        // The candidate is tested against every device's current label, including
                        // the device being named, whose label is still empty.
                        label = ipCaptureDevice is IIPCamera ? EasyCaptureStrings.IDS_IPC_CAMERAIDFormat(cameraId) : EasyCaptureStrings.IDS_IPC_RTSPFEEDIDFormat(cameraId);
                        deviceWithSameLabel = devicesCast.FirstOrDefault(x => x.UserLabel == label);
                        ++cameraId;
                    }
                    while (deviceWithSameLabel != null);
                    // Written only after the loop finds an unused label; the loop increments the
                    // id once more after that label, but the id is not used again.
                    ipCaptureDevice.UserLabel = label;
                }
            }
        }

        /// <summary>
        /// async void so it can await the encoding-profile default before the row is refreshed. It
        /// then refreshes, removes or inserts the device's row, depending on whether a row already
        /// exists and whether the device is still listable.
        /// </summary>
        private async void IpCameraInspectorVM_ItemChanged(int index)
        {
            if (m_ipCameraInspectorVM == null)
                return;
            var cameras = m_ipCameraInspectorVM.CopyToArray();
            if (index >= cameras.Length)
                return;
            ICaptureDevice ipSource = cameras[index];
            if (ipSource is IIPCamera)
            {
                // Only IP cameras get a default encoding profile; other device types skip straight
                // to the row update.
                await ApplyPreferredEncodingProfileAsync(ipSource as IIPCamera);
            }

            // Computed after the await, so it reflects changes the profile step made, such as
            // liveness.
            bool isAllowed = ShouldList(index);
            PrefDialog.IPSourceSummaryElement element = SummaryElementFor(ipSource as IIPCaptureDevice);
            // An existing row is refreshed with the highlight flag when listable and removed
            // otherwise. With no row, one is added if the device has become listable.
            if (element != null)
            {
                if (isAllowed)
                {
                    element.Refresh(m_ipCameraInspectorVM.CaptureDefaultCamera == ipSource);
                }
                else
                {
                    RemoveSummaryElement(element);
                }
            }
            else
            {
                var insertedElement = OptionallyInsertSummaryElement(index);
                if (insertedElement != null)
                {
                    insertedElement.Refresh(m_ipCameraInspectorVM.CaptureDefaultCamera == ipSource);
                }
            }
        }

        /// <returns>The element displaying the device, or null if there is none</returns>
        private PrefDialog.IPSourceSummaryElement SummaryElementFor(IIPCaptureDevice iPCaptureDevice)
        {
            // Search order is IP cameras, RTSP feeds, then shared cameras, returning the first
            // match. The == test on the interface is a reference comparison.
            if (m_IPCamerasSection != null)
            {
                foreach (var element in m_IPCamerasSection.Elements)
                {
                    if (element is PrefDialog.IIPSourceSummaryElement
                     && (element as PrefDialog.IIPSourceSummaryElement).IPCaptureDevice == iPCaptureDevice)
                    {
                        return element as PrefDialog.IPSourceSummaryElement;
                    }
                }
            }
            if (m_RTSPFeedsSection != null)
            {
                foreach (var element in m_RTSPFeedsSection.Elements)
                {
                    if (element is PrefDialog.IIPSourceSummaryElement
                     && (element as PrefDialog.IIPSourceSummaryElement).IPCaptureDevice == iPCaptureDevice)
                    {
                        return element as PrefDialog.IPSourceSummaryElement;
                    }
                }
            }
            if (m_sharedCamerasSection != null)
            {
                foreach (var element in m_sharedCamerasSection.Elements)
                {
                    if (element is PrefDialog.IIPSourceSummaryElement
                     && (element as PrefDialog.IIPSourceSummaryElement).IPCaptureDevice == iPCaptureDevice)
                    {
                        return element as PrefDialog.IPSourceSummaryElement;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Only fills the preferred profile when none is set: it takes the first profile the camera
        /// reports and builds its description. A null or empty profile list leaves the camera
        /// unchanged.
        /// </summary>
        private static async Task ApplyPreferredEncodingProfileAsync(IIPCamera ipCamera)
        {
            // if no value yet, take the first one on the list
            if (string.IsNullOrEmpty(ipCamera.PreferredEncodingProfileId))
            {
                var profiles = await ipCamera.GetAllEncodingProfilesAsync();
                if (profiles != null && profiles.Length >= 1)
                {
                    ipCamera.PreferredEncodingProfileId = profiles[0].Id;
                    ipCamera.PreferredEncodingProfileDescription = PrefDialog.VideoAudioEncodingProfileElement.ComputeDescription(profiles[0]);
                }
            }
        }

        /// <summary>
        /// The refreshing flag is not used; every state change simply re-reads the discovery flags.
        /// </summary>
        private void IpCameraInspectorVM_StateChanged(bool refreshing)
        {
            UpdateScanningIndicators();
        }

        /// <summary>
        /// Mirrors the model's discovery state onto the add elements' scanning indicators. The
        /// IP-camera element is null while that section is not built, so only the shared-camera
        /// indicator changes then.
        /// </summary>
        private void UpdateScanningIndicators()
        {
            if (m_ipCameraInspectorVM == null)
                return;

            if (m_addSharedCameraElement != null)
                m_addSharedCameraElement.IsScanning = m_ipCameraInspectorVM.IsSharedCameraDiscovering();
            if (m_addIPCameraElement != null)
                m_addIPCameraElement.IsScanning = m_ipCameraInspectorVM.IsOnVifDiscovering();
        }

        /// <summary>
        /// Moves the highlight from the previous default camera to the new one. It then optionally
        /// refreshes a shared camera and finally checks that the selection is listable. It runs as
        /// a model handler and also directly from ViewModelToView.
        /// </summary>
        private async void IpCameraInspectorVM_CaptureDefaultCameraChanged()
        {
            if (m_ipCameraInspectorVM != null)
            {
                // A snapshot of the model's devices, used to check whether the old and new
                // selections still exist.
                List<ICaptureDevice> cameraList = m_ipCameraInspectorVM.CopyToArray().ToList();

                // The old row is un-highlighted only if its device is still in the model;
                // otherwise the stored device is dropped without touching any row.
                if (m_selectedIpCamera != null)
                {
                    int index = cameraList.IndexOf(m_selectedIpCamera);
                    if (index != -1)
                    {
                        if (m_IPCamerasSection != null)
                        {
                            foreach (var element in m_IPCamerasSection.Elements)
                            {
                                var sourceElement = element as PrefDialog.IIPSourceSummaryElement;
                                if (sourceElement != null && sourceElement.IPCaptureDevice == m_selectedIpCamera)
                                {
                                    sourceElement.Refresh(false);
                                    break;
                                }
                            }
                        }

                        if (m_RTSPFeedsSection != null)
                        {
                            foreach (var element in m_RTSPFeedsSection.Elements)
                            {
                                var sourceElement = element as PrefDialog.IIPSourceSummaryElement;
                                if (sourceElement != null && sourceElement.IPCaptureDevice == m_selectedIpCamera)
                                {
                                    sourceElement.Refresh(false);
                                    break;
                                }
                            }
                        }

                        if (m_sharedCamerasSection != null)
                        {
                            foreach (var element in m_sharedCamerasSection.Elements)
                            {
                                var sourceElement = element as PrefDialog.IIPSourceSummaryElement;
                                if (sourceElement != null && sourceElement.IPCaptureDevice == m_selectedIpCamera)
                                {
                                    sourceElement.Refresh(false);
                                    break;
                                }
                            }
                        }
                    }
                    else
                    {
                        // if has been removed
                        m_selectedIpCamera = null;
                    }
                }
                // Cleared before the lookup, so it stays null when there is no default camera or
                // the default is not in the model.
                m_selectedIpCamera = null;
                if (m_ipCameraInspectorVM.CaptureDefaultCamera != null)
                {
                    int index = cameraList.IndexOf(m_ipCameraInspectorVM.CaptureDefaultCamera);
                    if (index != -1)
                    {
                        // Each section is scanned the same way, refreshing at most one matching
                        // row with highlight on.
                        m_selectedIpCamera = (IIPCaptureDevice)m_ipCameraInspectorVM.CaptureDefaultCamera;
                        if (m_IPCamerasSection != null)
                        {
                            foreach (var element in m_IPCamerasSection.Elements)
                            {
                                var sourceElement = element as PrefDialog.IIPSourceSummaryElement;
                                if (sourceElement != null && sourceElement.IPCaptureDevice == m_selectedIpCamera)
                                {
                                    sourceElement.Refresh(true);
                                    break;
                                }
                            }
                        }

                        if (m_RTSPFeedsSection != null)
                        {
                            foreach (var element in m_RTSPFeedsSection.Elements)
                            {
                                var sourceElement = element as PrefDialog.IIPSourceSummaryElement;
                                if (sourceElement != null && sourceElement.IPCaptureDevice == m_selectedIpCamera)
                                {
                                    sourceElement.Refresh(true);
                                    break;
                                }
                            }
                        }

                        if (m_sharedCamerasSection != null)
                        {
                            foreach (var element in m_sharedCamerasSection.Elements)
                            {
                                var sourceElement = element as PrefDialog.IIPSourceSummaryElement;
                                if (sourceElement != null && sourceElement.IPCaptureDevice == m_selectedIpCamera)
                                {
                                    sourceElement.Refresh(true);
                                    break;
                                }
                            }
                        }
                    }
                }

                // refresh the selected camera
                if (!m_ipCameraInspectorVM.IsRefreshing())
                {
                    // Skipped while the model reports it is refreshing. Otherwise a selected
                    // shared camera is asked to refresh itself, and on success its row is redrawn.
                    ISharedCamera sharedCamera = m_selectedIpCamera as ISharedCamera;
                    if (sharedCamera != null)
                    {
                        if ( await sharedCamera.Refresh())
                        {
                            // The highlight flag is re-evaluated after the await, so a selection
                            // change made meanwhile is respected.
                            PrefDialog.IIPSourceSummaryElement element = SummaryElementFor(sharedCamera);
                            if (element != null)
                                element.Refresh(m_selectedIpCamera == sharedCamera);
                        }
                    }
                }
                // Runs last, so a default camera that is not listable is replaced after the
                // highlight work above.
                EnsureOnePermittedCameraSelected();
            }
        }

        /// <summary>
        /// Picks the model's first device when no default camera is set; with an empty model it
        /// leaves the default null.
        /// </summary>
        private void EnsureOneCameraSelected()
        {
            if (m_ipCameraInspectorVM != null)
            {
                if (m_ipCameraInspectorVM.CaptureDefaultCamera == null)
                {
                    List<ICaptureDevice> cameraList = m_ipCameraInspectorVM.CopyToArray().ToList();
                    if (cameraList.Count > 0)
                        m_ipCameraInspectorVM.CaptureDefaultCamera = cameraList[0];
                }
            }
        }

        /// <summary>
        /// Keeps the current default if it is listable. Otherwise it picks the first listable
        /// device in model order, and with none it sets the default to null. Example: for devices
        /// [dead shared camera, RTSP feed] with RTSP allowed and the dead camera selected, the feed
        /// becomes the default.
        /// </summary>
        private void EnsureOnePermittedCameraSelected()
        {
            if (m_ipCameraInspectorVM == null)
                return;
            // A null default fails ShouldList, so having no selection also triggers the search
            // below.
            var currentCam = m_ipCameraInspectorVM.CaptureDefaultCamera;
            bool canListSelectedCam = ShouldList(currentCam);
            if (canListSelectedCam)
                return;

            var cams = m_ipCameraInspectorVM.CopyToArray().ToList();
            foreach (var cam in cams)
            {
                var canList = ShouldList(cam);
                if (canList)
                {
                    m_ipCameraInspectorVM.CaptureDefaultCamera = cam;
                    return;
                }
            }
            m_ipCameraInspectorVM.CaptureDefaultCamera = null;
        }

        #endregion

        #region SummaryElement
        /// <summary>
        /// Wraps a device in a summary row. When inSelectedSection is false, tapping the row
        /// selects the device; in every case the accessory requests its details. The lambdas
        /// capture the device, so each row always acts on the device it was created for.
        /// </summary>
        private PrefDialog.IPSourceSummaryElement CreateIpSourceSummaryElement(IIPCaptureDevice ipDevice, bool inSelectedSection)
        {
            var backColor = UIHelper.GetThemeBackgroundColor(Context);
            PrefDialog.IPSourceSummaryElement newElement = new PrefDialog.IPSourceSummaryElement(Context, ipDevice, backColor);

            if (! inSelectedSection)
            {
                newElement.Tapped += () => IpCaptureDevice_Tapped(ipDevice);
            }
            newElement.AccessoryTapped += () => IpSourceAccessoryTapped(ipDevice);

            return newElement;
        }

        /// <summary>
        /// Called after a detail view closes. A null device, or one no longer in the model,
        /// triggers a full rebuild through ViewModelToView. Otherwise only that device's row is
        /// refreshed, searching the shared, IP and RTSP sections in that order and stopping at the
        /// first match.
        /// </summary>
        public void UpdateAfterDetails(IIPCaptureDevice captureDevice)
        {
            if (captureDevice == null)
            {
                ViewModelToView();
                return;
            }
            // Contains on the snapshot tells apart a device that was deleted in the detail view
            // from one that was only edited.
            List<ICaptureDevice> cameraList = m_ipCameraInspectorVM.CopyToArray().ToList();

            if (!cameraList.Contains(captureDevice))
            {
                ViewModelToView();
                return;
            }

            // update the connection status indicator
            if (UpdatePreference(m_sharedCamerasSection, captureDevice))
                return;
            if (UpdatePreference(m_IPCamerasSection, captureDevice))
                return;
            UpdatePreference(m_RTSPFeedsSection, captureDevice);
        }

        /// <summary>
        /// Returns true once a row for the device is found and refreshed, which lets
        /// UpdateAfterDetails stop searching; a null section or no match returns false.
        /// </summary>
        private bool UpdatePreference(PrefDialog.Section section, IIPCaptureDevice captureDevice)
        {
            if (section == null)
                return false;
            foreach (var section_element in section.Elements)
            {
                PrefDialog.IPSourceSummaryElement summaryElement = section_element as PrefDialog.IPSourceSummaryElement;
                if (summaryElement != null && captureDevice == summaryElement.IPCaptureDevice)
                {
                    summaryElement.Refresh();
                    return true;
                }
            }
            return false;
        }
        #endregion
    }
}
