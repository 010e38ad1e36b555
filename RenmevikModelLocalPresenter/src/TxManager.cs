using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using Renmevik.Component.ReporterLib;
using Renmevik.Library.Base;

namespace Renmevik.Model.LocalPresenter
{
    /// <summary>
    /// The local library store: where the media of the local matches live (MediaBasePath) and
    /// where each local match document is kept, one XML file per match under LibraryPath, with
    /// the account the library belongs to.
    /// </summary>
    public class TxManager
    {
        #region Constants
        private const string MATCH_ELEMENT_NAME = "LocalMatch";
        private const string MEDIA_ARE_LOCAL_ATTRIBUTE_NAME = "MediaAreLocal";
        #endregion

        #region Fields
        private static readonly TxManager s_instance = new TxManager();
        private readonly object m_lock = new object();
        private long m_lastMatchId;
        private string m_lastMatchIdLibraryPath;
        private string m_libraryPath;
        #endregion

        #region Properties
        public static TxManager Instance
        {
            get { return s_instance; }
        }

        /// <summary>
        /// The folder that the media root folders of the local matches are relative to.
        /// </summary>
        public string MediaBasePath { get; set; }

        /// <summary>
        /// The folder that holds the match documents; MediaBasePath unless set.
        /// </summary>
        public string LibraryPath
        {
            get { return m_libraryPath ?? MediaBasePath; }
            set { m_libraryPath = value; }
        }

        public long AccountId { get; set; }

        public long PersonalChannelId { get; set; }

        public IComponentLogger ComponentLogger { get; set; }

        public Renmevik.Model.Session.IMediaManager MediaManager { get; set; }

        /// <summary>
        /// The library session whose element factory makes the elements added to local scenes and
        /// reads the stored matches (the application sets it to its local presenter context's).
        /// </summary>
        public Renmevik.Model.Session.ILibrarySession LibrarySession { get; set; }
        #endregion

        #region Methods
        /// <summary>
        /// Opens the store for a run of changes (a synchronization): makes sure its folder exists.
        /// </summary>
        public void StartSession()
        {
            Directory.CreateDirectory(LibraryPath);
        }

        /// <summary>
        /// Marks a change of the match: its document counts as modified now (saved by the
        /// match's UpdateDB).
        /// </summary>
        public void IsDirty(PIMatch match, DBChange change)
        {
            match.Match.ModifiedDate = DateTime.UtcNow;
        }

        public bool MatchExists(long matchId)
        {
            return File.Exists(GetMatchFilePath(matchId));
        }

        /// <summary>
        /// Reads a match document and its MediaAreLocal flag back from the store (its elements
        /// through the library session's factory, when one is set); null when the store has no
        /// such match.
        /// </summary>
        public Document LoadMatch(long matchId, out bool mediaAreLocal)
        {
            mediaAreLocal = false;
            string path = GetMatchFilePath(matchId);
            lock (m_lock)
            {
                if (!File.Exists(path))
                {
                    return null;
                }

                using (XmlReader reader = XmlReader.Create(path))
                {
                    reader.MoveToContent();
                    mediaAreLocal = String.Equals(reader.GetAttribute(MEDIA_ARE_LOCAL_ATTRIBUTE_NAME), "true", StringComparison.Ordinal);
                    reader.ReadToDescendant("Document");
                    Document document = LibrarySession == null ? new Document() : LibrarySession.Factory.CreateDocument();
                    using (XmlReader documentReader = reader.ReadSubtree())
                    {
                        document.ReadXml(documentReader);
                    }
                    return document;
                }
            }
        }

        /// <summary>
        /// Writes a match document and its MediaAreLocal flag to the store, replacing what was
        /// kept for the match.
        /// </summary>
        public void SaveMatch(Document document, bool mediaAreLocal)
        {
            string path = GetMatchFilePath(document.Id);
            lock (m_lock)
            {
                Directory.CreateDirectory(LibraryPath);
                string temporaryPath = path + ".tmp";
                XmlWriterSettings settings = new XmlWriterSettings() { Indent = true };
                using (XmlWriter writer = XmlWriter.Create(temporaryPath, settings))
                {
                    writer.WriteStartElement(MATCH_ELEMENT_NAME);
                    writer.WriteAttributeString(MEDIA_ARE_LOCAL_ATTRIBUTE_NAME, mediaAreLocal ? "true" : "false");
                    document.WriteXml(writer);
                    writer.WriteEndElement();
                }
                File.Move(temporaryPath, path, true);
            }
            LogHelper.LogInfo(ComponentLogger, String.Format("TxManager: match {0} saved", document.Id));
        }

