// Stand-in for the back-end's static playlists: each a channel's named, ordered list of items,
// each item naming a segment (with its own name). Kept in memory; filled through the admin call.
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
        public List<PlaylistItem> Items { get; set; } = new List<PlaylistItem>();
    }

    public class PlaylistStore
    {
        public StaticPlaylist Add(StaticPlaylist playlist)
        {
            lock (m_lock)
            {
                playlist.Id = m_nextId++;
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
    }
}
