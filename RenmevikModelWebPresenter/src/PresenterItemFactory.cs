/*
 * Every creation path here ends in Complete, so each item leaves the factory with the same
 * presenter context and, when asked, an extension. CreatePresenterItem picks the kind of empty
 * item from the reference's flags and then stamps the reference on it. The overloads that take a
 * server summary build items that are already filled. Matches, scenes and segments also get their
 * configuration from the factory's settings. Calls for kinds the web presenter does not make throw
 * NotSupportedException instead of returning null.
 */
using System;
using System.Collections.Generic;

using Renmevik.Library.Base;
using Renmevik.Model.Presenter;
using Renmevik.Model.PresenterCommon;

namespace Renmevik.Model.WebPresenter
{
	/// <summary>
	/// Creates the presenter items of the server's content (channels, collections, matches,
	/// scenes, segments), each with the factory's presenter context and, when asked and an
	/// extension factory is set, its extension. The web presenter shows the server's content: it
	/// creates no temporary, stored or storyboard items.
	/// </summary>
	public class PresenterItemFactory : ICommonPresenterItemFactory
	{
		/// <summary>
		/// This field is not readonly because the property below can replace it. Items created
		/// after a change get their extension from the new factory, and a null factory means no
		/// extension at all.
		/// </summary>
		private IPresenterItemExtensionFactory m_presenterItemExtensionFactory;
		private readonly IPresenterContext m_presenterContext;
		private readonly PresenterItemFactoryConfiguration m_configuration;

		public PresenterItemFactory(IPresenterItemExtensionFactory presenterItemExtensionFactory, IPresenterContext presenterContext, PresenterItemFactoryConfiguration configuration)
		{
			m_presenterItemExtensionFactory = presenterItemExtensionFactory;
			m_presenterContext = presenterContext;
			// A null configuration becomes the default one, whose match, scene and segment
			// configurations are all All.
			m_configuration = configuration ?? new PresenterItemFactoryConfiguration();
		}

		#region IPresenterItemFactory Members

		public IPresenterItemExtensionFactory PresenterItemExtensionFactory
		{
			get { return m_presenterItemExtensionFactory; }
			set { m_presenterItemExtensionFactory = value; }
		}

		public Func<IPresenterItemMatch, string> DefaultNameSetterForPIMatch { get; set; }
		public Func<IPresenterItemMatch, bool> DefaultNameCheckerForPIMatch { get; set; }
		public Func<IPresenterItemScene, string> DefaultNameSetterForPIScene { get; set; }
		public Func<IPresenterItemScene, bool> DefaultNameCheckerForPIScene { get; set; }
		public Func<IPresenterItemSegment, string> DefaultNameSetterForPISegment { get; set; }
		public Func<IPresenterItemSegment, bool> DefaultNameCheckerForPISegment { get; set; }

		/// <summary>
		/// An empty item of the reference's kind, filled when its data is retrieved; null for a
		/// null reference.
		/// </summary>
		public IPresenterItem CreatePresenterItem(DCPReference contentReference, bool bCreateExtension)
		{
			if (contentReference == null)
			{
				return null;
			}
			IPresenterItem presenterItem;
			// The flags are checked in this order and the first true one wins. A reference that is
			// none of pool, collection, match or scene is taken as a segment.
			if (contentReference.IsPool)
			{
				presenterItem = CreateChannel(bCreateExtension);
			}
			else if (contentReference.IsCollection)
			{
				presenterItem = CreateCollection(bCreateExtension);
			}
			else if (contentReference.IsMatch)
			{
				presenterItem = CreateMatch(bCreateExtension);
			}
			else if (contentReference.IsScene)
			{
				presenterItem = CreateScene(bCreateExtension);
			}
			else
			{
				presenterItem = CreateSegment(bCreateExtension);
			}
			// The parameterless constructors give an item with no identity, so the reference is
			// set here. PresenterDataGlobalCache.FindOrCreatePresenterItem then finds this item in
			// its cache by that reference.
			presenterItem.ContentReference = contentReference;
			return presenterItem;
		}

		/// <summary>
		/// Each unsupported call throws rather than returning null. Code shared with other
		/// presenters must therefore avoid these calls when it runs with this factory.
		/// </summary>
		public IPresenterItemMatch CreateTempMatch(bool bCreateExtension)
		{
			throw new NotSupportedException("The web presenter creates no temporary match.");
		}

		public IPresenterItemMatch CreateTempMatch(bool bCreateExtension, DateTimeOffset createdDate)
		{
			throw new NotSupportedException("The web presenter creates no temporary match.");
		}

		public IPresenterItemMatch CreateTempMatch(bool bCreateExtension, DateTimeOffset createdDate, long collectionId)
		{
			throw new NotSupportedException("The web presenter creates no temporary match.");
		}

		public IPresenterItemMatch CreateTempMatch(bool bCreateExtension, DateTimeOffset createdDate, IEnumerable<long> collectionIds)
		{
			throw new NotSupportedException("The web presenter creates no temporary match.");
		}

		public IPresenterItemScene CreateTempScene(bool bCreateExtension)
		{
			throw new NotSupportedException("The web presenter creates no temporary scene.");
		}

		public IPresenterItemSegment CreateTempSegment(bool bCreateExtension)
		{
			throw new NotSupportedException("The web presenter creates no temporary segment.");
		}

		public IPresenterItemSegment CreateSegment(IPresenterItemScene scene, long cueIn, long cueOut, string name)
		{
			throw new NotSupportedException("The web presenter adds no segment to a scene of the server.");
		}

