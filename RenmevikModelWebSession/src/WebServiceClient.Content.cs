/*
 * Wraps each web service operation as an ...Async method paired with a ...Completed event. Every
 * method hands Invoke the operation name, an anonymous object of its arguments, the caller's
 * userState and a callback. That callback raises the event with this client as sender. Most events
 * pass Invoke's AsyncCompletedEventArgs<T> through unchanged. Calls whose bool result only
 * confirms the change rebuild plain args from Error, Cancelled and UserState, dropping the bool.
 * The smart playlist call converts its answer first. Every event is raised through ?., so a
 * completion with no handler attached is lost; subscribe before calling.
 */
using System;
using System.ComponentModel;
using Renmevik.DCPSecurity.Base;
using Renmevik.Library.Base;
using Renmevik.Library.Web;

namespace Renmevik.Model.WebSession
{
    /// <summary>
    /// The content calls of the web service (channels, collections, matches, their scenes and
    /// segments, playlists, favorites, access) and the edition calls, which name their match by an
    /// edition context (the user's token and the content's ids). Each posts its arguments, named
    /// as here, to "{server}api/{Operation}"; the calls without a result complete with the plain
    /// System.ComponentModel.AsyncCompletedEventArgs.
    /// </summary>
    public partial class WebServiceClient
    {
        #region Channels

        /// <summary>The channel's summary.</summary>
        public void GetChannelInfoAsync(long channelId, string securityToken, object userState = null)
        {
            // GetChannelInfoCompleted receives Invoke's args as they are, so handlers check Error
            // before reading Result.
            Invoke<ChannelBasic>("GetChannelInfo", new { ChannelId = channelId, SecurityToken = securityToken }, userState, e => GetChannelInfoCompleted?.Invoke(this, e));
        }

        public event EventHandler<AsyncCompletedEventArgs<ChannelBasic>> GetChannelInfoCompleted;

        /// <summary>The subscription status of the channel.</summary>
        public void GetChannelStatusAsync(long channelId, string securityToken, object userState = null)
        {
            // Same channel-and-token argument object as GetChannelInfo; only the operation name
            // and result type differ.
            Invoke<ChannelStatus>("GetChannelStatus", new { ChannelId = channelId, SecurityToken = securityToken }, userState, e => GetChannelStatusCompleted?.Invoke(this, e));
        }

        public event EventHandler<AsyncCompletedEventArgs<ChannelStatus>> GetChannelStatusCompleted;

        /// <summary>What the signed-in user may do in the channel.</summary>
        public void GetUserChannelBondAsync(long channelId, string securityToken, object userState = null)
        {
            // The result describes the user the securityToken belongs to; the call sends no user
            // id.
            Invoke<UserChannelRights>("GetUserChannelBond", new { ChannelId = channelId, SecurityToken = securityToken }, userState, e => GetUserChannelBondCompleted?.Invoke(this, e));
        }

        public event EventHandler<AsyncCompletedEventArgs<UserChannelRights>> GetUserChannelBondCompleted;

        /// <summary>Puts shared content at the head of the channel.</summary>
        public void AddChannelHeadlineAsync(long channelId, string shareCode, string securityToken, object userState = null)
        {
            // The service returns a bool, but handlers see only Error, Cancelled and UserState, so
            // a false answer looks the same as true here.
            Invoke<bool>("AddChannelHeadline", new { ChannelId = channelId, ShareCode = shareCode, SecurityToken = securityToken }, userState, e => AddChannelHeadlineCompleted?.Invoke(this, new AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState)));
        }

        public event EventHandler<AsyncCompletedEventArgs> AddChannelHeadlineCompleted;

        /// <summary>The collections of the channel that the user may manage.</summary>
        public void GetManageableCollectionListAsync(long channelId, string securityToken, object userState = null)
        {
            // The array comes back as the service sent it; an empty channel and a missing array
            // are both left to the handler.
            Invoke<CollectionBasic[]>("GetManageableCollectionList", new { ChannelId = channelId, SecurityToken = securityToken }, userState, e => GetManageableCollectionListCompleted?.Invoke(this, e));
        }

        public event EventHandler<AsyncCompletedEventArgs<CollectionBasic[]>> GetManageableCollectionListCompleted;

        #endregion

        #region Collections