        /// <summary>
        /// The ids of the matches the store holds.
        /// </summary>
        public List<long> GetMatchIds()
        {
            List<long> ids = new List<long>();
            lock (m_lock)
            {
                if (String.IsNullOrEmpty(LibraryPath) || !Directory.Exists(LibraryPath))
                {
                    return ids;
                }
                foreach (string path in Directory.EnumerateFiles(LibraryPath, "match*.xml"))
                {
                    long id;
                    if (Int64.TryParse(Path.GetFileNameWithoutExtension(path).Substring("match".Length), out id))
                    {
                        ids.Add(id);
                    }
                }
            }
            return ids;
        }

        /// <summary>
        /// An id that no match of the store has: one more than the highest, and than any id handed
        /// out before in this library (a match is saved only at its first UpdateDB, so matches
        /// made together would otherwise get the same id).
        /// </summary>
        public long CreateMatchId()
        {
            lock (m_lock)
            {
                List<long> ids = GetMatchIds();
                long next = ids.Count == 0 ? 1 : ids.Max() + 1;
                if (m_lastMatchIdLibraryPath == LibraryPath && m_lastMatchId >= next)
                    next = m_lastMatchId + 1;
                m_lastMatchId = next;
                m_lastMatchIdLibraryPath = LibraryPath;
                return next;
            }
        }

        /// <summary>
        /// The local collections, as the store keeps them (collections.xml under LibraryPath).
        /// </summary>
        public List<LocalCollectionRecord> LoadCollections()
        {
            string path = GetCollectionsFilePath();
            lock (m_lock)
            {
                if (!File.Exists(path))
                {
                    return new List<LocalCollectionRecord>();
                }
                return XElement.Load(path).Elements("Collection").Select(element => new LocalCollectionRecord()
                {
                    Id = (long)element.Attribute("Id"),
                    RemoteDBId = (long)element.Attribute("RemoteDBId"),
                    Name = (string)element.Element("Name"),
                    Description = (string)element.Element("Description"),
                    MatchIds = element.Elements("Match").Select(match => (long)match).ToList()
                }).ToList();
            }
        }

        /// <summary>
        /// Adds the collection to the store, or replaces the one of the same id.
        /// </summary>
        public void SaveCollection(LocalCollectionRecord collection)
        {
            lock (m_lock)
            {
                List<LocalCollectionRecord> collections = LoadCollections();
                collections.RemoveAll(c => c.Id == collection.Id);
                collections.Add(collection);
                WriteCollections(collections);
            }
        }

        public void DeleteCollection(long collectionId)
        {
            lock (m_lock)
            {
                List<LocalCollectionRecord> collections = LoadCollections();
                collections.RemoveAll(c => c.Id == collectionId);
                WriteCollections(collections);
            }
        }

        private void WriteCollections(List<LocalCollectionRecord> collections)
        {
            Directory.CreateDirectory(LibraryPath);
            new XElement("Collections", collections.Select(c => new XElement("Collection",
                new XAttribute("Id", c.Id),
                new XAttribute("RemoteDBId", c.RemoteDBId),
                new XElement("Name", c.Name ?? String.Empty),
                new XElement("Description", c.Description ?? String.Empty),
                c.MatchIds.Select(id => new XElement("Match", id))))).Save(GetCollectionsFilePath());
        }

        private string GetCollectionsFilePath()
        {
            return Path.Combine(LibraryPath ?? String.Empty, "collections.xml");
        }

        public void DeleteMatch(long matchId)
        {
            lock (m_lock)
            {
                File.Delete(GetMatchFilePath(matchId));
            }
        }

        private string GetMatchFilePath(long matchId)
        {
            if (String.IsNullOrEmpty(LibraryPath))
            {
                throw new InvalidOperationException("TxManager: no library path set");
            }
            return Path.Combine(LibraryPath, String.Format("match{0}.xml", matchId));
        }
        #endregion
    }
}