		/// <summary>
		/// The first page is not used: the playlist grows from the search's first result.
		/// </summary>
		public ISmartPlaylist CreateSegmentSmartPlaylist(long channelId, long collectionId, SearchContext searchContext, int totalItemsCount, SegmentSearchInfo[] firstPageSegmentList, bool bCreateExtension)
		{
			// The common smart playlist is given its search context directly, so it never takes
			// the web PISmartPlaylist's path of fetching the query on the first grow.
			return Complete(new Renmevik.Model.PresenterCommon.PISmartPlaylist(false, channelId, collectionId, searchContext, 0, totalItemsCount), bCreateExtension);
		}

		public IStoryboard CreateStoryboard(IPresenterItemMatch container, bool bCreateExtension)
		{
			throw new NotSupportedException("The web presenter creates no storyboard.");
		}

		public IDirectStoryboard CreateDirectStoryboard(bool bCreateExtension)
		{
			throw new NotSupportedException("The web presenter creates no storyboard.");
		}

		public IPresenterItemMatch LoadMatch(string serializationFile, bool bCreateExtension)
		{
			throw new NotSupportedException("The web presenter loads no stored match.");
		}

		#endregion

		#region ICommonPresenterItemFactory Members

		/// <summary>
		/// These parameterless constructors serve CreatePresenterItem, which fills in the reference
		/// afterward.
		/// </summary>
		public IPresenterItemChannel CreateChannel(bool bCreateExtension)
		{
			return Complete(new PIChannel(), bCreateExtension);
		}

		public IPresenterItemCollection CreateCollection(bool bCreateExtension)
		{
			return Complete(new PICollection(), bCreateExtension);
		}

		public IPresenterItemMatch CreateMatch(bool bCreateExtension)
		{
			// Matches, scenes and segments take their configuration from m_configuration, while
			// channels and collections take none.
			return Complete(new PIMatch(m_configuration.MatchConfiguration), bCreateExtension);
		}

		public IPresenterItemScene CreateScene(bool bCreateExtension)
		{
			return Complete(new PIScene(m_configuration.SceneConfiguration), bCreateExtension);
		}

		public IPresenterItemSegment CreateSegment(bool bCreateExtension)
		{
			return Complete(new PISegment(m_configuration.SegmentConfiguration), bCreateExtension);
		}

		/// <summary>
		/// PresenterDataGlobalCache uses the summary overloads when a retrieved summary has no
		/// cached item yet.
		/// </summary>
		public IPresenterItemChannel CreateChannel(ChannelBasic channelBasic, bool bCreateExtension)
		{
			return Complete(new PIChannel(channelBasic), bCreateExtension);
		}

		public IPresenterItemCollection CreateCollection(CollectionBasic collectionBasic, bool bCreateExtension)
		{
			return Complete(new PICollection(collectionBasic), bCreateExtension);
		}

		public IPresenterItemMatch CreateMatch(MatchBasic matchBasic, bool bCreateExtension)
		{
			return Complete(new PIMatch(matchBasic, m_configuration.MatchConfiguration), bCreateExtension);
		}

		public IPresenterItemScene CreateScene(SceneBasic sceneBasic, long poolId, long collectionId, long matchId, bool bCreateExtension)
		{
			return Complete(new PIScene(sceneBasic, poolId, collectionId, matchId, m_configuration.SceneConfiguration), bCreateExtension);
		}

		public IPresenterItemSegment CreateSegment(SegmentBasic segmentBasic, long poolId, long collectionId, bool bCreateExtension)
		{
			return Complete(new PISegment(segmentBasic, poolId, collectionId, m_configuration.SegmentConfiguration), bCreateExtension);
		}

		public IPlaylistBase CreatePlaylist(PlayListBasicInfo playlistBasicInfo, int itemsPerPage, bool bCreateExtension)
		{
			// Only the smart kind gets the web PISmartPlaylist, with its page size set through the
			// initializer (the cache passes PlaylistItemsPerPage, 60). Every other kind becomes a
			// static playlist, and no page size is set here.
			if (playlistBasicInfo.Kind == PlayListBasicInfo.KindEnum.smart)
			{
				return Complete(new PISmartPlaylist(playlistBasicInfo) { ItemsPerPage = itemsPerPage }, bCreateExtension);
			}
			return Complete(new PIStaticPlaylist(playlistBasicInfo), bCreateExtension);
		}

		public IPresenterItemMatch CreateSingleSceneDocument()
		{
			throw new NotSupportedException("The web presenter creates no document.");
		}

		public IPresenterItemMatch CreateSingleSceneDocument(long collectionId)
		{
			throw new NotSupportedException("The web presenter creates no document.");
		}

		public IPresenterItemMatch CreateSingleSceneDocument(DateTimeOffset createdDate, long collectionId)
		{
			throw new NotSupportedException("The web presenter creates no document.");
		}

		#endregion

		/// <summary>
		/// Gives a new item the factory's presenter context and, when asked, its extension.
		/// </summary>
		private T Complete<T>(T presenterItem, bool bCreateExtension) where T : PIBase, IPresenterItem
		{
			// The context is set first so that CreateExtension receives an item that already
			// carries it.
			presenterItem.PresenterContext = m_presenterContext;
			// When bCreateExtension is false or no extension factory is set, Extension keeps
			// whatever the item's constructor gave it.
			if (bCreateExtension && m_presenterItemExtensionFactory != null)
			{
				presenterItem.Extension = m_presenterItemExtensionFactory.CreateExtension(presenterItem);
			}
			return presenterItem;
		}
	}
}
