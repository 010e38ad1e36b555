/*
 * Represents a camera found by UPnP discovery as a capture device, holding its unique id, address,
 * access credentials, label and capture preferences. Instances are built empty, from a unique id,
 * or by copying the fields of an RTSP feed. Refresh rescans the network and takes over the new
 * address of the camera whose unique id matches. ReadXmlEmbedded and WriteXml persist the settings
 * as child elements, either wrapped in a SharedCamera element or inside the caller's own element.
 */
using System;
using System.Xml;
using System.Collections.Generic;
using System.Threading.Tasks;

using Renmevik.Component.Media;
using Renmevik.Common;
using Renmevik.Component.ReporterLib;

namespace Renmevik.Component.MediaCore
{
    public class SharedCameraImp : BindableObject, ISharedCamera
    {
        const string SHAREDCAMERA_TOP_ELEMENT_NAME = "SharedCamera";
        const string ISFAVORITEFORCAPTURE_ELEMENT_NAME = "IsCaptureFav";
        const string USERLABEL_ELEMENT_NAME = "UserLabel";
        const string ACCESSACCOUNT_ELEMENT_NAME = "AccessAccount";
        const string ACCESSPASSWORD_ELEMENT_NAME = "AccessKey";
        const string ADDRESS_ELEMENT_NAME = "Address";
        const string UNIQUEID_ELEMENT_NAME = "Uniqueid";
        const string ALIVELASTDISCOVERY_ELEMENT_NAME = "AliveAtLastDiscovery" ;

        public SharedCameraImp()
        {
            AliveAtLastDiscovery = true ;
        }

        /// <summary>
        /// Unlike the other two constructors, this one does not set AliveAtLastDiscovery, so it
        /// starts false.
        /// </summary>
        public SharedCameraImp(string uniqueId)
        {
            UniqueId = uniqueId;
        }

        public SharedCameraImp(RTSPFeedImp rtspFeed)
        {
            UniqueId = rtspFeed.UniqueId;
            Address = rtspFeed.Address;
            AccessAccount = rtspFeed.AccessAccount;
            AccessPassword = rtspFeed.AccessPassword;

            UserLabel = rtspFeed.UserLabel;
            // Name has a private setter and is set only here; it is neither written to nor read
            // from XML.
            Name = rtspFeed.Name;

            IsFavoriteForCapture = rtspFeed.IsFavoriteForCapture;

            ComponentLogger = rtspFeed.ComponentLogger;

            AliveAtLastDiscovery = true ;
        }
        #region ICaptureDevice

        public IPCaptureDeviceType IPDeviceType
        {
            get
            {
                return IPCaptureDeviceType.SharedCamera;
            }
        }

        public string UserLabel
        {
            get;
            set;
        }

        public string Name
        {
            get;
            private set;
        }

        public string AccessAccount
        {
            get;
            set;
        }

        public string AccessPassword
        {
            get;
            set;
        }

        public Uri Address
        {
            get;
            set;
        }

        public bool IsFavoriteForCapture
        {
            get;
            set;
        }
        public string UniqueId
        {
            get;
            private set;
        }

        public bool AliveAtLastDiscovery
        {
            get;
            set;
        }

        public async Task<bool> Refresh()
        {
            // Scans for about two seconds; any exception from the scan is swallowed and, like a
            // null result, makes Refresh return false.
            UPnPStreamDiscovery discovery = new UPnPStreamDiscovery();
            IEnumerable<ISharedCamera> discoveredCameras = null;

            try
            {
                discoveredCameras = await discovery.ScanAsync(TimeSpan.FromSeconds(2.01));
            }
            catch { }

            if (discoveredCameras == null)
                return false;

            // Only the first camera with a matching unique id is considered; the result is true
            // only when its address differs and has been copied in, while an unchanged address or
            // no match returns false.
            foreach (ISharedCamera aSharedCamera in discoveredCameras)
            {
                if (aSharedCamera.UniqueId == UniqueId)
                {
                    if (aSharedCamera.Address == Address)
                        return (false);

                    Address = aSharedCamera.Address;
                    return (true);
                }
            }
            return (false);
        }

        public IComponentLogger ComponentLogger
        {
            get ;
            set;
        }

        public string Path
        {
            // Null while no address is set, otherwise the absolute URI text.
            get { return (Address != null ? Address.AbsoluteUri : null); }
        }

        public bool HasVideo
        {
            get { return true; }
        }

        public bool HasAudio
        {
            get { return true; }
        }

        public bool IsFront
        {
            get { return (false); }
        }

        /// <summary>
        /// Matches the same instance, or another SharedCameraImp with an equal address; Uri
        /// equality also treats two null addresses as equal, other device types never match, and
        /// unique ids are not compared.
        /// </summary>
        public bool RefersToSameCaptureDevice(ICaptureDevice captureDevice)
        {
            if (this == captureDevice)
                return true;

            SharedCameraImp otherAsSharedCamera = captureDevice as SharedCameraImp;
            if (otherAsSharedCamera == null)
                return (false);

            return (Address == otherAsSharedCamera.Address);

        }

