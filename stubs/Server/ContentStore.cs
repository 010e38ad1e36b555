// Stand-in for the back-end's content data: channels (each account has its personal one) with
// their subscription, collections, matches, the files attached to matches and each account's
// favorites. Kept in memory; filled through the admin calls.
using System;
using System.Collections.Generic;
using System.Linq;

namespace BackEndServer
{
    /// <summary>
    /// Holds channels, collections, matches and their scenes and segments in dictionaries under one
    /// lock. A single counter supplies the ids for all of them, except a channel that already
    /// arrives with an id. Adding a match, or setting its scenes, numbers each scene and segment
    /// and indexes them back to their match and scene; FindScene and FindSegment resolve ids
    /// through these indexes, and SetScenes removes the old scenes from the indexes first. IsOwner
    /// and CanRead compare a channel's owner id with the account's, and CanRead also admits any
    /// public collection. Favorites keeps a list of match ids for each account, created the first
    /// time it is read, and SetFavorite moves a match it marks as a favorite to the end of that
    /// list.
    /// </summary>
    public class Channel
    {
        public long Id { get; set; }
        public int OwnerAccountId { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        /// <summary>End of the channel's subscription; null: none.</summary>
        public DateTime? SubscriptionEndUtc { get; set; }
        public long MaximalQuotaInMB { get; set; }
        public long CurrentQuotaInMB { get; set; }
    }

    public class Collection
    {
        public long Id { get; set; }
        public long ChannelId { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public bool IsPublic { get; set; }
        public List<long> PromotedMatchIds { get; } = new List<long>();
    }

    public class AttachedFile
    {
        public string DirectUrl { get; set; }
        public string OriginalFilename { get; set; }
    }

    public class Segment
    {
        public long Id { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public long CueIn { get; set; }
        public long CueOut { get; set; }
        /// <summary>A segment made to carry an annotation rather than a tagged action.</summary>
        public bool IsAnnotation { get; set; }
        /// <summary>The segment's keywords, each a path of components (category, value).</summary>
        public List<List<string>> Keywords { get; set; } = new List<List<string>>();
    }

    public class Scene
    {
        public long Id { get; set; }
        public string MediaPath { get; set; }
        public long CueIn { get; set; }
        public long CueOut { get; set; }
        public List<Segment> Segments { get; set; } = new List<Segment>();
    }

    public class Match
    {
        public long Id { get; set; }
        public long ChannelId { get; set; }
        public long CollectionId { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public DateTime Date { get; set; }
        public int ViewCount { get; set; }
        /// <summary>The match's keywords, each a path of components (category, value).</summary>
        public List<List<string>> Keywords { get; set; } = new List<List<string>>();
        public List<AttachedFile> AttachedFiles { get; } = new List<AttachedFile>();
        public List<Scene> Scenes { get; } = new List<Scene>();
    }

    public class ContentStore
    {
        public Channel AddChannel(Channel channel)
        {
            lock (m_lock)
            {
                if (channel.Id == 0)
                    channel.Id = m_nextId++;
                m_channels[channel.Id] = channel;
                return channel;
            }
        }

        public Collection AddCollection(Collection collection)
        {
            lock (m_lock)
            {
                collection.Id = m_nextId++;
                m_collections[collection.Id] = collection;
                return collection;
            }
        }

        public Match AddMatch(Match match)
        {
            lock (m_lock)
            {
                match.Id = m_nextId++;
                m_matches[match.Id] = match;
                AddScenes(match);
                return match;
            }
        }

        /// <summary>Gives the match these scenes (with their segments) in place of its own.</summary>
        public void SetScenes(Match match, List<Scene> scenes)
        {
            lock (m_lock)
            {
                RemoveScenes(match);
                match.Scenes.Clear();
                match.Scenes.AddRange(scenes);
                AddScenes(match);
            }
        }

        public Channel FindChannel(long id)
        {
            lock (m_lock)
                return m_channels.TryGetValue(id, out Channel channel) ? channel : null;
        }

        public Collection FindCollection(long channelId, long id)
        {
            lock (m_lock)
                return m_collections.TryGetValue(id, out Collection collection) && collection.ChannelId == channelId ? collection : null;
        }

        public Collection FindCollection(long id)
        {
            lock (m_lock)
                return m_collections.TryGetValue(id, out Collection collection) ? collection : null;
        }

        public Match FindMatch(long id)
        {
            lock (m_lock)
                return m_matches.TryGetValue(id, out Match match) ? match : null;
        }

