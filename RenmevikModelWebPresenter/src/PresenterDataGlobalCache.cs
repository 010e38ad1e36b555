using System;
using System.Collections.Generic;
using System.Linq;

using Renmevik.Library.Base;
using Renmevik.Model.Presenter;
using Renmevik.Model.PresenterCommon;
using Renmevik.Model.Session;

namespace Renmevik.Model.WebPresenter
{
	/// <summary>
	/// The cache of the presenter items of the server's content: one item per content reference,
	/// so every list and screen gets the same object for the same content. Summaries retrieved
	/// from the server bring the cached items up to date, or create them through the item factory;
	/// a scene in no match yet joins its cached match, a segment its cached scene.
	/// </summary>
	public class PresenterDataGlobalCache : ICommonPresenterDataGlobalCache
	{
		private readonly object m_lock = new object();
		private readonly ISessionManager m_sessionManager;
		private readonly ICommonPresenterItemFactory m_presenterItemFactory;
		private readonly Dictionary<DCPReference, IPresenterItem> m_items = new Dictionary<DCPReference, IPresenterItem>();
		private readonly List<IPresenterItemMatch> m_matches = new List<IPresenterItemMatch>();
		private readonly Dictionary<Tuple<PlayListBasicInfo.KindEnum, long>, IPlaylistBase> m_playlists = new Dictionary<Tuple<PlayListBasicInfo.KindEnum, long>, IPlaylistBase>();

		/// <summary>
		/// The page size of a listed smart playlist (as the tagger's smart playlist of a search).
		/// </summary>
		public const int PlaylistItemsPerPage = 60;

		public PresenterDataGlobalCache(ISessionManager sessionManager, ICommonPresenterItemFactory presenterItemFactory)
		{
			m_sessionManager = sessionManager;
			m_presenterItemFactory = presenterItemFactory;
		}

		public event PresenterItemAddedHandler PresenterItemAdded;
		public event PresenterItemMatchAddedHandler PresenterItemMatchAdded;
		public event PresenterItemMatchRemovedHandler PresenterItemMatchRemoved;
		public event PresenterItemMatchMovedToHandler PresenterItemMatchMovedTo;

		#region ICommonPresenterDataGlobalCache Members

		public IPresenterItem FindPresenterItem(DCPReference contentReference)
		{
			if (contentReference == null)
			{
				return null;
			}
			lock (m_lock)
			{
				IPresenterItem item;
				return m_items.TryGetValue(contentReference, out item) ? item : null;
			}
		}

		public IPresenterItem FindOrCreatePresenterItem(DCPReference contentReference)
		{
			IPresenterItem item = FindPresenterItem(contentReference);
			if (item == null && contentReference != null)
			{
				item = m_presenterItemFactory.CreatePresenterItem(contentReference, true);
				if (item != null)
				{
					AddPresenterItem(item, true);
					item = FindPresenterItem(contentReference);
				}
			}
			return item;
		}

		/// <summary>
		/// Caches an item under its reference; an item of a reference already cached is not added.
		/// </summary>
		public void AddPresenterItem(IPresenterItem presenterItem, bool notify)
		{
			IPresenterItemMatch match = presenterItem as IPresenterItemMatch;
			lock (m_lock)
			{
				if (m_items.ContainsKey(presenterItem.ContentReference))
				{
					return;
				}
				m_items[presenterItem.ContentReference] = presenterItem;
				if (match != null)
				{
					m_matches.Add(match);
				}
			}
			if (notify)
			{
				if (PresenterItemAdded != null)
				{
					PresenterItemAdded(presenterItem);
				}
				if (match != null && PresenterItemMatchAdded != null)
				{
					PresenterItemMatchAdded(match);
				}
			}
		}

		public void RemovePresenterItem(IPresenterItem presenterItem)
		{
			IPresenterItemMatch match = presenterItem as IPresenterItemMatch;
			int index = -1;
			lock (m_lock)
			{
				if (!m_items.Remove(presenterItem.ContentReference))
				{
					return;
				}
				if (match != null)
				{
					index = m_matches.IndexOf(match);
					m_matches.RemoveAt(index);
				}
			}
			if (match != null && PresenterItemMatchRemoved != null)
			{
				PresenterItemMatchRemoved(match, index);
			}
		}

		public IEnumerable<IPresenterItemCollection> UpdateOrCreatePresenterItemCollectionList(IEnumerable<CollectionBasic> collectionBasicList)
		{
			return UpdateOrCreate(collectionBasicList,
				basic => new DCPReference(basic.ContentPoolId, basic.Id),
				(PresenterCommon.PICollection item, CollectionBasic basic) => { if (item.IsInvalidateRequired(basic)) item.Invalidate(basic); },
				basic => m_presenterItemFactory.CreateCollection(basic, true),
				null);
		}

		public IEnumerable<IPresenterItemMatch> UpdateOrCreatePresenterItemMatchList(IEnumerable<MatchBasic> matchBasicList)
		{
			return UpdateOrCreate(matchBasicList,
				basic => new DCPReference(basic.ContentPoolId, basic.CollectionId, basic.Id),
				(PresenterCommon.PIMatch item, MatchBasic basic) => { if (item.IsInvalidateRequired(basic)) item.Invalidate(basic); },
				basic => m_presenterItemFactory.CreateMatch(basic, true),
				null);
		}

