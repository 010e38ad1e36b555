/*
 * Shows one IP capture device (shared camera, IP camera or RTSP feed) as a settings row whose
 * title and summary are computed from the device. The public ComputeCaption and ComputeValue
 * overloads pick a per-type helper. The constructor passes their results to StyledStringElement
 * and, when the device reports property changes, subscribes through the weak
 * PropertyChangedEventManager. A change to UserLabel or Address then recomputes the caption on the
 * dispatcher thread, while Refresh recomputes both caption and value and can also set a selection
 * or warning icon.
 */
using System.ComponentModel;
using System.Windows;
using Android.Graphics;
using Renmevik.Application.EasyCaptureBase;
using Renmevik.Application.EasyCaptureBase.Resources;
using Renmevik.Common;
using static Renmevik.Common.ExtendedDispatcher;
using Renmevik.Component.Media;

namespace Renmevik.Application.EasyCapture.PrefDialog
{
    public class IPSourceSummaryElement : StyledStringElement, IIPSourceSummaryElement, IWeakEventListener
    {
        IIPCaptureDevice m_ipDevice;

        /// <summary>
        /// Fallback order: user label, then name, then address text, then a fixed placeholder;
        /// empty strings count as missing, so an empty user label falls through to the name.
        /// </summary>
        private static string ComputeCaption(Renmevik.Component.Media.ISharedCamera sharedCamera)
        {
            string caption = null;
            if (!string.IsNullOrEmpty(sharedCamera.UserLabel))
            {
                caption = sharedCamera.UserLabel;
            }
            else if (!string.IsNullOrEmpty(sharedCamera.Name))
            {
                caption = sharedCamera.Name;
            }
            else if (sharedCamera.Address != null)
            {
                caption = sharedCamera.Address.ToString();
            }
            else
            {
                caption = "sharedCamera feed with no label";
            }
            return caption;
        }

        private static string ComputeCaption(IRTSPFeed rtspFeed)
        {
            string caption = null;
            if (!string.IsNullOrEmpty(rtspFeed.UserLabel))
            {
                caption = rtspFeed.UserLabel;
            }
            else if (!string.IsNullOrEmpty(rtspFeed.Name))
            {
                caption = rtspFeed.Name;
            }
            else if (rtspFeed.Address != null)
            {
                caption = rtspFeed.Address.ToString();
            }
            else
            {
                caption = "RTSP feed with no label";
            }
            return caption;
        }

        /// <summary>
        /// After the name it tries the manufacturer, followed by a space and either the fixed
        /// address or the automatic-address string when no fixed address is set; with no
        /// manufacturer it uses the fixed address alone, and last the camera status.
        /// </summary>
        private static string ComputeCaption(IIPCamera ipCamera)
        {
            string caption = null;
            if (!string.IsNullOrEmpty(ipCamera.UserLabel))
            {
                caption = ipCamera.UserLabel;
            }
            else if (!string.IsNullOrEmpty(ipCamera.Name))
            {
                caption = ipCamera.Name;
            }
            else if (!string.IsNullOrEmpty(ipCamera.Manufacturer))
            {
                if (ipCamera.FixedIPAddress == null)
                {
                    caption = ipCamera.Manufacturer + " " + EasyCaptureStrings.IDS_IPC_IPV4_AUTOMATIC;
                }
                else
                {
                    caption = ipCamera.Manufacturer + " " + ipCamera.FixedIPAddress?.ToString(); ;
                }
            }
            else if (ipCamera.FixedIPAddress != null)
            {
                caption = ipCamera.FixedIPAddress.ToString();
            }
            else
            {
                caption = "IP camera status: " + ipCamera.Status.ToString();
            }
            return caption;
        }

        private static string ComputeValue(IIPCamera ipCamera)
        {
            // A non-empty preferred encoding profile description wins; otherwise a camera with an
            // error shows that error's message, and one without shows the no-profile string.
            string text = ipCamera.Error == null ? EasyCaptureStrings.IDS_IPC_NO_PROFILE : MediaRecorderExceptionMessages.MessageFor(ipCamera.ToMediaRecorderException());
            string result = !string.IsNullOrEmpty(ipCamera.PreferredEncodingProfileDescription) ? ipCamera.PreferredEncodingProfileDescription : text;
            return result;
        }

        private static string ComputeValue(Renmevik.Component.Media.IRTSPFeed rtspFeed)
        {
            // The absolute URI of the feed address, or null when there is no address.
            string value = null;
            if (rtspFeed.Address != null)
            {
                value = rtspFeed.Address.AbsoluteUri;
            }
            return value;
        }

