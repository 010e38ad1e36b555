using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;

namespace Renmevik.Library.Base
{
    /// <summary>
    /// A recorded match: its media, its scenes (whose device tracks refer to the media), the
    /// segments tagged in them, keywords and attached files. It is saved and loaded as XML
    /// (WriteXml / ReadXml), reading its elements through an IElementFactory; paths
    /// of its media may be relative to MediaRootDir locally and to MediaRootDirRemote on the
    /// server.
    /// </summary>
    public class Document : IDocument
    {
        public enum KindEnum
        {
            Match = 0,
            Trailer = 1
        }

        #region Private Data
        private const string ROOT_ELEMENT = "Document";
        private readonly IElementFactory m_factory;
        private readonly SceneList m_scenes;
        private readonly SegmentList m_segments = new SegmentList();
        private readonly List<Media> m_medias = new List<Media>();
        #endregion

        #region Constructors
        public Document() : this(new PlainElementFactory()) { }

        public Document(IElementFactory factory)
        {
            m_factory = factory;
            m_scenes = new SceneList(this);
            Uuid = Guid.NewGuid();
            RemoteDBId = -1L;
        }
        #endregion

        #region Properties
        public long Id { get; set; }
        public Guid Uuid { get; set; }
        /// <summary>
        /// Id of the document on the server; -1 while it has never been uploaded.
        /// </summary>
        public long RemoteDBId { get; set; }
        public KindEnum Kind { get; set; }
        public string Name { get; set; }
        public string CommentDescription { get; set; }
        public KeywordList Keywords { get; set; }
        public string Thumbnail { get; set; }
        public string ThumbnailRemote { get; set; }
        public string MediaRootDir { get; set; }
        public string MediaRootDirRemote { get; set; }
        public DateTime ModifiedDate { get; set; }
        public long OveralMediaSizeInBytes { get; set; }
        public FileDescriptionList AttachedFileList { get; set; }

        /// <summary>
        /// The media files of the document; the device tracks of its scenes refer to them.
        /// </summary>
        public List<Media> Medias
        {
            get { return m_medias; }
        }

        /// <summary>
        /// The segments of all scenes; each names its scene.
        /// </summary>
        public SegmentList Segments
        {
            get { return m_segments; }
        }

        public SceneList Scenes
        {
            get { return m_scenes; }
        }
        #endregion

        #region Methods
        public void AddScene(Scene scene)
        {
            scene.Parent = m_scenes;
            m_scenes.Add(scene);
        }

        /// <summary>
        /// Visits the document, then its attached files, its media (those of Medias, then those
        /// its scenes' device tracks hold in place), its scenes and its segments (see ILocalVisitor).
        /// Each list is copied before it is walked, so a visitor may change it.
        /// </summary>
        public void Accept(ILocalVisitor visitor)
        {
            visitor.VisitDocument(this);
            if (AttachedFileList != null)
            {
                foreach (FileDescriptionItem item in AttachedFileList.ToList())
                    item.Accept(visitor);
            }
            IEnumerable<Media> trackMedias = m_scenes.Where(s => s.DeviceTracks != null).SelectMany(s => s.DeviceTracks)
                .Where(t => t.MediaList != null).SelectMany(t => t.MediaList).Where(m => m != null && m.Media != null).Select(m => m.Media);
            foreach (Media media in m_medias.Concat(trackMedias).Distinct().ToList())
                media.Accept(visitor);
            foreach (Scene scene in m_scenes.ToList())
                scene.Accept(visitor);
            foreach (Segment segment in m_segments.ToList())
                segment.Accept(visitor);
        }

        /// <summary>
        /// Makes target an independent copy of this document (through its saved form).
        /// </summary>
        public void DeepCopyTo(Document target)
        {
            StringWriter text = new StringWriter();
            using (XmlWriter writer = XmlWriter.Create(text))
                WriteXml(writer);
            using (XmlReader reader = XmlReader.Create(new StringReader(text.ToString())))
                target.ReadXml(reader);
        }
        #endregion

