using System;
using System.Linq;
using System.Xml;
using System.Xml.Linq;

namespace Renmevik.Library.Base
{
    /// <summary>
    /// One recording of a document: its device tracks (views), their properties, overlays and
    /// the segments tagged in it. SynchTimeOffset places the scene on the document's time line.
    /// </summary>
    public class Scene
    {
        #region Private Data
        private SegmentList m_segments = new SegmentList();
        #endregion

        #region Properties
        public long Id { get; set; }
        public int ReferenceId { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public KeywordList Keywords { get; set; }
        public TimeSpan SynchTimeOffset { get; set; }
        public DeviceTrackList DeviceTracks { get; set; }
        public DeviceTrackProperties DeviceTrackProperties { get; set; } = new DeviceTrackProperties();
        public System.Collections.Generic.List<GraphicDataOverlay> GraphicDataOverlays { get; } = new System.Collections.Generic.List<GraphicDataOverlay>();

        /// <summary>
        /// The scene list of the document that holds this scene (its Parent is the document);
        /// null until the scene is added to a document.
        /// </summary>
        public SceneList Parent { get; internal set; }

        public SegmentList Segments
        {
            get { return m_segments; }
        }
        #endregion

        #region Methods
        public void AddSegment(Segment segment)
        {
            segment.Scene = this;
            m_segments.Add(segment);
        }

        /// <summary>
        /// Visits this scene, then its track properties, its overlays and its segments.
        /// </summary>
        public void Accept(ILocalVisitor visitor)
        {
            visitor.VisitScene(this);
            if (DeviceTrackProperties != null)
                DeviceTrackProperties.Accept(visitor);
            foreach (GraphicDataOverlay overlay in GraphicDataOverlays.ToList())
                overlay.Accept(visitor);
            foreach (Segment segment in m_segments.ToList())
                segment.Accept(visitor);
        }

        internal void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("Scene");
            DocumentXml.Write(writer, "Id", Id);
            DocumentXml.Write(writer, "ReferenceId", ReferenceId);
            DocumentXml.Write(writer, "Name", Name);
            DocumentXml.Write(writer, "SynchTimeOffset", SynchTimeOffset.Ticks);
            DocumentXml.WriteElement(writer, "Description", Description);
            if (Keywords != null)
                Keywords.WriteXml(writer, "Keywords");
            if (DeviceTracks != null)
            {
                writer.WriteStartElement("DeviceTracks");
                foreach (DeviceTrack track in DeviceTracks)
                    track.WriteXml(writer);
                writer.WriteEndElement();
            }
            if (DeviceTrackProperties != null)
                DeviceTrackProperties.WriteXml(writer, "DeviceTrackProperties");
            foreach (GraphicDataOverlay overlay in GraphicDataOverlays)
                overlay.WriteXml(writer);
            writer.WriteStartElement("Segments");
            foreach (Segment segment in m_segments)
                segment.WriteXml(writer);
            writer.WriteEndElement();
            writer.WriteEndElement();
        }

        internal static Scene FromXml(XElement element)
        {
            Scene scene = new Scene
            {
                Id = DocumentXml.Long(element, "Id", 0),
                ReferenceId = DocumentXml.Int(element, "ReferenceId", 0),
                Name = DocumentXml.String(element, "Name"),
                SynchTimeOffset = TimeSpan.FromTicks(DocumentXml.Long(element, "SynchTimeOffset", 0)),
                Description = DocumentXml.ElementString(element, "Description"),
                Keywords = KeywordList.FromXml(element.Element("Keywords")),
                DeviceTrackProperties = DeviceTrackProperties.FromXml(element.Element("DeviceTrackProperties")),
            };
            XElement tracks = element.Element("DeviceTracks");
            if (tracks != null)
            {
                scene.DeviceTracks = new DeviceTrackList();
                scene.DeviceTracks.AddRange(tracks.Elements("DeviceTrack").Select(DeviceTrack.FromXml));
            }
            scene.GraphicDataOverlays.AddRange(element.Elements("GraphicDataOverlay").Select(GraphicDataOverlay.FromXml));
            XElement segments = element.Element("Segments");
            if (segments != null)
            {
                foreach (XElement segment in segments.Elements("Segment"))
                    scene.AddSegment(Segment.FromXml(segment));
            }
            return scene;
        }
        #endregion
    }
}