        private static string ComputeValue(Renmevik.Component.Media.ISharedCamera sharedCamera)
        {
            string value = null;
            if (sharedCamera.Address != null)
            {
                value = sharedCamera.Address.AbsoluteUri;
            }
            return value;
        }

        internal static string ComputeCaption(IIPCaptureDevice device)
        {
            // The checks run in this order, so a device implementing several of these interfaces
            // is treated as a shared camera first, then as an IP camera; an unknown type or a null
            // device yields null.
            if (device is ISharedCamera)
            {
                return ComputeCaption(device as ISharedCamera);
            }
            else if (device is IIPCamera)
            {
                return ComputeCaption(device as IIPCamera);
            }
            else if (device is IRTSPFeed)
            {
                return ComputeCaption(device as IRTSPFeed);
            }
            return null;
        }

        internal static string ComputeValue(IIPCaptureDevice device)
        {
            // Same dispatch order as ComputeCaption.
            if (device is ISharedCamera)
            {
                return ComputeValue(device as ISharedCamera);
            }
            else if (device is IIPCamera)
            {
                return ComputeValue(device as IIPCamera);
            }
            else if (device is IRTSPFeed)
            {
                return ComputeValue(device as IRTSPFeed);
            }
            return null;
        }

        /// <summary>
        /// Caption and value are computed inside the base call, before the Guard check, so a null
        /// device first reaches both dispatchers, which return null for it.
        /// </summary>
        public IPSourceSummaryElement(Android.Content.Context context, IIPCaptureDevice ipDevice, Color backgroundColor) : base (context, ComputeCaption(ipDevice), ComputeValue(ipDevice), true, backgroundColor)
        {
            m_ipDevice = Guard.ArgumentNull("ipDevice", ipDevice);

            INotifyPropertyChanged notifyPropertyChanged = m_ipDevice as INotifyPropertyChanged;
            if (notifyPropertyChanged != null)
            {
                AddPropertyChangedListener(notifyPropertyChanged);
            }
        }

        public override void Create()
        {
            base.Create();
            // Set after base.Create builds the preference, which reserves no icon space; reserving
            // it here keeps room for the icons Refresh(bool) shows.
            m_preference.IconSpaceReserved = true; ;
        }

        public override void Destroy()
        {            
            base.Destroy();
        }

        public IIPCaptureDevice IPCaptureDevice
        {
            get { return m_ipDevice; }
        }

        public void Refresh()
        {
            SetCaptionValueAndUpdate(ComputeCaption(m_ipDevice), ComputeValue(m_ipDevice));
        }

        public void Refresh(bool selected)
        {
            int imageId = 0;
            // Only an IIPCamera can report an error here. Selection outranks an error, so a
            // selected camera with an error still gets the active icon; an id of 0 removes the
            // icon.
            bool hasError = (m_ipDevice as IIPCamera)?.Error != null;
            if (selected)
            {
                imageId = Resource.Drawable.icon_list_active_camera;
            }
            else if (hasError)
            {
                imageId = Resource.Drawable.icon_list_warning;
            }
            else
            {
                imageId = 0; // display no icon
            }
            SetCaptionValueImageAndUpdate(ComputeCaption(m_ipDevice), ComputeValue(m_ipDevice), imageId);
        }

        public bool ReceiveWeakEvent(System.Type managerType, object sender, System.EventArgs e)
        {
            bool retval = false;

            // Only property changes from this element's own device are handled; other managers or
            // senders are ignored.
            if (managerType == typeof(PropertyChangedEventManager) && sender != null && sender == m_ipDevice)
            {
                // The caption must be updated on the dispatcher thread, so an event raised on
                // another thread is posted there with BeginInvoke.
                if (ExtendedDispatcher.Dispatcher.CheckAccess())
                {
                    SetCaptionAndUpdate(ComputeCaption(m_ipDevice));
                }
                else
                {
                    ExtendedDispatcher.Dispatcher.BeginInvoke(() => { SetCaptionAndUpdate(ComputeCaption(m_ipDevice)); });
                }
            }

            return retval;
        }

        void AddPropertyChangedListener(INotifyPropertyChanged source)
        {
            // Only changes to these two property names reach ReceiveWeakEvent.
            PropertyChangedEventManager.AddListener(source, this, "UserLabel");
            PropertyChangedEventManager.AddListener(source, this, "Address");
        }

        void RemovePropertyChangedListener(INotifyPropertyChanged source)
        {
            System.Windows.PropertyChangedEventManager.RemoveListener(source, this, "UserLabel");
            System.Windows.PropertyChangedEventManager.RemoveListener(source, this, "Address");
        }
    }
}