        /// <summary>The collection's summary.</summary>
        public void GetCollectionInfoAsync(long channelId, long collectionId, string securityToken, object userState = null)
        {
            // From here on each collection call adds CollectionId to the channel's arguments;
            // channelId and collectionId are both longs, so swapping them still compiles.
            Invoke<CollectionBasic>("GetCollectionInfo", new { ChannelId = channelId, CollectionId = collectionId, SecurityToken = securityToken }, userState, e => GetCollectionInfoCompleted?.Invoke(this, e));
        }

        public event EventHandler<AsyncCompletedEventArgs<CollectionBasic>> GetCollectionInfoCompleted;

        /// <summary>The collection's details.</summary>
        public void GetCollectionExtendedInfoAsync(long channelId, long collectionId, string securityToken, object userState = null)
        {
            // A separate operation and event from GetCollectionInfo: a handler on
            // GetCollectionInfoCompleted does not see this answer.
            Invoke<CollectionExtended>("GetCollectionExtendedInfo", new { ChannelId = channelId, CollectionId = collectionId, SecurityToken = securityToken }, userState, e => GetCollectionExtendedInfoCompleted?.Invoke(this, e));
        }

        public event EventHandler<AsyncCompletedEventArgs<CollectionExtended>> GetCollectionExtendedInfoCompleted;

        /// <summary>What the signed-in user may do in the collection.</summary>
        public void GetUserCollectionBondAsync(long channelId, long collectionId, string securityToken, object userState = null)
        {
            Invoke<UserCollectionRights>("GetUserCollectionBond", new { ChannelId = channelId, CollectionId = collectionId, SecurityToken = securityToken }, userState, e => GetUserCollectionBondCompleted?.Invoke(this, e));
        }

        public event EventHandler<AsyncCompletedEventArgs<UserCollectionRights>> GetUserCollectionBondCompleted;

        /// <summary>The members seated in the collection.</summary>
        public void GetCollectionSeatedMemberListAsync(long channelId, long collectionId, string securityToken, object userState = null)
        {
            // Members arrive as the same UserInfo type that SessionManager keeps for the signed-in
            // user.
            Invoke<UserInfo[]>("GetCollectionSeatedMemberList", new { ChannelId = channelId, CollectionId = collectionId, SecurityToken = securityToken }, userState, e => GetCollectionSeatedMemberListCompleted?.Invoke(this, e));
        }

        public event EventHandler<AsyncCompletedEventArgs<UserInfo[]>> GetCollectionSeatedMemberListCompleted;

        /// <summary>The ids of the promoted matches of the collection.</summary>
        public void GetPromoMatchesListInCollectionAsync(long channelId, long collectionId, string securityToken, object userState = null)
        {
            // Gives ids only; the array can be passed straight to GetMatchInfoListFromIdAsync as
            // matchIds to get the summaries.
            Invoke<long[]>("GetPromoMatchesListInCollection", new { ChannelId = channelId, CollectionId = collectionId, SecurityToken = securityToken }, userState, e => GetPromoMatchesListInCollectionCompleted?.Invoke(this, e));
        }

        public event EventHandler<AsyncCompletedEventArgs<long[]>> GetPromoMatchesListInCollectionCompleted;

        /// <summary>The collections that hold the match.</summary>
        public void GetSourceCollectionListAsync(long channelId, long matchId, string securityToken, object userState = null)
        {
            // Goes from a match back to its collections, so it takes channel and match ids but no
            // collection id.
            Invoke<CollectionBasic[]>("GetSourceCollectionList", new { ChannelId = channelId, MatchId = matchId, SecurityToken = securityToken }, userState, e => GetSourceCollectionListCompleted?.Invoke(this, e));
        }

        public event EventHandler<AsyncCompletedEventArgs<CollectionBasic[]>> GetSourceCollectionListCompleted;

        #endregion

        #region Matches

        /// <summary>The match's summary.</summary>
        public void GetMatchInfoAsync(long channelId, long collectionId, long matchId, string securityToken, object userState = null)
        {
            // Match calls take channel, collection and match ids in that order, all longs, so a
            // misplaced argument is not caught by the compiler.
            Invoke<MatchBasic>("GetMatchInfo", new { ChannelId = channelId, CollectionId = collectionId, MatchId = matchId, SecurityToken = securityToken }, userState, e => GetMatchInfoCompleted?.Invoke(this, e));
        }