		public IEnumerable<IPresenterItemScene> UpdateOrCreatePresenterItemSceneList(IEnumerable<SceneBasic> sceneBasicList, long poolId, long collectionId, long matchId)
		{
			return UpdateOrCreate(sceneBasicList,
				basic => new DCPReference(poolId, collectionId, matchId, basic.Id),
				(PIScene item, SceneBasic basic) => item.Invalidate(basic),
				basic => m_presenterItemFactory.CreateScene(basic, poolId, collectionId, matchId, true),
				reference => FindPresenterItem(new DCPReference(poolId, collectionId, matchId)) as IPresenterItemDocument);
		}

		public IEnumerable<IPresenterItemSegment> UpdateOrCreatePresenterItemSegmentList(IEnumerable<SegmentBasic> segmentBasicList, long poolId, long collectionId)
		{
			return UpdateOrCreate(segmentBasicList,
				basic => new DCPReference(poolId, collectionId, basic.DocumentId, basic.SceneId, basic.Id),
				(PISegment item, SegmentBasic basic) => item.Invalidate(basic),
				basic => m_presenterItemFactory.CreateSegment(basic, poolId, collectionId, true),
				reference => FindPresenterItem(new DCPReference(poolId, collectionId, reference.MatchId, reference.SceneId)) as IPresenterItemSection);
		}

		/// <summary>
		/// The segments of a playlist: each summary with the reference the playlist names it by,
		/// which the segment's item then holds (the playlist finds its items by that reference).
		/// </summary>
		public IEnumerable<IPresenterItemSegment> UpdateOrCreatePresenterItemSegmentList(IEnumerable<SegmentBasic> segmentBasicList, IEnumerable<DCPReference> segmentReferences)
		{
			List<IPresenterItemSegment> segments = new List<IPresenterItemSegment>();
			foreach (var pair in segmentBasicList.Zip(segmentReferences, (basic, reference) => new { basic, reference }))
			{
				foreach (IPresenterItemSegment segment in UpdateOrCreatePresenterItemSegmentList(new[] { pair.basic }, pair.reference.PoolId, pair.reference.CollectionId))
				{
					if (segment.ContentReference.Equals(pair.reference))
					{
						segment.ContentReference = pair.reference;
					}
					segments.Add(segment);
				}
			}
			return segments;
		}

		public IEnumerable<IPresenterItemSegment> UpdateOrCreatePresenterItemSegmentList(IEnumerable<SegmentSearchInfo> segmentSearchInfoList, long poolId)
		{
			List<IPresenterItemSegment> segments = new List<IPresenterItemSegment>();
			foreach (SegmentSearchInfo info in segmentSearchInfoList)
			{
				UpdateOrCreatePresenterItemMatchList(new[] { info.MatchBasic });
				segments.AddRange(UpdateOrCreatePresenterItemSegmentList(new[] { info.SegmentBasic }, poolId, info.MatchBasic.CollectionId));
			}
			return segments;
		}

		/// <summary>
		/// A playlist is kept by its kind and id (the playlist lists give the same item for the
		/// same playlist); a new one is made by the item factory with pages of
		/// PlaylistItemsPerPage items.
		/// </summary>
		public IEnumerable<IPlaylistBase> UpdateOrCreatePresenterItemPlaylistList(IEnumerable<PlayListBasicInfo> playlistBasicInfoList)
		{
			List<IPlaylistBase> playlists = new List<IPlaylistBase>();
			foreach (PlayListBasicInfo info in playlistBasicInfoList)
			{
				var key = Tuple.Create(info.Kind, info.Id);
				IPlaylistBase playlist;
				lock (m_lock)
				{
					if (!m_playlists.TryGetValue(key, out playlist))
					{
						playlist = m_presenterItemFactory.CreatePlaylist(info, PlaylistItemsPerPage, true);
						m_playlists[key] = playlist;
					}
				}
				playlist.Name = info.Name;
				playlists.Add(playlist);
			}
			return playlists;
		}

		#endregion

		/// <summary>
		/// For each summary: the cached item of its reference, updated from it, or a new item made
		/// from it and cached; an item in no parent yet is added to the parent that findParent
		/// gives (when there is one).
		/// </summary>
		private IEnumerable<TItem> UpdateOrCreate<TBasic, TItem, TCached>(IEnumerable<TBasic> basicList,
			Func<TBasic, DCPReference> referenceOf, Action<TCached, TBasic> update, Func<TBasic, TItem> create,
			Func<DCPReference, object> findParent)
			where TItem : class, IPresenterItem
			where TCached : class
		{
			List<TItem> items = new List<TItem>();
			if (basicList == null)
			{
				return items;
			}
			foreach (TBasic basic in basicList)
			{
				DCPReference reference = referenceOf(basic);
				TItem item = FindPresenterItem(reference) as TItem;
				if (item != null)
				{
					TCached cached = item as TCached;
					if (cached != null)
					{
						update(cached, basic);
					}
				}
				else
				{
					item = create(basic);
					AddPresenterItem(item, true);
					item = (TItem)FindPresenterItem(reference);
				}
				if (item.Parent == null && findParent != null)
				{
					object parent = findParent(reference);
					if (parent is IPresenterItemDocument)
					{
						((IPresenterItemDocument)parent).AddChild(item);
					}
					else if (parent is IPresenterItemSection)
					{
						((IPresenterItemSection)parent).AddChild(item);
					}
				}
				items.Add(item);
			}
			return items;
		}

		/// <summary>
		/// A cached match moved from one collection to another.
		/// </summary>
		public void NotifyMatchMoved(IPresenterItemMatch match, IPresenterItemCollection fromCollection, IPresenterItemCollection toCollection)
		{
			if (PresenterItemMatchMovedTo != null)
			{
				PresenterItemMatchMovedTo(match, fromCollection, toCollection);
			}
		}
	}
}
