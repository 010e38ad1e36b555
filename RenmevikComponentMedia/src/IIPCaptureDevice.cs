using System.Xml;
using Renmevik.Component.ReporterLib;

namespace Renmevik.Component.Media
{
    /// <summary>
    /// A network capture device that the enumerator keeps and persists.
    /// </summary>
    public interface IIPCaptureDevice : IVideoAudioCaptureDevice
    {
        IPCaptureDeviceType IPDeviceType { get; }
        string UserLabel { get; set; }
        IComponentLogger ComponentLogger { get; set; }
        bool HasPersistableInfo();
        void ReadXmlEmbedded(XmlReader reader, bool embedded = false);
        void WriteXml(XmlWriter writer, bool embedded = false);
    }
}