        public event EventHandler<AsyncCompletedEventArgs<MatchBasic>> GetMatchInfoCompleted;

        /// <summary>The match's details.</summary>
        public void GetMatchExtendedInfoAsync(long channelId, long collectionId, long matchId, string securityToken, object userState = null)
        {
            Invoke<MatchExtended>("GetMatchExtendedInfo", new { ChannelId = channelId, CollectionId = collectionId, MatchId = matchId, SecurityToken = securityToken }, userState, e => GetMatchExtendedInfoCompleted?.Invoke(this, e));
        }

        public event EventHandler<AsyncCompletedEventArgs<MatchExtended>> GetMatchExtendedInfoCompleted;

        /// <summary>The summaries of the matches, in the ids' order.</summary>
        public void GetMatchInfoListFromIdAsync(long[] matchIds, string securityToken, object userState = null)
        {
            // All ids go in one request as the MatchIds array, with no channel or collection.
            Invoke<MatchBasic[]>("GetMatchInfoListFromId", new { MatchIds = matchIds, SecurityToken = securityToken }, userState, e => GetMatchInfoListFromIdCompleted?.Invoke(this, e));
        }

        public event EventHandler<AsyncCompletedEventArgs<MatchBasic[]>> GetMatchInfoListFromIdCompleted;

