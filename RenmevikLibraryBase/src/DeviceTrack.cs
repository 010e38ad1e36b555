using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using Renmevik.Library;

namespace Renmevik.Library.Base
{
    /// <summary>
    /// One device track (a camera view) of a scene: the media recorded on it (media of the
    /// document's Medias), its offset on the
    /// scene's time line, and its label (the sync tag shown for it). Kind is Guid.Empty for a
    /// video track; a track of another kind gets its content from its Extension (not saved).
    /// </summary>
    public class DeviceTrack : IDeviceTrack
    {
        public int TrackId { get; set; }
        public int ReferenceId { get; set; }
        public Guid Kind { get; set; }
        public string Label { get; set; }
        public TimeSpan SynchOffset { get; set; }
        public List<TrimmedMedia> MediaList { get; set; } = new List<TrimmedMedia>();
        public IDeviceTrackExtension Extension { get; set; }

        /// <summary>
        /// A media of the document is written as its index in medias; any other one is written
        /// in place.
        /// </summary>
        internal void WriteXml(XmlWriter writer, List<Media> medias)
        {
            writer.WriteStartElement("DeviceTrack");
            DocumentXml.Write(writer, "TrackId", TrackId);
            DocumentXml.Write(writer, "ReferenceId", ReferenceId);
            DocumentXml.Write(writer, "Kind", Kind.ToString());
            DocumentXml.Write(writer, "Label", Label);
            DocumentXml.Write(writer, "SynchOffset", SynchOffset.Ticks);
            if (MediaList != null)
            {
                writer.WriteStartElement("MediaList");
                foreach (TrimmedMedia item in MediaList)
                {
                    writer.WriteStartElement("TrimmedMedia");
                    int index = medias.IndexOf(item.Media);
                    if (index >= 0)
                        DocumentXml.Write(writer, "MediaIndex", index);
                    else if (item.Media != null)
                        item.Media.WriteXml(writer);
                    writer.WriteEndElement();
                }
                writer.WriteEndElement();
            }
            writer.WriteEndElement();
        }

        internal static DeviceTrack FromXml(XElement element, IElementFactory factory, List<Media> medias)
        {
            string kind = DocumentXml.String(element, "Kind");
            DeviceTrack track = factory.CreateDeviceTrack(kind == null ? Guid.Empty : Guid.Parse(kind));
            track.TrackId = DocumentXml.Int(element, "TrackId", 0);
            track.ReferenceId = DocumentXml.Int(element, "ReferenceId", 0);
            track.Label = DocumentXml.String(element, "Label");
            track.SynchOffset = TimeSpan.FromTicks(DocumentXml.Long(element, "SynchOffset", 0));
            XElement mediaList = element.Element("MediaList");
            if (mediaList != null)
            {
                track.MediaList = new List<TrimmedMedia>();
                foreach (XElement item in mediaList.Elements("TrimmedMedia"))
                {
                    TrimmedMedia trimmed = factory.CreateTrimmedMedia();
                    trimmed.Media = ReadMedia(item, factory, medias);
                    track.MediaList.Add(trimmed);
                }
            }
            return track;
        }

        private static Media ReadMedia(XElement element, IElementFactory factory, List<Media> medias)
        {
            int index = DocumentXml.Int(element, "MediaIndex", -1);
            if (index >= 0 && index < medias.Count)
                return medias[index];
            XElement media = element.Element("Media");
            return media == null ? null : Media.FromXml(media, factory);
        }
    }
}
