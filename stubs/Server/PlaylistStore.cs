// Stand-in for the back-end's playlists: static ones (each a channel's named, ordered list of
// items, each item naming a segment, with its own name) and smart ones (a channel's named saved
// segment search: where, the text and the order). Kept in memory; filled through the admin calls.
using System;
using System.Collections.Generic;
using System.Linq;

namespace BackEndServer
{
    public class PlaylistItem
    {
        public long Id { get; set; }
        public string Name { get; set; }
        public long SegmentId { get; set; }
    }

    public class StaticPlaylist
    {
        public long Id { get; set; }
        public long ChannelId { get; set; }
        public string Name { get; set; }
        /// <summary>When it was made (the admin call's, else the time it was added).</summary>
        public DateTime CreationDate { get; set; }
        public List<PlaylistItem> Items { get; set; } = new List<PlaylistItem>();
    }

    public class SmartPlaylist
    {
        public long Id { get; set; }
        public long ChannelId { get; set; }
        /// <summary>0: the whole channel.</summary>
        public long CollectionId { get; set; }
        public string Name { get; set; }
        public string Text { get; set; }
        public DateTime CreationDate { get; set; }
        public int SortOrder { get; set; }
        public bool IsAscending { get; set; }
        public int MaxResultItemCount { get; set; }
    }

    public class PlaylistStore
    {
        public SmartPlaylist Add(SmartPlaylist playlist)
        {
            lock (m_lock)
            {
                playlist.Id = m_nextId++;
                if (playlist.CreationDate == default)
                    playlist.CreationDate = DateTime.UtcNow;
                m_smartPlaylists[playlist.Id] = playlist;
                return playlist;
            }
        }

        public SmartPlaylist FindSmart(long id)
        {
            lock (m_lock)
                return m_smartPlaylists.TryGetValue(id, out SmartPlaylist playlist) ? playlist : null;
        }

        /// <summary>Every playlist (static and smart, a static one with its number of items), in the order of creation.</summary>
        public List<(long Id, long ChannelId, string Name, bool IsSmart, DateTime CreationDate, int ItemCount)> All()
        {
            lock (m_lock)
                return m_playlists.Values.Select(p => (p.Id, p.ChannelId, p.Name, false, p.CreationDate, p.Items.Count))
                    .Concat(m_smartPlaylists.Values.Select(p => (p.Id, p.ChannelId, p.Name, true, p.CreationDate, 0)))
                    .OrderBy(p => p.Id).ToList();
        }

        public StaticPlaylist Add(StaticPlaylist playlist)
        {
            lock (m_lock)
            {
                playlist.Id = m_nextId++;
                if (playlist.CreationDate == default)
                    playlist.CreationDate = DateTime.UtcNow;
                foreach (PlaylistItem item in playlist.Items)
                    item.Id = m_nextId++;
                m_playlists[playlist.Id] = playlist;
                return playlist;
            }
        }

        public StaticPlaylist Find(long id)
        {
            lock (m_lock)
                return m_playlists.TryGetValue(id, out StaticPlaylist playlist) ? playlist : null;
        }

        private readonly object m_lock = new object();
        // Playlist ids are kept apart from the content's.
        private long m_nextId = 1000000;
        private readonly Dictionary<long, StaticPlaylist> m_playlists = new Dictionary<long, StaticPlaylist>();
        private readonly Dictionary<long, SmartPlaylist> m_smartPlaylists = new Dictionary<long, SmartPlaylist>();
    }
}
