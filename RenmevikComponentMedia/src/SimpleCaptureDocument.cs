/*
 * Builds a capture document from one capture device, an optional data capture device and a single
 * output node, and exposes the devices and the node as read-only lists.
 */
using System.Collections.Generic;

namespace Renmevik.Component.Media
{
    public class SimpleCaptureDocument : ICaptureDocument
    {
        public SimpleCaptureDocument(ICaptureDevice captureDevice, IDataCaptureDevice dataCaptureDevice, ICaptureDocumentOutputNode captureDocumentOutputNode)
        {
            m_captureDevices = new List<ICaptureDevice>{captureDevice};
            if (dataCaptureDevice != null)
            {
                // A non-null data device is appended after the main device; the explicit cast
                // throws InvalidCastException if the object does not implement ICaptureDevice.
                m_captureDevices.Add((ICaptureDevice)dataCaptureDevice);
            }
            // The read-only wrappers make Add or Remove through the properties throw
            // NotSupportedException.
            m_captureDevices = m_captureDevices.AsReadOnly();
            m_captureDocumentOutputNodes = new List<ICaptureDocumentOutputNode>{captureDocumentOutputNode};
            m_captureDocumentOutputNodes = m_captureDocumentOutputNodes.AsReadOnly();
        }

        public IList<ICaptureDevice> CaptureDevices
        {
            get { return m_captureDevices; }
        }

        public IList<ICaptureDocumentOutputNode> CaptureDocumentOutputNodes
        {
            get { return m_captureDocumentOutputNodes; }
        }

        private IList<ICaptureDevice> m_captureDevices;
        private IList<ICaptureDocumentOutputNode> m_captureDocumentOutputNodes;
    }
}
