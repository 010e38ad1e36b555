using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Linq;

namespace Renmevik.Library.Base
{
    /// <summary>
    /// One recording of a document: its device tracks (views, each with its media), their
    /// properties and the overlays shown over it. SynchTimeOffset places the scene on the
    /// document's time line. The segments tagged in it are kept in Document.Segments.
    /// </summary>
    public class Scene
    {
        #region Properties
        public long Id { get; set; }
        public int ReferenceId { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public KeywordList Keywords { get; set; }
        public TimeSpan SynchTimeOffset { get; set; }
        public DeviceTrackList DeviceTracks { get; set; }
        public DeviceTrackProperties DeviceTrackProperties { get; set; } = new DeviceTrackProperties();
        public List<GraphicDataOverlay> GraphicDataOverlays { get; } = new List<GraphicDataOverlay>();

        /// <summary>
        /// The scene list of the document that holds this scene (its Parent is the document);
        /// null until the scene is added to a document.
        /// </summary>
        public SceneList Parent { get; internal set; }
        #endregion

        #region Methods
        /// <summary>
        /// Visits this scene, then its track properties and its overlays.
        /// </summary>
        public void Accept(ILocalVisitor visitor)
        {
            visitor.VisitScene(this);
            if (DeviceTrackProperties != null)
                DeviceTrackProperties.Accept(visitor);
            foreach (GraphicDataOverlay overlay in GraphicDataOverlays.ToList())
                overlay.Accept(visitor);
        }

        internal void WriteXml(XmlWriter writer, List<Media> medias)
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
                    track.WriteXml(writer, medias);
                writer.WriteEndElement();
            }
            if (DeviceTrackProperties != null)
                DeviceTrackProperties.WriteXml(writer, "DeviceTrackProperties");
            foreach (GraphicDataOverlay overlay in GraphicDataOverlays)
                overlay.WriteXml(writer);
            writer.WriteEndElement();
        }

        internal static Scene FromXml(XElement element, IElementFactory factory, List<Media> medias)
        {
            Scene scene = factory.CreateScene();
            scene.Id = DocumentXml.Long(element, "Id", 0);
            scene.ReferenceId = DocumentXml.Int(element, "ReferenceId", 0);
            scene.Name = DocumentXml.String(element, "Name");
            scene.SynchTimeOffset = TimeSpan.FromTicks(DocumentXml.Long(element, "SynchTimeOffset", 0));
            scene.Description = DocumentXml.ElementString(element, "Description");
            scene.Keywords = KeywordList.FromXml(element.Element("Keywords"));
            scene.DeviceTrackProperties = DeviceTrackProperties.FromXml(element.Element("DeviceTrackProperties"), factory);
            XElement tracks = element.Element("DeviceTracks");
            if (tracks != null)
            {
                scene.DeviceTracks = new DeviceTrackList();
                scene.DeviceTracks.AddRange(tracks.Elements("DeviceTrack").Select(t => DeviceTrack.FromXml(t, factory, medias)));
            }
            scene.GraphicDataOverlays.AddRange(element.Elements("GraphicDataOverlay").Select(o => GraphicDataOverlay.FromXml(o, factory)));
            return scene;
        }
        #endregion
    }
}
