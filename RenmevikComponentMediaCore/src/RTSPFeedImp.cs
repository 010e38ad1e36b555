/*
 * Describes one RTSP video source, identified by an absolute URI, together with a user label, a
 * favourite flag and access credentials. It reports video but no audio and accepts every encoding
 * profile. Two feeds count as the same device when their addresses are equal. WriteXml and
 * ReadXmlEmbedded form a pair: with embedded false they write and expect an RTSPFeed wrapper
 * element, and with embedded true the caller handles the enclosing element. Child elements may
 * come in any order, and unknown ones are skipped.
 */
using System;
using System.Xml;
using System.Linq;
using Renmevik.Component.Media;
using Renmevik.Common;
using Renmevik.Component.ReporterLib;

namespace Renmevik.Component.MediaCore
{
    public class RTSPFeedImp : BindableObject, IRTSPFeed
    {
        /// <summary>
        /// Returns the RTSP type
        /// </summary>
        public IPCaptureDeviceType IPDeviceType
        {
            get { return IPCaptureDeviceType.RTSP; }
        }

        public string UserLabel { get; set; }

        public string UniqueId { get; private set; }

        public string Name { get; private set; }
 
        public bool IsFavoriteForCapture { get; set; }

        public string AccessAccount { get; set; }

        public string AccessPassword { get; set; }

        public Uri Address { get; set; }

        public IComponentLogger ComponentLogger { get; set; }

        #region IRTSPFeed Implementation

        #region IVideoCaptureDevice Implementation

        public string Path
        {
            // Null while no Address is set.
            get { return Address?.AbsoluteUri; }
        }

        public bool HasVideo
        {
            get { return true; }
        }

        #endregion

        #region IAudioCaptureDevice Implementation
        public bool HasAudio
        {
            get { return false; }
        }
        #endregion // IAudioCaptureDevice Implementation

        public bool IsFront
        {
            get { return false; }
        }
        #endregion // IRTSPFeed Implementation

        #region ICaptureDevice Implementation

        /// <summary>
        /// Compares with Uri equality, not by UniqueId. Two feeds that both have no Address compare
        /// equal because both values are null.
        /// </summary>
        public bool RefersToSameCaptureDevice(ICaptureDevice captureDevice)
        {
            if (ReferenceEquals(this, captureDevice))
            {
                return true;
            }
            var other = captureDevice as RTSPFeedImp;
            if (other == null)
            {
                return false;
            }

            return (Address == other.Address);
        }

        public bool SupportsEncodingProfile(IEncodingProfile encodingProfile)
        {
            return true;
        }

        /// <summary>
        /// True when any user-set field or the address is present. UniqueId or Name alone does not
        /// count.
        /// </summary>
        public bool HasPersistableInfo()
        {
            return (IsFavoriteForCapture
                || !string.IsNullOrEmpty(UserLabel)
                || !string.IsNullOrEmpty(AccessPassword)
                || !string.IsNullOrEmpty(AccessAccount)
                || (Address != null)
                );
        }
        #endregion // ICaptureDevice Implementation

        #region RTSPFeedImp Interface
        public RTSPFeedImp()
        {
        }

        /// <summary>
        /// The parameterless constructor leaves UniqueId null until XML supplies the Uniqueid
        /// element.
        /// </summary>
        public RTSPFeedImp(string uniqueId)
        {
            UniqueId = uniqueId;
        }

        const string RTSPFEEDTOP_ELEMENT_NAME = "RTSPFeed";
        const string ISFAVORITEFORCAPTURE_ELEMENT_NAME = "IsCaptureFav";
        const string USERLABEL_ELEMENT_NAME = "UserLabel";
        const string ACCESSACCOUNT_ELEMENT_NAME = "AccessAccount";
        /// <summary>
        /// The password is stored under the element name AccessKey, and both reader and writer use
        /// this constant.
        /// </summary>
        const string ACCESSPASSWORD_ELEMENT_NAME = "AccessKey";
        const string ADDRESS_ELEMENT_NAME = "Address";
        const string UNIQUEID_ELEMENT_NAME = "Uniqueid";