        /// <summary>Counts one more view of the match.</summary>
        public void IncrementMatchViewCountAsync(long channelId, long collectionId, long matchId, string securityToken, object userState = null)
        {
            // The bool the service returns is dropped, as for the other change calls; only Error
            // and Cancelled reach the handler.
            Invoke<bool>("IncrementMatchViewCount", new { ChannelId = channelId, CollectionId = collectionId, MatchId = matchId, SecurityToken = securityToken }, userState, e => IncrementMatchViewCountCompleted?.Invoke(this, new AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState)));
        }

        public event EventHandler<AsyncCompletedEventArgs> IncrementMatchViewCountCompleted;

        /// <summary>Where the match's media are uploaded.</summary>
        public void GetUploadParamsAsync(long collectionId, long matchId, string securityToken, object userState = null)
        {
            // Takes no ChannelId, unlike GetMatchInfo: collection then match.
            Invoke<UploadParams>("GetUploadParams", new { CollectionId = collectionId, MatchId = matchId, SecurityToken = securityToken }, userState, e => GetUploadParamsCompleted?.Invoke(this, e));
        }

        public event EventHandler<AsyncCompletedEventArgs<UploadParams>> GetUploadParamsCompleted;

        /// <summary>The files attached to the match.</summary>
        public void GetAttachedFileListAsync(long channelId, long collectionId, long matchId, string securityToken, bool includeHidden, object userState = null)
        {
            // includeHidden comes last among the parameters, after securityToken; the argument
            // object names it, so its position there has no effect on what is sent.
            Invoke<DownloadFileInfo[]>("GetAttachedFileList", new { ChannelId = channelId, CollectionId = collectionId, MatchId = matchId, SecurityToken = securityToken, IncludeHidden = includeHidden }, userState, e => GetAttachedFileListCompleted?.Invoke(this, e));
        }

        public event EventHandler<AsyncCompletedEventArgs<DownloadFileInfo[]>> GetAttachedFileListCompleted;

        /// <summary>How many high quality video files the match has.</summary>
        public void GetHighQualityVideoFileCountAsync(long collectionId, long matchId, string securityToken, object userState = null)
        {
            // The count call takes no channel id, while GetHighQualityVideoFileList below does;
            // both still need collection and match.
            Invoke<int>("GetHighQualityVideoFileCount", new { CollectionId = collectionId, MatchId = matchId, SecurityToken = securityToken }, userState, e => GetHighQualityVideoFileCountCompleted?.Invoke(this, e));
        }

        public event EventHandler<AsyncCompletedEventArgs<int>> GetHighQualityVideoFileCountCompleted;

        /// <summary>The match's high quality video files.</summary>
        public void GetHighQualityVideoFileListAsync(long channelId, long collectionId, long matchId, string securityToken, object userState = null)
        {
            Invoke<DownloadFileInfo[]>("GetHighQualityVideoFileList", new { ChannelId = channelId, CollectionId = collectionId, MatchId = matchId, SecurityToken = securityToken }, userState, e => GetHighQualityVideoFileListCompleted?.Invoke(this, e));
        }

        public event EventHandler<AsyncCompletedEventArgs<DownloadFileInfo[]>> GetHighQualityVideoFileListCompleted;

        /// <summary>The text annotations of the match (sceneId 0: all).</summary>
        public void GetAnnotationListAsync(long matchId, long sceneId, string securityToken, object userState = null)
        {
            // Keyed by match and scene only, without channel or collection.
            Invoke<TextualAnnotation[]>("GetAnnotationList", new { MatchId = matchId, SceneId = sceneId, SecurityToken = securityToken }, userState, e => GetAnnotationListCompleted?.Invoke(this, e));
        }

        public event EventHandler<AsyncCompletedEventArgs<TextualAnnotation[]>> GetAnnotationListCompleted;

        #endregion

        #region Scenes and segments

        /// <summary>The scenes of the match.</summary>
        public void GetSceneInfoListAsync(long collectionId, long matchId, string securityToken, object userState = null)
        {
            // Lists the scenes of one match; GetScenesInfoListAsync below differs by one letter in
            // name but takes scene ids, and raises its own event.
            Invoke<SceneBasic[]>("GetSceneInfoList", new { CollectionId = collectionId, MatchId = matchId, SecurityToken = securityToken }, userState, e => GetSceneInfoListCompleted?.Invoke(this, e));
        }

        public event EventHandler<AsyncCompletedEventArgs<SceneBasic[]>> GetSceneInfoListCompleted;

        /// <summary>The summaries of the scenes.</summary>
        public void GetScenesInfoListAsync(long[] sceneIds, string securityToken, object userState = null)
        {
            Invoke<SceneBasic[]>("GetScenesInfoList", new { SceneIds = sceneIds, SecurityToken = securityToken }, userState, e => GetScenesInfoListCompleted?.Invoke(this, e));
        }

        public event EventHandler<AsyncCompletedEventArgs<SceneBasic[]>> GetScenesInfoListCompleted;

        /// <summary>The details of the scenes.</summary>
        public void GetSceneExtendedInfoListAsync(long[] sceneIds, string securityToken, object userState = null)
        {
            // Also takes scene ids like GetScenesInfoList, but answers on
            // GetSceneExtendedInfoListCompleted with a different result type.
            Invoke<SceneExtendedWithId[]>("GetSceneExtendedInfoList", new { SceneIds = sceneIds, SecurityToken = securityToken }, userState, e => GetSceneExtendedInfoListCompleted?.Invoke(this, e));
        }

        public event EventHandler<AsyncCompletedEventArgs<SceneExtendedWithId[]>> GetSceneExtendedInfoListCompleted;

        /// <summary>The segments of the match.</summary>
        public void GetSegmentInfoListAsync(long collectionId, long matchId, bool excludeAnnotationSegments, string securityToken, object userState = null)
        {
            // excludeAnnotationSegments sits before securityToken here, unlike includeHidden in
            // GetAttachedFileList.
            Invoke<SegmentBasic[]>("GetSegmentInfoList", new { CollectionId = collectionId, MatchId = matchId, ExcludeAnnotationSegments = excludeAnnotationSegments, SecurityToken = securityToken }, userState, e => GetSegmentInfoListCompleted?.Invoke(this, e));
        }

        public event EventHandler<AsyncCompletedEventArgs<SegmentBasic[]>> GetSegmentInfoListCompleted;

        /// <summary>The summaries of the segments.</summary>
        public void GetSegmentsInfoListAsync(long[] segmentIds, string securityToken, object userState = null)
        {
            // Segment summaries by ids, in one request; the SegmentBasic[] type matches
            // GetSegmentInfoList, but the event is separate.
            Invoke<SegmentBasic[]>("GetSegmentsInfoList", new { SegmentIds = segmentIds, SecurityToken = securityToken }, userState, e => GetSegmentsInfoListCompleted?.Invoke(this, e));
        }

        public event EventHandler<AsyncCompletedEventArgs<SegmentBasic[]>> GetSegmentsInfoListCompleted;

        /// <summary>The details of the match's segments.</summary>
        public void GetSegmentExtendedInfoListAsync(long matchId, bool includeKeywords, string securityToken, object userState = null)
        {
            // Takes only the match id and includeKeywords, with no collection id, unlike
            // GetSegmentInfoList.
            Invoke<SegmentExtended[]>("GetSegmentExtendedInfoList", new { MatchId = matchId, IncludeKeywords = includeKeywords, SecurityToken = securityToken }, userState, e => GetSegmentExtendedInfoListCompleted?.Invoke(this, e));
        }

        public event EventHandler<AsyncCompletedEventArgs<SegmentExtended[]>> GetSegmentExtendedInfoListCompleted;

        /// <summary>The keywords of the match's segments.</summary>
        public void GetSegmentKeywordListWithIdListAsync(long matchId, bool includeEmpty, string securityToken, object userState = null)
        {
            // includeEmpty is sent as given.
            Invoke<KeywordListWithId[]>("GetSegmentKeywordListWithIdList", new { MatchId = matchId, IncludeEmpty = includeEmpty, SecurityToken = securityToken }, userState, e => GetSegmentKeywordListWithIdListCompleted?.Invoke(this, e));
        }

        public event EventHandler<AsyncCompletedEventArgs<KeywordListWithId[]>> GetSegmentKeywordListWithIdListCompleted;

        #endregion

        #region Playlists

        /// <summary>
        /// The smart playlist, with its query (WebServiceClient.Search.cs: the service gives the
        /// search as its text and order).
        /// </summary>
        public void GetSmartPlaylistInfoAsync(long playlistId, string securityToken, object userState = null)
        {
            // The answer is converted with ToSmartPlayList only when there is no error and a
            // result exists. A failed call yields a null playlist with the error. A successful
            // call that returned nothing yields a null playlist and a null Error, so handlers must
            // test Result as well.
            Invoke<SmartPlaylistAnswer>("GetSmartPlaylistInfo", new { PlaylistId = playlistId, SecurityToken = securityToken }, userState,
                e => GetSmartPlaylistInfoCompleted?.Invoke(this, new AsyncCompletedEventArgs<SmartPlayList>(e.Error != null || e.Result == null ? null : e.Result.ToSmartPlayList(), e.Error, e.Cancelled, e.UserState)));
        }

        public event EventHandler<AsyncCompletedEventArgs<SmartPlayList>> GetSmartPlaylistInfoCompleted;

        /// <summary>The items of the static playlist from startIndex to endIndex.</summary>
        public void GetStaticPlaylistItemInfoListAsync(long playlistId, long startIndex, long endIndex, string securityToken, object userState = null)
        {
            // startIndex and endIndex go to the service as given; nothing here checks that
            // startIndex is not past endIndex.
            Invoke<StaticPlaylistItemBasic[]>("GetStaticPlaylistItemInfoList", new { PlaylistId = playlistId, StartIndex = startIndex, EndIndex = endIndex, SecurityToken = securityToken }, userState, e => GetStaticPlaylistItemInfoListCompleted?.Invoke(this, e));
        }

        public event EventHandler<AsyncCompletedEventArgs<StaticPlaylistItemBasic[]>> GetStaticPlaylistItemInfoListCompleted;

        #endregion

        #region Favorites

        /// <summary>Adds the match to the user's favorites.</summary>
        public void AddMatchToFavoriteAsync(long channelId, long collectionId, long matchId, string securityToken, object userState = null)
        {
            // Add and Remove below drop the service's bool; IsMatchFavorite keeps its bool,
            // because that bool is the answer.
            Invoke<bool>("AddMatchToFavorite", new { ChannelId = channelId, CollectionId = collectionId, MatchId = matchId, SecurityToken = securityToken }, userState, e => AddMatchToFavoriteCompleted?.Invoke(this, new AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState)));
        }

        public event EventHandler<AsyncCompletedEventArgs> AddMatchToFavoriteCompleted;

        /// <summary>Removes the match from the user's favorites.</summary>
        public void RemoveMatchFromFavoriteAsync(long channelId, long collectionId, long matchId, string securityToken, object userState = null)
        {
            Invoke<bool>("RemoveMatchFromFavorite", new { ChannelId = channelId, CollectionId = collectionId, MatchId = matchId, SecurityToken = securityToken }, userState, e => RemoveMatchFromFavoriteCompleted?.Invoke(this, new AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState)));
        }

        public event EventHandler<AsyncCompletedEventArgs> RemoveMatchFromFavoriteCompleted;

        /// <summary>Whether the match is one of the user's favorites.</summary>
        public void IsMatchFavoriteAsync(long channelId, long collectionId, long matchId, string securityToken, object userState = null)
        {
            // Result true or false is the answer; on error Result is left to Invoke, so read it
            // only when Error is null.
            Invoke<bool>("IsMatchFavorite", new { ChannelId = channelId, CollectionId = collectionId, MatchId = matchId, SecurityToken = securityToken }, userState, e => IsMatchFavoriteCompleted?.Invoke(this, e));
        }

        public event EventHandler<AsyncCompletedEventArgs<bool>> IsMatchFavoriteCompleted;

        /// <summary>How many favorites the user has.</summary>
        public void CountFavoriteMatchAsync(string securityToken, object userState = null)
        {
            // Sends only the token, so the user is whoever the token stands for.
            Invoke<int>("CountFavoriteMatch", new { SecurityToken = securityToken }, userState, e => CountFavoriteMatchCompleted?.Invoke(this, e));
        }

        public event EventHandler<AsyncCompletedEventArgs<int>> CountFavoriteMatchCompleted;

        /// <summary>The references of the user's favorites.</summary>
        public void GetFavoriteMatchListAsync(string securityToken, object userState = null)
        {
            // The DCPReference items can be passed as contentReference to the access calls below.
            Invoke<DCPReference[]>("GetFavoriteMatchList", new { SecurityToken = securityToken }, userState, e => GetFavoriteMatchListCompleted?.Invoke(this, e));
        }

        public event EventHandler<AsyncCompletedEventArgs<DCPReference[]>> GetFavoriteMatchListCompleted;

        #endregion

        #region Access

        /// <summary>Whether anyone may read the content.</summary>
        public void HasPublicReadAccessRightsAsync(DCPReference contentReference, string securityToken, object userState = null)
        {
            // Access calls take one DCPReference for the content instead of separate ids.
            Invoke<bool>("HasPublicReadAccessRights", new { ContentReference = contentReference, SecurityToken = securityToken }, userState, e => HasPublicReadAccessRightsCompleted?.Invoke(this, e));
        }

        public event EventHandler<AsyncCompletedEventArgs<bool>> HasPublicReadAccessRightsCompleted;

        /// <summary>Whether the content exists and the user may read it.</summary>
        public void CheckContentAccessAsync(DCPReference contentReference, string securityToken, object userState = null)
        {
            // The ContentAccessFlags value reaches the handler unchanged; the flags are read
            // there.
            Invoke<ContentAccessFlags>("CheckContentAccess", new { ContentReference = contentReference, SecurityToken = securityToken }, userState, e => CheckContentAccessCompleted?.Invoke(this, e));
        }

        public event EventHandler<AsyncCompletedEventArgs<ContentAccessFlags>> CheckContentAccessCompleted;

        /// <summary>A link that gives limited access to the content.</summary>
        public void GetLimitedSharingUrlAsync(DCPReference contentReference, string securityToken, object userState = null)
        {
            // The link string is passed through unchanged.
            Invoke<string>("GetLimitedSharingUrl", new { ContentReference = contentReference, SecurityToken = securityToken }, userState, e => GetLimitedSharingUrlCompleted?.Invoke(this, e));
        }

        public event EventHandler<AsyncCompletedEventArgs<string>> GetLimitedSharingUrlCompleted;

        #endregion

        #region Edition

        /// <summary>Renames the match of the edition context and sets its description.</summary>
        public void ModifyMatchInfoAsync(EditionContext editionContext, string name, string description, object userState = null)
        {
            // Edition calls send no separate token. Name and description always go together, so
            // changing one means sending the current value of the other.
            Invoke<bool>("ModifyMatchInfo", new { EditionContext = editionContext, Name = name, Description = description }, userState, e => ModifyMatchInfoCompleted?.Invoke(this, new AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState)));
        }

        public event EventHandler<AsyncCompletedEventArgs> ModifyMatchInfoCompleted;

        /// <summary>Sets the keywords of the match of the edition context.</summary>
        public void ModifyMatchKeywordsAsync(EditionContext editionContext, KeywordList keywords, object userState = null)
        {
            // The whole KeywordList is sent at once.
            Invoke<bool>("ModifyMatchKeywords", new { EditionContext = editionContext, Keywords = keywords }, userState, e => ModifyMatchKeywordsCompleted?.Invoke(this, new AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState)));
        }

        public event EventHandler<AsyncCompletedEventArgs> ModifyMatchKeywordsCompleted;

        /// <summary>Takes the match's thumbnail from a scene at a video position; gives the thumbnail's address.</summary>
        public void ModifyMatchThumbnailAsync(EditionContext editionContext, long sceneId, long videoPosition, object userState = null)
        {
            // Unlike the other change calls, this keeps its string result, the thumbnail's
            // address.
            Invoke<string>("ModifyMatchThumbnail", new { EditionContext = editionContext, SceneId = sceneId, VideoPosition = videoPosition }, userState, e => ModifyMatchThumbnailCompleted?.Invoke(this, e));
        }

        public event EventHandler<AsyncCompletedEventArgs<string>> ModifyMatchThumbnailCompleted;

        /// <summary>Promotes the match in the collection of the edition context, or stops promoting it.</summary>
        public void PromoteMatchAsync(EditionContext editionContext, long matchId, bool promoted, object userState = null)
        {
            // The match is named by matchId beside the edition context; promoted true promotes and
            // false stops promoting.
            Invoke<bool>("PromoteMatch", new { EditionContext = editionContext, MatchId = matchId, Promoted = promoted }, userState, e => PromoteMatchCompleted?.Invoke(this, new AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState)));
        }

        public event EventHandler<AsyncCompletedEventArgs> PromoteMatchCompleted;

        /// <summary>Attaches a file already on the media server to the match of the edition context.</summary>
        public void AddAttachmentAsync(EditionContext editionContext, string filenameOnMediaServer, string originalFilename, object userState = null)
        {
            // The DownloadFileInfo result describes the new attachment and reaches the handler
            // unchanged.
            Invoke<DownloadFileInfo>("AddAttachment", new { EditionContext = editionContext, FilenameOnMediaServer = filenameOnMediaServer, OriginalFilename = originalFilename }, userState, e => AddAttachmentCompleted?.Invoke(this, e));
        }

        public event EventHandler<AsyncCompletedEventArgs<DownloadFileInfo>> AddAttachmentCompleted;

        /// <summary>Removes an attached file from the match of the edition context.</summary>
        public void DeleteAttachmentAsync(EditionContext editionContext, string directUrl, string originalFilename, object userState = null)
        {
            // The file is named by directUrl and originalFilename, not by an id; the bool result
            // is dropped.
            Invoke<bool>("DeleteAttachment", new { EditionContext = editionContext, DirectUrl = directUrl, OriginalFilename = originalFilename }, userState, e => DeleteAttachmentCompleted?.Invoke(this, new AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState)));
        }

        public event EventHandler<AsyncCompletedEventArgs> DeleteAttachmentCompleted;

        /// <summary>Adds a text annotation to the match; gives its id.</summary>
        public void AddDocumentAnnotationAsync(EditionContext editionContext, TextualAnnotation annotation, object userState = null)
        {
            // The long result is the new annotation's id, which DeleteDocumentAnnotationAsync
            // takes as annotationId.
            Invoke<long>("AddDocumentAnnotation", new { EditionContext = editionContext, Annotation = annotation }, userState, e => AddDocumentAnnotationCompleted?.Invoke(this, e));
        }

        public event EventHandler<AsyncCompletedEventArgs<long>> AddDocumentAnnotationCompleted;

        /// <summary>Changes a text annotation of the match.</summary>
        public void EditDocumentAnnotationAsync(EditionContext editionContext, TextualAnnotation annotation, object userState = null)
        {
            // The whole annotation object is sent; the bool result is dropped as for the other
            // change calls.
            Invoke<bool>("EditDocumentAnnotation", new { EditionContext = editionContext, Annotation = annotation }, userState, e => EditDocumentAnnotationCompleted?.Invoke(this, new AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState)));
        }

        public event EventHandler<AsyncCompletedEventArgs> EditDocumentAnnotationCompleted;

        /// <summary>Removes a text annotation of the match.</summary>
        public void DeleteDocumentAnnotationAsync(EditionContext editionContext, long annotationId, object userState = null)
        {
            // Only the annotation id is sent beside the edition context.
            Invoke<bool>("DeleteDocumentAnnotation", new { EditionContext = editionContext, AnnotationId = annotationId }, userState, e => DeleteDocumentAnnotationCompleted?.Invoke(this, new AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState)));
        }

        public event EventHandler<AsyncCompletedEventArgs> DeleteDocumentAnnotationCompleted;

        #endregion
    }
}
