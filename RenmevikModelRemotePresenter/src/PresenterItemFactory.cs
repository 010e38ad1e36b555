/*
 * Builds presenter items (channels, collections, matches, scenes, segments and playlists) for the
 * remote presenter by wrapping library data in PI wrappers. Every creation method follows the same
 * steps: it constructs the wrapper, gives it the factory's current presenter context, and, when
 * asked and an extension factory is set, attaches an extension built from the finished item.
 * Match, scene and segment wrappers also receive their part of the configuration passed to the
 * constructor. Playlists and segments created inside a scene get negative identifiers from static
 * counters, so every instance of the factory draws from the same two sequences.
 */
using System;
using System.Collections.Generic;
using Renmevik.Library.Base;
using Renmevik.Common;
using Renmevik.Model.Presenter;
using Renmevik.Model.PresenterCommon;
using System.Threading;

namespace Renmevik.Model.RemotePresenter
{
    using Drawing = Renmevik.Library.Base.Drawing;

    /// <summary>
    /// Keeps no cache of items: each call returns a new wrapper, so two calls with the same data
    /// give two distinct objects.
    /// </summary>
    public class PresenterItemFactory : Renmevik.Model.PresenterCommon.ICommonPresenterItemFactory, IPresenterItemFactory
    {
        /// <summary>
        /// Optional. When null, no item gets an extension, whatever bCreateExtension says. It can
        /// also be replaced through PresenterItemExtensionFactory.
        /// </summary>
        protected IPresenterItemExtensionFactory m_presenterItemExtensionFactory;
        /// <summary>
        /// Stays null until PresenterContext is set. Each item copies the reference that is current
        /// when it is created, so items built before the setter runs keep a null context.
        /// </summary>
        protected IPresenterContext m_presenterContext = null;
        /// <summary>
        /// Supplies MatchConfiguration, SceneConfiguration and SegmentConfiguration to the match,
        /// scene and segment wrappers. Every such creation dereferences it, so a null configuration
        /// makes those calls throw NullReferenceException. Channel, collection and playlist
        /// creation does not read it.
        /// </summary>
        protected Renmevik.Model.WebPresenter.PresenterItemFactoryConfiguration m_configuration;

        /// <summary>
        /// Stores both arguments as given, with no checks. The presenter context is not part of
        /// construction and must be set through the property before items need it.
        /// </summary>
        public PresenterItemFactory(IPresenterItemExtensionFactory presenterItemExtensionFactory, Renmevik.Model.WebPresenter.PresenterItemFactoryConfiguration configuration)
        {
            m_presenterItemExtensionFactory = presenterItemExtensionFactory;
            m_configuration = configuration;
        }

        #region IPresenterItemFactory Members

        public IPresenterContext PresenterContext
        {
            get
            {
                return m_presenterContext;
            }
            set
            {
                m_presenterContext = value;
            }
        }

        public IPresenterItem CreatePresenterItem(DCPReference contentReference, bool bCreateExtension)
        {
            return CreatePresenterItem(contentReference, bCreateExtension, null);
        }

        /// <summary>
        /// Builds an empty wrapper of the kind the reference's flags select, then stamps the
        /// reference on it so the item is tied to that content.
        /// </summary>
        public IPresenterItem CreatePresenterItem(DCPReference contentReference, bool bCreateExtension, object itemContext)
        {
            IPresenterItem presenterItem = null;

            // A null reference returns null rather than throwing, so callers must check the
            // result.
            if (contentReference != null)
            {
                // The flags are tested in the order pool, collection, match, scene, segment, and
                // the first true one wins. For example, a reference with both IsPool and
                // IsCollection true yields a channel.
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
                else if (contentReference.IsSegment)
                {
                    presenterItem = CreateSegment(bCreateExtension);
                }
                else
                {
                    // Reached when no kind flag is set. Because the throw happens before any
                    // assignment, no partly built item escapes.
                    throw new System.ArgumentException("Unsupported contentReference in PresenterItemFactory.CreatePresenterItem");
                }
                // The parameterless wrappers are built without any data, so this assignment is
                // what gives the item its identity.
                presenterItem.ContentReference = contentReference;
            }

            return presenterItem;
        }

