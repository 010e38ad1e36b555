// Stand-in for the back-end's synchronization data: the collections and documents that devices
// keep in step with a channel, each with the time of its last change (the device's, as it sends
// it) and whether it was deleted, documents with their XML form and collections; the uploader
// settings of each channel. Kept in memory; ids come from the ContentStore, where synchronized
// collections and documents are added as collections and matches.
using System;
using System.Collections.Generic;
using System.Linq;

namespace BackEndServer
{
    public class SynchCollection
    {
        public long Id { get; set; }
        public long ChannelId { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public DateTime ModifiedUTC { get; set; }
        public bool IsDeleted { get; set; }
    }

    public class SynchDocument
    {
        public long Id { get; set; }
        public long ChannelId { get; set; }
        public string SerializedDocument { get; set; }
        public List<long> CollectionIds { get; set; } = new List<long>();
        public DateTime ModifiedUTC { get; set; }
        public bool IsDeleted { get; set; }
        /// <summary>Published into a collection that is not synchronized.</summary>
        public bool IsPublished { get; set; }
    }

    public record UploaderSettingsData(int VideoWidth, int VideoHeight, int VideoKbps, int AudioKbps, int ImageMaxSize,
                                       int ThumbnailWidth, int ThumbnailHeight, double ThumbnailQuality);

    public class SynchStore
    {
        public static readonly UploaderSettingsData DefaultUploaderSettings = new UploaderSettingsData(1280, 720, 2500, 128, 1920, 320, 180, 0.8);

        public void Add(SynchCollection collection)
        {
            lock (m_lock)
                m_collections[collection.Id] = collection;
        }

        public void Add(SynchDocument document)
        {
            lock (m_lock)
                m_documents[document.Id] = document;
        }

        public SynchCollection FindCollection(long id)
        {
            lock (m_lock)
                return m_collections.TryGetValue(id, out SynchCollection collection) ? collection : null;
        }

        public SynchDocument FindDocument(long id)
        {
            lock (m_lock)
                return m_documents.TryGetValue(id, out SynchDocument document) ? document : null;
        }

        public List<SynchCollection> CollectionsOf(long channelId)
        {
            lock (m_lock)
                return m_collections.Values.Where(c => c.ChannelId == channelId).OrderBy(c => c.Id).ToList();
        }

        public List<SynchDocument> DocumentsOf(long channelId)
        {
            lock (m_lock)
                return m_documents.Values.Where(d => d.ChannelId == channelId).OrderBy(d => d.Id).ToList();
        }

        public UploaderSettingsData UploaderSettingsOf(long channelId)
        {
            lock (m_lock)
                return m_uploaderSettings.TryGetValue(channelId, out UploaderSettingsData settings) ? settings : DefaultUploaderSettings;
        }

        public void SetUploaderSettings(long channelId, UploaderSettingsData settings)
        {
            lock (m_lock)
                m_uploaderSettings[channelId] = settings;
        }

        /// <summary>Runs an update of the store's items as one step.</summary>
        public T Change<T>(Func<T> change)
        {
            lock (m_lock)
                return change();
        }

        private readonly object m_lock = new object();
        private readonly Dictionary<long, SynchCollection> m_collections = new Dictionary<long, SynchCollection>();
        private readonly Dictionary<long, SynchDocument> m_documents = new Dictionary<long, SynchDocument>();
        private readonly Dictionary<long, UploaderSettingsData> m_uploaderSettings = new Dictionary<long, UploaderSettingsData>();
    }
}