        public bool SupportsEncodingProfile(IEncodingProfile encodingProfile)
        {
            return (true);
        }

        /// <summary>
        /// UniqueId and AliveAtLastDiscovery on their own do not count as persistable information.
        /// </summary>
        public bool HasPersistableInfo()
        {
            return (IsFavoriteForCapture ||
                   !string.IsNullOrEmpty(UserLabel) ||
                   !string.IsNullOrEmpty(AccessPassword) ||
                   !string.IsNullOrEmpty(AccessAccount) ||
                   Address != null);
        }

        /// <summary>
        /// When not embedded, the reader must be on a SharedCamera start element or an XmlException
        /// is thrown, and an empty one is consumed leaving every property unchanged. When embedded,
        /// the caller has already consumed the enclosing start tag and handles its end tag.
        /// </summary>
        public void ReadXmlEmbedded(XmlReader reader, bool embedded = false)
        {
            if (!embedded)
            {
                if (reader.IsStartElement(SHAREDCAMERA_TOP_ELEMENT_NAME))
                {
                    if (reader.IsEmptyElement)
                    {
                        reader.ReadStartElement();
                        return;
                    }
                    else
                        reader.ReadStartElement();
                }

                else
                    throw new XmlException(string.Format("invalid format: unexpected node {0} in SharedCameraImp.ReadXmlEmbedded", reader.Name));
            }

            // Children may come in any order; a repeated element overwrites the earlier value,
            // unknown elements are skipped with their content, and the loop ends at the first node
            // that is not a start element, normally the closing tag.
            while (true)
            {
                if (reader.IsStartElement(ACCESSACCOUNT_ELEMENT_NAME))
                    AccessAccount = reader.ReadElementContentAsString();

                else if (reader.IsStartElement(USERLABEL_ELEMENT_NAME))
                    UserLabel = reader.ReadElementContentAsString();

                else if (reader.IsStartElement(ACCESSPASSWORD_ELEMENT_NAME))
                    AccessPassword = reader.ReadElementContentAsString();

                else if (reader.IsStartElement(ISFAVORITEFORCAPTURE_ELEMENT_NAME))
                    IsFavoriteForCapture = reader.ReadElementContentAsBoolean();

                else if (reader.IsStartElement(UNIQUEID_ELEMENT_NAME))
                    UniqueId = reader.ReadElementContentAsString();

                else if (reader.IsStartElement(ADDRESS_ELEMENT_NAME))
                {
                    // An address that does not parse as an absolute URI is ignored, leaving the
                    // previous Address in place.
                    Uri deserializedAddress = null;
                    if (Uri.TryCreate(reader.ReadElementContentAsString(), UriKind.Absolute, out deserializedAddress))
                        Address = deserializedAddress;
                }
                else if (reader.IsStartElement(ALIVELASTDISCOVERY_ELEMENT_NAME))
                {
                    AliveAtLastDiscovery = reader.ReadElementContentAsBoolean() ;
                }
                else if (reader.IsStartElement())
                    reader.Skip();

                else
                    break;
            }

            // Consumes the closing SharedCamera tag matching the start tag read above.
            if (!embedded)
                reader.ReadEndElement();
        }

        /// <summary>
        /// Elements are written in a different order from the read loop's checks, which the reader
        /// accepts since it matches children in any order.
        /// </summary>
        public void WriteXml(XmlWriter writer, bool embedded = false)
        {
            if (!embedded)
                writer.WriteStartElement(SHAREDCAMERA_TOP_ELEMENT_NAME);

            // String properties are written only when non-empty, so reading back leaves such a
            // property as it was instead of setting it to empty.
            if(!string.IsNullOrEmpty(UserLabel))
                writer.WriteElementString(USERLABEL_ELEMENT_NAME, UserLabel);

            if(!string.IsNullOrEmpty(AccessAccount))
                writer.WriteElementString(ACCESSACCOUNT_ELEMENT_NAME, AccessAccount);

            if (!string.IsNullOrEmpty(AccessPassword))
                writer.WriteElementString(ACCESSPASSWORD_ELEMENT_NAME, AccessPassword);

            if(!string.IsNullOrEmpty(UniqueId))
                writer.WriteElementString(UNIQUEID_ELEMENT_NAME, UniqueId);

            if (Address != null)
                writer.WriteElementString(ADDRESS_ELEMENT_NAME, Address.AbsoluteUri);

            // The two booleans are always written, so their values always come back on reading.
            writer.WriteStartElement(ISFAVORITEFORCAPTURE_ELEMENT_NAME);
            writer.WriteValue(IsFavoriteForCapture);
            writer.WriteEndElement();

            writer.WriteStartElement(ALIVELASTDISCOVERY_ELEMENT_NAME);
            writer.WriteValue(AliveAtLastDiscovery);
            writer.WriteEndElement();

            if (!embedded)
                writer.WriteEndElement();
        }

        #endregion
    }
}