        /// <summary>
        /// Chooses the wrapper by runtime type, testing MatchBasic, then CollectionBasic, then
        /// ChannelBasic, and the first match wins. Scene data, segment data, any other type and
        /// null all throw ArgumentException, since an is test never matches null.
        /// </summary>
        public IPresenterItem CreatePresenterItem(ContentBase contentBase, bool bCreateExtension)
        {
            IPresenterItem presentItem = null;

            // Find out item type
            if (contentBase is MatchBasic)
            {
                presentItem = CreateMatch(contentBase as MatchBasic, bCreateExtension);
            }
            else if (contentBase is CollectionBasic)
            {
                presentItem = CreateCollection(contentBase as CollectionBasic, bCreateExtension);
            }
            else if (contentBase is ChannelBasic)
            {
                presentItem = CreateChannel(contentBase as ChannelBasic, bCreateExtension);
            }
            else
            {
                throw new ArgumentException(@"Cannot CreatePresenterItem for contentBase 
          different than match/collection/channel. Argument are misssing.");
            }

            return presentItem;
        }

        /// <summary>
        /// Wraps existing channel data. The context is set before the extension factory is called,
        /// so the extension is created for an item whose context is already in place.
        /// </summary>
        public IPresenterItemChannel CreateChannel(ChannelBasic channelBasic, bool bCreateExtension)
        {
            PIChannel presenterChannel = new PIChannel(channelBasic);
            presenterChannel.PresenterContext = m_presenterContext;
            // Both conditions must hold. If bCreateExtension is false or no extension factory is
            // set, Extension is left unset.
            if (bCreateExtension && m_presenterItemExtensionFactory != null)
            {
                // Attach extension
                IAggregatedObject extension = m_presenterItemExtensionFactory.CreateExtension(presenterChannel);
                presenterChannel.Extension = extension;
            }
            return presenterChannel;
        }

        public IPresenterItemCollection CreateCollection(CollectionBasic collectionBasic, bool bCreateExtension)
        {
            PICollection presenterCollection = new PICollection(collectionBasic);
            presenterCollection.PresenterContext = m_presenterContext;
            if (bCreateExtension && m_presenterItemExtensionFactory != null)
            {
                // Attach extension
                IAggregatedObject extension = m_presenterItemExtensionFactory.CreateExtension(presenterCollection);
                presenterCollection.Extension = extension;
            }
            return presenterCollection;
        }

        public IPresenterItemMatch CreateMatch(MatchBasic matchBasic, bool bCreateExtension)
        {
            // Match wrappers also take the match part of the configuration, so this throws if the
            // configuration is null.
            PIMatch presenterMatch = new PIMatch(matchBasic, m_configuration.MatchConfiguration);
            presenterMatch.PresenterContext = m_presenterContext;
            if (bCreateExtension && m_presenterItemExtensionFactory != null)
            {
                // Attach extension
                IAggregatedObject extension = m_presenterItemExtensionFactory.CreateExtension(presenterMatch);
                presenterMatch.Extension = extension;
            }
            return presenterMatch;
        }

        /// <summary>
        /// The pool, collection and match ids are forwarded to PIScene unchanged, together with the
        /// scene configuration. The scene data itself does not supply them here.
        /// </summary>
        public IPresenterItemScene CreateScene(SceneBasic sceneBasic,
                                              long poolId, long collectionId, long matchId,
                                              bool bCreateExtension)
        {
            PIScene presenterScene = new PIScene(sceneBasic, poolId, collectionId, matchId, m_configuration.SceneConfiguration );
            presenterScene.PresenterContext = m_presenterContext;
            if (bCreateExtension && m_presenterItemExtensionFactory != null)
            {
                // Attach extension
                IAggregatedObject extension = m_presenterItemExtensionFactory.CreateExtension(presenterScene);
                presenterScene.Extension = extension;
            }
            return presenterScene;
        }

        /// <summary>
        /// Works like CreateScene but without a match id. The pool and collection ids and the
        /// segment configuration go straight to PISegment.
        /// </summary>
        public IPresenterItemSegment CreateSegment(SegmentBasic segmentBasic,
                                                  long poolId, long collectionId,
                                                  bool bCreateExtension)
        {
            PISegment presenterSegment = new PISegment(segmentBasic, poolId, collectionId, m_configuration.SegmentConfiguration);
            presenterSegment.PresenterContext = m_presenterContext;
            if (bCreateExtension && m_presenterItemExtensionFactory != null)
            {
                // Attach extension
                IAggregatedObject extension = m_presenterItemExtensionFactory.CreateExtension(presenterSegment);
                presenterSegment.Extension = extension;
            }
            return presenterSegment;
        }

        public IStaticPlaylist CreateStaticPlaylist(StaticPlaylistBasic staticPlaylistBasic,
                                                   bool bCreateExtension)
        {
            throw new NotImplementedException();
        }
        #endregion

        /// <summary>
        /// Shared pool and collection pair used for every playlist reference built here. Only the
        /// third id differs between playlists.
        /// </summary>
        public static DCPReference PlaylistBaseReference = new DCPReference(-2000000001L, -2000000002L);
        /// <summary>
        /// Next playlist id, handed out by post-decrement. The first playlist gets -2000001000, the
        /// next -2000001001, and so on downward. The field is static, so all factory instances
        /// share one sequence.
        /// </summary>
        private static long g_nextPlaylistId = -2000001000L;
        /// <summary>
        /// Segment id counter for CreateSegment(scene, ...). Interlocked.Decrement returns the new
        /// value, so the first segment gets -1 and the second -2. The atomic step keeps ids
        /// distinct when segments are created on several threads.
        /// </summary>
        private static int s_segmentIdGenerator = 0;

        #region IPresenterItemFactory Members


        /// <summary>
        /// Dispatches on Kind. Smart lists receive itemsPerPage, static lists are built without a
        /// page size, and any other kind throws NotSupportedException.
        /// </summary>
        public IPlaylistBase CreatePlaylist(PlayListBasicInfo playlistBasicInfo, int itemsPerPage, bool bCreateExtension)
        {
            if (playlistBasicInfo.Kind == Library.Base.PlayListBasicInfo.KindEnum.smart)
            {
                return CreateSmartPlaylist(playlistBasicInfo, itemsPerPage, bCreateExtension);
            }
            else if (playlistBasicInfo.Kind == Library.Base.PlayListBasicInfo.KindEnum.staticList)
            {
                return CreateStaticPlaylist(playlistBasicInfo, bCreateExtension);
            }
            else
            {
                throw new NotSupportedException();
            }
        }

        public IStaticPlaylist CreateStaticPlaylist(PlayListBasicInfo playlistBasicInfo, bool bCreateExtension)
        {
            // Wraps the stored playlist info, then gives it a synthetic reference under
            // PlaylistBaseReference that takes the next negative id from the shared counter.
            Renmevik.Model.WebPresenter.PIStaticPlaylist playlist = new Renmevik.Model.WebPresenter.PIStaticPlaylist(playlistBasicInfo);
            playlist.PresenterContext = m_presenterContext;
            playlist.ContentReference = new DCPReference(PlaylistBaseReference.PoolId, PlaylistBaseReference.CollectionId, g_nextPlaylistId--);

            if (bCreateExtension && m_presenterItemExtensionFactory != null)
            {
                // Attach extension
                IAggregatedObject extension = m_presenterItemExtensionFactory.CreateExtension(playlist);
                playlist.Extension = extension;
            }
            return playlist;
        }

        /// <summary>
        /// Built from an id alone, so the name is set to a fixed label. The reference still comes
        /// from the shared counter rather than from staticPlaylistId.
        /// </summary>
        public IStaticPlaylist CreateStaticPlaylist(long staticPlaylistId, bool bCreateExtension)
        {
            Renmevik.Model.WebPresenter.PIStaticPlaylist playlist = new Renmevik.Model.WebPresenter.PIStaticPlaylist(staticPlaylistId);
            playlist.PresenterContext = m_presenterContext;
            playlist.ContentReference = new DCPReference(PlaylistBaseReference.PoolId, PlaylistBaseReference.CollectionId, g_nextPlaylistId--);
            playlist.Name = "Static Playlist";

            if (bCreateExtension && m_presenterItemExtensionFactory != null)
            {
                // Attach extension
                IAggregatedObject extension = m_presenterItemExtensionFactory.CreateExtension(playlist);
                playlist.Extension = extension;
            }
            return playlist;
        }

        public ISmartPlaylist CreateSegmentSmartPlaylist(long channelId, long collectionId, Renmevik.Library.Base.SearchContext searchContext, int totalItemsCount, int contentStartIndex, int itemsPerpage, bool bCreateExtension)
        {
            // Passes false as documentIstarget for segment searches. The match variant below
            // passes true.
            return CreateSmartPlaylist(false, channelId, collectionId, searchContext, totalItemsCount, contentStartIndex, bCreateExtension);
        }

        public ISmartPlaylist CreateMatchSmartPlaylist(long channelId, long collectionId, Renmevik.Library.Base.SearchContext searchContext, int totalItemsCount, int contentStartIndex, int itemsPerpage, bool bCreateExtension)
        {
            return CreateSmartPlaylist(true, channelId, collectionId, searchContext, totalItemsCount, contentStartIndex, bCreateExtension);
        }

        /// <summary>
        /// Shared body for the match and segment search playlists. documentIstarget is true when
        /// called for match searches and false for segment searches. The name is a fixed label, and
        /// the reference takes the next id from the shared counter.
        /// </summary>
        protected ISmartPlaylist CreateSmartPlaylist(bool documentIstarget, long channelId, long collectionId, Renmevik.Library.Base.SearchContext searchContext, int totalItemsCount, int contentStartIndex, bool bCreateExtension)
        {
            PISmartPlaylist playlist = new PISmartPlaylist(documentIstarget, channelId, collectionId, searchContext, contentStartIndex, totalItemsCount);
            playlist.PresenterContext = m_presenterContext;
            playlist.ContentReference = new DCPReference(PlaylistBaseReference.PoolId, PlaylistBaseReference.CollectionId, g_nextPlaylistId--);
            playlist.Name = "Smart Playlist";

            if (bCreateExtension && m_presenterItemExtensionFactory != null)
            {
                // Attach extension
                IAggregatedObject extension = m_presenterItemExtensionFactory.CreateExtension(playlist);
                playlist.Extension = extension;
            }
            return playlist;
        }

        /// <summary>
        /// Unlike the search-based overloads, this takes its name and page size from the stored
        /// playlist info rather than from fixed values.
        /// </summary>
        public ISmartPlaylist CreateSmartPlaylist(PlayListBasicInfo playlistBasicInfo, int itemsPerPage, bool bCreateExtension)
        {
            Renmevik.Model.WebPresenter.PISmartPlaylist playlist = new Renmevik.Model.WebPresenter.PISmartPlaylist(playlistBasicInfo);
            playlist.PresenterContext = m_presenterContext;
            playlist.ContentReference = new DCPReference(PlaylistBaseReference.PoolId, PlaylistBaseReference.CollectionId, g_nextPlaylistId--);
            playlist.Name = playlistBasicInfo.Name;
            playlist.ItemsPerPage = itemsPerPage;
            if (bCreateExtension && m_presenterItemExtensionFactory != null)
            {
                // Attach extension
                IAggregatedObject extension = m_presenterItemExtensionFactory.CreateExtension(playlist);
                playlist.Extension = extension;
            }
            return playlist;
        }

        /// <summary>
        /// The first-page overloads always start at content index 0 and pass the total count
        /// through unchanged.
        /// </summary>
        public ISmartPlaylist CreateSegmentSmartPlaylist(long channelId, long collectionId, Renmevik.Library.Base.SearchContext searchContext, int totalItemsCount, SegmentSearchInfo[] firstPageSegmentList, bool bCreateExtension)
        {
            return CreateSmartPlaylist(false, channelId, collectionId, searchContext, totalItemsCount, 0, bCreateExtension);
        }

        public ISmartPlaylist CreateMatchSmartPlaylist(long channelId, long collectionId, Renmevik.Library.Base.SearchContext searchContext, int totalItemsCount, MatchBasic[] firstPageVideoList, bool bCreateExtension)
        {
            return CreateSmartPlaylist(true, channelId, collectionId, searchContext, totalItemsCount, 0, bCreateExtension);
        }

        #endregion

        /// <summary>
        /// Empty wrappers used by CreatePresenterItem(DCPReference, ...). They carry no data until
        /// the caller assigns a reference.
        /// </summary>
        public IPresenterItemChannel CreateChannel(bool bCreateExtension)
        {
            PIChannel presenterChannel = new PIChannel();
            presenterChannel.PresenterContext = m_presenterContext;
            if (bCreateExtension && m_presenterItemExtensionFactory != null)
            {
                // Attach extension
                IAggregatedObject extension = m_presenterItemExtensionFactory.CreateExtension(presenterChannel);
                presenterChannel.Extension = extension;
            }
            return presenterChannel;
        }

        public IPresenterItemCollection CreateCollection(bool bCreateExtension)
        {
            PICollection presenterCollection = new PICollection();
            presenterCollection.PresenterContext = m_presenterContext;
            if (bCreateExtension && m_presenterItemExtensionFactory != null)
            {
                // Attach extension
                IAggregatedObject extension = m_presenterItemExtensionFactory.CreateExtension(presenterCollection);
                presenterCollection.Extension = extension;
            }
            return presenterCollection;
        }

        public IPresenterItemMatch CreateMatch(bool bCreateExtension)
        {
            // Even an empty match, scene or segment wrapper needs its configuration section, so
            // these calls also depend on m_configuration.
            PIMatch presenterMatch = new PIMatch(m_configuration.MatchConfiguration);
            presenterMatch.PresenterContext = m_presenterContext;
            if (bCreateExtension && m_presenterItemExtensionFactory != null)
            {
                // Attach extension
                IAggregatedObject extension = m_presenterItemExtensionFactory.CreateExtension(presenterMatch);
                presenterMatch.Extension = extension;
            }
            return presenterMatch;
        }

        public IPresenterItemScene CreateScene(bool bCreateExtension)
        {
            PIScene presenterScene = new PIScene(m_configuration.SceneConfiguration);
            presenterScene.PresenterContext = m_presenterContext;
            if (bCreateExtension && m_presenterItemExtensionFactory != null)
            {
                // Attach extension
                IAggregatedObject extension = m_presenterItemExtensionFactory.CreateExtension(presenterScene);
                presenterScene.Extension = extension;
            }
            return presenterScene;
        }

        public IPresenterItemSegment CreateSegment(bool bCreateExtension)
        {
            PISegment presenterSegment = new PISegment(m_configuration.SegmentConfiguration);
            presenterSegment.PresenterContext = m_presenterContext;
            if (bCreateExtension && m_presenterItemExtensionFactory != null)
            {
                // Attach extension
                IAggregatedObject extension = m_presenterItemExtensionFactory.CreateExtension(presenterSegment);
                presenterSegment.Extension = extension;
            }
            return presenterSegment;
        }

        #region ICommonPresenterItemFactory Members


        /// <summary>
        /// Default naming hooks, kept as plain auto-properties that start null. In this class only
        /// DefaultNameSetterForPISegment is read, and that happens through the scene's global cache
        /// factory rather than through this instance.
        /// </summary>
        public Func<IPresenterItemMatch, string> DefaultNameSetterForPIMatch
        {
            get;
            set;
        }

        public Func<IPresenterItemMatch, bool> DefaultNameCheckerForPIMatch
        {
            get;
            set;
        }

        public Func<IPresenterItemScene, string> DefaultNameSetterForPIScene
        {
            get;
            set;
        }

        public Func<IPresenterItemScene, bool> DefaultNameCheckerForPIScene
        {
            get;
            set;
        }

        public Func<IPresenterItemSegment, string> DefaultNameSetterForPISegment
        {
            get;
            set;
        }

        public Func<IPresenterItemSegment, bool> DefaultNameCheckerForPISegment
        {
            get;
            set;
        }

        public Func<IPresenterItemTaggingTemplate, string> DefaultNameSetterForPITaggingTemplate
        {
            get;
            set;
        }

        public Func<IPresenterItemTaggingTemplate, bool> DefaultNameCheckerForPITaggingTemplate
        {
            get;
            set;
        }

        #endregion

        #region ICommonPresenterItemFactory Members


        /// <summary>
        /// Replacing the extension factory affects only items created afterwards. Existing items
        /// keep the extensions they already have.
        /// </summary>
        public IPresenterItemExtensionFactory PresenterItemExtensionFactory
        {
            get
            {
                return m_presenterItemExtensionFactory;
            }
            set
            {
                m_presenterItemExtensionFactory = value;
            }
        }

        public IPresenterItemMatch CreateTempMatch(bool bCreateExtension, DateTimeOffset createdDate, IEnumerable<long> collectionIds)
        {
            throw new NotImplementedException();
        }
        public IPresenterItemMatch CreateTempMatch(bool bCreateExtension, DateTimeOffset createdDate, long collectionId)
        {
            throw new NotImplementedException();
        }

        public IPresenterItemMatch CreateTempMatch(bool bCreateExtension, DateTimeOffset createdDate)
        {
            throw new NotImplementedException();
        }

        public IPresenterItemMatch CreateTempMatch(bool bCreateExtension)
        {
            throw new NotImplementedException();
        }

        public IPresenterItemScene CreateTempScene(bool bCreateExtension)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Returns a blank segment that belongs to no scene. A new SegmentBasic, a new
        /// SegmentExtended and an empty annotation list replace whatever CreateSegment(bool) left.
        /// The as cast succeeds because CreateSegment(bool) always builds a PISegment.
        /// </summary>
        public IPresenterItemSegment CreateTempSegment(bool bCreateExtension)
        {
            // Create a IPresenterItemSegment and a SegmentExtended
            var presSegment = (this.CreateSegment(bCreateExtension) as PISegment);
            presSegment.SegmentBasic = new SegmentBasic();
            presSegment.SegmentExtended = new SegmentExtended();
            // create a new empty TextualAnnotationList
            presSegment.AnnotationList = new TextualAnnotationList();
            return presSegment;
        }

        public IPresenterItemCollection CreateTempCollection(bool bCreateExtension, string collectionName)
        {
            throw new NotImplementedException();
        }

        public IPresenterItemTaggingTemplate CreateTempTaggingTemplate(bool bCreateExtension, string serializedForm)
        {
            throw new NotImplementedException();
        }

        public IStoryboard CreateStoryboard(IPresenterItemMatch container, bool bCreateExtension)
        {
            throw new NotImplementedException();
        }

        public IDirectStoryboard CreateDirectStoryboard(bool bCreateExtension)
        {
            throw new NotImplementedException();
        }

        #endregion

        #region ICommonPresenterItemFactory Members

        public IPresenterItemMatch CloneMatch_NoGlobalCache(IPresenterItemMatch presenterItemMatch)
        {
            throw new NotImplementedException();
        }

        #endregion

        #region ICommonPresenterItemFactory Members


        public IPresenterItemMatch LoadMatch(string serializationFile, bool bCreateExtension)
        {
            throw new NotImplementedException();
        }

        public void SaveMatch(IPresenterItemMatch document, string serializationFile)
        {
            throw new NotImplementedException();
        }

        #endregion

        #region ICommonPresenterItemFactory Members

        /// <summary>
        /// Creates a segment inside an existing scene. The Guard calls throw before anything is
        /// built if scene is null or is not a PIScene.
        /// </summary>
        public IPresenterItemSegment CreateSegment(IPresenterItemScene scene, long cueIn, long cueOut, string name)
        {
            Guard.ArgumentNull(nameof(scene), scene);
            Guard.ArgumentWrongType<PIScene>(nameof(scene), scene);

            // The Segment and the SegmentBasic carry the same cue range and name. The Segment also
            // starts with an empty Drawing.
            Renmevik.Library.Base.Segment segment =
               new Library.Base.Segment() { CueIn = cueIn, CueOut = cueOut, Name = name, Drawing = new Drawing() };
            // Silverlight doesn't support new SegmentBasic{...} so use the following code:
            Renmevik.Library.Base.SegmentBasic segmentBasic = new SegmentBasic();
            // Takes a negative temporary id from the shared counter, for example -1 for the first
            // segment created in the process.
            segmentBasic.Id = Interlocked.Decrement(ref s_segmentIdGenerator);
            segmentBasic.CueIn = cueIn;
            segmentBasic.CueOut = cueOut;
            segmentBasic.Name = name;
            segmentBasic.Description = String.Empty;
            // The parent ids come from the scene and its parent document, so scene.ParentDocument
            // must be set or this throws.
            segmentBasic.SceneId = scene.Id;
            segmentBasic.DocumentId = scene.ParentDocument.Id;
            Renmevik.Library.Base.SegmentBasic sementBasic2 = segmentBasic;

            // create presenter segment
            PISegment presenterSegment =
                new PISegment(segment, sementBasic2, scene.ContentReference.PoolId, scene.ContentReference.CollectionId, m_configuration.SegmentConfiguration);
            presenterSegment.PresenterContext = m_presenterContext;

            // There is no bCreateExtension parameter here, so an extension is attached whenever an
            // extension factory exists.
            if (m_presenterItemExtensionFactory != null)
            {
                // Attach extension
                IAggregatedObject extension = m_presenterItemExtensionFactory.CreateExtension(presenterSegment);
                presenterSegment.Extension = extension;
            }

            // Add to the scene.
            scene.AddSegment(presenterSegment);

            // The modified time is set in UTC, after the segment has been added to the scene.
            presenterSegment.ModifiedDate = System.DateTime.UtcNow;

            // A default name is applied only when name is null or empty and a setter exists. The
            // setter is looked up on the factory reached through the scene's presenter context,
            // which may be a different instance from this one. It receives the segment already
            // added to the scene, with its ids and time set. When name is empty,
            // scene.PresenterContext and its GlobalCacheManager must be non-null.
            if (String.IsNullOrEmpty(name) &&
                scene.PresenterContext.GlobalCacheManager.PresenterItemFactory.DefaultNameSetterForPISegment != null)
            {
                presenterSegment.Name = scene.PresenterContext.GlobalCacheManager.PresenterItemFactory.DefaultNameSetterForPISegment(presenterSegment);
            }
            return presenterSegment;
        }

        #endregion

        #region ICommonPresenterItemFactory Members
        public IPresenterItemMatch CreateSingleSceneDocument()
        {
            throw new NotImplementedException();
        }

        public IPresenterItemMatch CreateSingleSceneDocument(long collectionId)
        {
            throw new NotImplementedException();
        }

        public IPresenterItemMatch CreateSingleSceneDocument(DateTimeOffset createdDate, long collectionId)
        {
            throw new NotImplementedException();
        }
        #endregion
        #region ICommonPresenterItemFactory Members


        public IPresenterItemMatch CreateMatch(MatchBasic matchBasic, MatchExtended matchExtended, bool bCreateExtension)
        {
            throw new NotImplementedException();
        }

        #endregion

    }
}