        /// <summary>The match a scene belongs to, and the scene; null when unknown.</summary>
        public (Match, Scene) FindScene(long sceneId)
        {
            lock (m_lock)
            {
                if (!m_sceneMatches.TryGetValue(sceneId, out Match match))
                    return (null, null);
                return (match, match.Scenes.First(s => s.Id == sceneId));
            }
        }

        /// <summary>The match and scene a segment belongs to, and the segment; nulls when unknown.</summary>
        public (Match, Scene, Segment) FindSegment(long segmentId)
        {
            lock (m_lock)
            {
                if (!m_segmentScenes.TryGetValue(segmentId, out Scene scene))
                    return (null, null, null);
                return (m_sceneMatches[scene.Id], scene, scene.Segments.First(s => s.Id == segmentId));
            }
        }

        /// <summary>Drops the collection: no call lists it or its matches (they are read through it).</summary>
        public void RemoveCollection(long id)
        {
            lock (m_lock)
                m_collections.Remove(id);
        }

        /// <summary>Drops the match, with its scenes and segments.</summary>
        public void RemoveMatch(Match match)
        {
            lock (m_lock)
            {
                m_matches.Remove(match.Id);
                RemoveScenes(match);
            }
        }

        private void AddScenes(Match match)
        {
            foreach (Scene scene in match.Scenes)
            {
                scene.Id = m_nextId++;
                m_sceneMatches[scene.Id] = match;
                foreach (Segment segment in scene.Segments)
                {
                    segment.Id = m_nextId++;
                    m_segmentScenes[segment.Id] = scene;
                }
            }
        }

        private void RemoveScenes(Match match)
        {
            foreach (Scene scene in match.Scenes)
            {
                m_sceneMatches.Remove(scene.Id);
                foreach (Segment segment in scene.Segments)
                    m_segmentScenes.Remove(segment.Id);
            }
        }

        /// <summary>The matches of a collection, oldest first.</summary>
        public List<Match> MatchesOf(long collectionId)
        {
            lock (m_lock)
                return m_matches.Values.Where(m => m.CollectionId == collectionId).OrderBy(m => m.Id).ToList();
        }

        public List<Channel> Channels()
        {
            lock (m_lock)
                return m_channels.Values.OrderBy(c => c.Id).ToList();
        }

        public List<Collection> CollectionsOf(long channelId)
        {
            lock (m_lock)
                return m_collections.Values.Where(c => c.ChannelId == channelId).OrderBy(c => c.Id).ToList();
        }

        /// <summary>The owner of a channel reads all of it; others only its public collections.</summary>
        public bool CanRead(Account account, Collection collection)
        {
            if (collection == null)
                return false;
            if (collection.IsPublic)
                return true;
            Channel channel = FindChannel(collection.ChannelId);
            return account != null && channel != null && channel.OwnerAccountId == account.AccountId;
        }

        public bool IsOwner(Account account, long channelId)
        {
            Channel channel = FindChannel(channelId);
            return account != null && channel != null && channel.OwnerAccountId == account.AccountId;
        }

        public void IncrementViewCount(Match match)
        {
            lock (m_lock)
                match.ViewCount++;
        }

        /// <summary>The account's favorite matches, in the order they were added.</summary>
        public List<long> Favorites(Account account)
        {
            lock (m_lock)
            {
                if (!m_favorites.TryGetValue(account.AccountId, out List<long> favorites))
                    m_favorites[account.AccountId] = favorites = new List<long>();
                return favorites;
            }
        }

        public void SetFavorite(Account account, Match match, bool favorite)
        {
            lock (m_lock)
            {
                List<long> favorites = Favorites(account);
                favorites.Remove(match.Id);
                if (favorite)
                    favorites.Add(match.Id);
            }
        }

        private readonly object m_lock = new object();
        private long m_nextId = 1;
        private readonly Dictionary<long, Channel> m_channels = new Dictionary<long, Channel>();
        private readonly Dictionary<long, Collection> m_collections = new Dictionary<long, Collection>();
        private readonly Dictionary<long, Match> m_matches = new Dictionary<long, Match>();
        private readonly Dictionary<long, Match> m_sceneMatches = new Dictionary<long, Match>();
        private readonly Dictionary<long, Scene> m_segmentScenes = new Dictionary<long, Scene>();
        private readonly Dictionary<int, List<long>> m_favorites = new Dictionary<int, List<long>>();
    }
}
