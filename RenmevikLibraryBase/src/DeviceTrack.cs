using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using Renmevik.Library;

namespace Renmevik.Library.Base
{
    /// <summary>
    /// One device track (a camera view) of a scene: the media recorded on it, its offset on the
    /// scene's time line, and its label (the sync tag shown for it). Kind is Guid.Empty for a
    /// video track; a track of another kind gets its content from its Extension (not saved).
    /// </summary>
    public class DeviceTrack : IDeviceTrack
    {
        public int TrackId { get; set; }
        public Guid Kind { get; set; }
        public string Label { get; set; }
        public TimeSpan SynchOffset { get; set; }
        public List<TrimmedMedia> MediaList { get; set; } = new List<TrimmedMedia>();
        public IDeviceTrackExtension Extension { get; set; }

        internal void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("DeviceTrack");
            DocumentXml.Write(writer, "TrackId", TrackId);
            DocumentXml.Write(writer, "Kind", Kind.ToString());
            DocumentXml.Write(writer, "Label", Label);
            DocumentXml.Write(writer, "SynchOffset", SynchOffset.Ticks);
            if (MediaList != null)
            {
                writer.WriteStartElement("MediaList");
                foreach (TrimmedMedia item in MediaList)
                {
                    if (item.Media != null)
                        item.Media.WriteXml(writer);
                }
                writer.WriteEndElement();
            }
            writer.WriteEndElement();
        }

        internal static DeviceTrack FromXml(XElement element, IDocumentDeserializerFactory factory)
        {
            DeviceTrack track = factory.CreateDeviceTrack();
            track.TrackId = DocumentXml.Int(element, "TrackId", 0);
            string kind = DocumentXml.String(element, "Kind");
            track.Kind = kind == null ? Guid.Empty : Guid.Parse(kind);
            track.Label = DocumentXml.String(element, "Label");
            track.SynchOffset = TimeSpan.FromTicks(DocumentXml.Long(element, "SynchOffset", 0));
            XElement medias = element.Element("MediaList");
            if (medias != null)
                track.MediaList = medias.Elements("Media").Select(m => new TrimmedMedia(Media.FromXml(m, factory))).ToList();
            return track;
        }
    }
}