        /// <summary>
        /// When not embedded, the reader must sit on an RTSPFeed element, or XmlException is
        /// thrown. An empty &lt;RTSPFeed/&gt; is consumed and leaves every property unchanged.
        /// </summary>
        public void ReadXmlEmbedded(XmlReader reader, bool embedded = false)
        {
            if (!embedded)
            {
                if (reader.IsStartElement(RTSPFEEDTOP_ELEMENT_NAME))
                {
                    if (reader.IsEmptyElement)
                    {
                        reader.ReadStartElement();
                        return;
                    }
                    reader.ReadStartElement();
                }
                else
                {
                    throw new XmlException(string.Format("invalid format: unexpected node {0} in RTSPFeedImp.ReadXmlEmbedded", reader.Name));
                }
            }

            // Each ReadElementContentAs call consumes its whole element, which moves the reader
            // on. Unknown start elements are skipped with their subtrees. The loop ends at the
            // first node that is not a start element, normally the parent's end tag.
            while (true)
            {
                if (reader.IsStartElement(ACCESSACCOUNT_ELEMENT_NAME))
                {
                    AccessAccount = reader.ReadElementContentAsString();
                }
                else if (reader.IsStartElement(USERLABEL_ELEMENT_NAME))
                {
                    UserLabel = reader.ReadElementContentAsString();
                }
                else if (reader.IsStartElement(ACCESSPASSWORD_ELEMENT_NAME))
                {
                    AccessPassword = reader.ReadElementContentAsString();
                }
                else if (reader.IsStartElement(ISFAVORITEFORCAPTURE_ELEMENT_NAME))
                {
                    // Accepts the XML Schema boolean forms "true", "false", "1" and "0". Any other
                    // text throws XmlException.
                    IsFavoriteForCapture = reader.ReadElementContentAsBoolean();
                }
                else if (reader.IsStartElement(UNIQUEID_ELEMENT_NAME))
                {
                    UniqueId = reader.ReadElementContentAsString();
                }
                else if (reader.IsStartElement(ADDRESS_ELEMENT_NAME))
                {
                    // Text that is not an absolute URI is consumed but ignored, so Address keeps
                    // its earlier value.
                    Uri uri = null;
                    if (Uri.TryCreate(reader.ReadElementContentAsString(), UriKind.Absolute, out uri))
                    {
                        Address = uri;
                    }
                }
                else if (reader.IsStartElement())
                {
                    reader.Skip();
                }
                else
                {
                    break;
                }
            }

            if (!embedded)
            {
                // Consumes the closing RTSPFeed tag that matches the start tag read above.
                reader.ReadEndElement();
            }
        }

        /// <summary>
        /// Name is neither written nor read. Empty strings are left out, so on reading they leave
        /// the property unchanged.
        /// </summary>
        public void WriteXml(XmlWriter writer, bool embedded = false)
        {
            if (!embedded)
            {
                writer.WriteStartElement(RTSPFEEDTOP_ELEMENT_NAME);
            }

            if (!string.IsNullOrEmpty(UserLabel))
            {
                writer.WriteElementString(USERLABEL_ELEMENT_NAME, UserLabel);
            }
            if (!string.IsNullOrEmpty(AccessAccount))
            {
                writer.WriteElementString(ACCESSACCOUNT_ELEMENT_NAME, AccessAccount);
            }
            if (!string.IsNullOrEmpty(AccessPassword))
            {
                writer.WriteElementString(ACCESSPASSWORD_ELEMENT_NAME, AccessPassword);
            }
            if (!string.IsNullOrEmpty(UniqueId))
            {
                writer.WriteElementString(UNIQUEID_ELEMENT_NAME, UniqueId);
            }
            if (Address != null)
            {
                // AbsoluteUri gives the absolute form that ReadXmlEmbedded parses back with
                // UriKind.Absolute.
                writer.WriteElementString(ADDRESS_ELEMENT_NAME, Address.AbsoluteUri);
            }
            // The favourite flag is always written, even when false.
            writer.WriteStartElement(ISFAVORITEFORCAPTURE_ELEMENT_NAME);
            // WriteValue writes a bool as "true" or "false", which ReadElementContentAsBoolean
            // reads back.
            writer.WriteValue(this.IsFavoriteForCapture);
            writer.WriteEndElement();

            if (!embedded)
            {
                writer.WriteEndElement();
            }

        }
        #endregion // RTSPFeedImp Interface
    }
}