        #region XML
        /// <summary>
        /// Writes the whole document as one Document element.
        /// </summary>
        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement(ROOT_ELEMENT);
            DocumentXml.Write(writer, "Id", Id);
            DocumentXml.Write(writer, "Uuid", Uuid.ToString());
            DocumentXml.Write(writer, "RemoteDBId", RemoteDBId);
            DocumentXml.Write(writer, "Kind", Kind.ToString());
            DocumentXml.Write(writer, "Name", Name);
            DocumentXml.Write(writer, "Thumbnail", Thumbnail);
            DocumentXml.Write(writer, "ThumbnailRemote", ThumbnailRemote);
            DocumentXml.Write(writer, "MediaRootDir", MediaRootDir);
            DocumentXml.Write(writer, "MediaRootDirRemote", MediaRootDirRemote);
            DocumentXml.Write(writer, "ModifiedDate", ModifiedDate);
            DocumentXml.Write(writer, "OveralMediaSizeInBytes", OveralMediaSizeInBytes);
            DocumentXml.WriteElement(writer, "CommentDescription", CommentDescription);
            if (Keywords != null)
                Keywords.WriteXml(writer, "Keywords");
            if (AttachedFileList != null)
            {
                writer.WriteStartElement("AttachedFiles");
                foreach (FileDescriptionItem item in AttachedFileList)
                    item.WriteXml(writer);
                writer.WriteEndElement();
            }
            writer.WriteStartElement("Medias");
            foreach (Media media in m_medias)
                media.WriteXml(writer);
            writer.WriteEndElement();
            writer.WriteStartElement("Scenes");
            foreach (Scene scene in m_scenes)
                scene.WriteXml(writer, m_medias);
            writer.WriteEndElement();
            writer.WriteStartElement("Segments");
            foreach (Segment segment in m_segments)
                segment.WriteXml(writer, m_scenes.IndexOf(segment.Scene));
            writer.WriteEndElement();
            writer.WriteEndElement();
        }

        /// <summary>
        /// Replaces the content of this document by the Document element the reader is on (or
        /// the first one after it). Throws XmlException when there is none.
        /// </summary>
        public void ReadXml(XmlReader reader)
        {
            XElement root = DocumentXml.LoadRoot(reader, ROOT_ELEMENT);

            Id = DocumentXml.Long(root, "Id", 0);
            string uuid = DocumentXml.String(root, "Uuid");
            Uuid = uuid == null ? Guid.Empty : Guid.Parse(uuid);
            RemoteDBId = DocumentXml.Long(root, "RemoteDBId", -1L);
            Kind = DocumentXml.Enum(root, "Kind", KindEnum.Match);
            Name = DocumentXml.String(root, "Name");
            Thumbnail = DocumentXml.String(root, "Thumbnail");
            ThumbnailRemote = DocumentXml.String(root, "ThumbnailRemote");
            MediaRootDir = DocumentXml.String(root, "MediaRootDir");
            MediaRootDirRemote = DocumentXml.String(root, "MediaRootDirRemote");
            ModifiedDate = DocumentXml.Date(root, "ModifiedDate");
            OveralMediaSizeInBytes = DocumentXml.Long(root, "OveralMediaSizeInBytes", 0);
            CommentDescription = DocumentXml.ElementString(root, "CommentDescription");
            Keywords = KeywordList.FromXml(root.Element("Keywords"));

            XElement files = root.Element("AttachedFiles");
            AttachedFileList = null;
            if (files != null)
            {
                AttachedFileList = new FileDescriptionList();
                AttachedFileList.AddRange(files.Elements("File").Select(f => FileDescriptionItem.FromXml(f, m_factory)));
            }

            m_medias.Clear();
            XElement medias = root.Element("Medias");
            if (medias != null)
                m_medias.AddRange(medias.Elements("Media").Select(m => Media.FromXml(m, m_factory)));

            m_scenes.Clear();
            XElement scenes = root.Element("Scenes");
            if (scenes != null)
            {
                foreach (XElement scene in scenes.Elements("Scene"))
                    AddScene(Scene.FromXml(scene, m_factory, m_medias));
            }

            m_segments.Clear();
            XElement segments = root.Element("Segments");
            if (segments != null)
                m_segments.AddRange(segments.Elements("Segment").Select(e => Segment.FromXml(e, m_factory, m_scenes)));
        }
        #endregion
    }
}
