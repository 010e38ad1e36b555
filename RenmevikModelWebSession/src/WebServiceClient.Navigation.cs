using System;
using System.Collections.Generic;
using System.Linq;
using Renmevik.Library.Base;
using Renmevik.Library.Web;
using Renmevik.LibraryCore.WebServices;

namespace Renmevik.Model.WebSession
{
    /// <summary>
    /// The navigation calls of the web service that the organizer makes: a channel's navigation
    /// trees, the groups of a navigation level and the number of items under a navigation path.
    /// Also the organizer's edits of match lists (delete from the pool, take out of a collection)
    /// and the channel's keyword templates that the publisher tags uploads with. Each posts its
    /// arguments, named as here, to "{server}api/{Operation}".
    /// </summary>
    public partial class WebServiceClient
    {
        #region Navigation

        /// <summary>The navigation trees the channel offers.</summary>
        public void GetNavigationTreeDefinitionListAsync(long channelId, string securityToken, object userState = null)
        {
            Invoke<NavigationTreeDefinitionList>("GetNavigationTreeDefinitionList", new { ChannelId = channelId, SecurityToken = securityToken }, userState, e => GetNavigationTreeDefinitionListCompleted?.Invoke(this, e));
        }

        public event EventHandler<AsyncCompletedEventArgs<NavigationTreeDefinitionList>> GetNavigationTreeDefinitionListCompleted;

        /// <summary>
        /// The groups of the level that follows the navigation context's path, in the channel (in
        /// one of its collections when collectionId is not 0), from startIndex to endIndex (both
        /// included).
        /// </summary>
        public void GetNavigationGroupListAsync(long channelId, long collectionId, NavigationContext navigationContext, bool documentIsTarget, long startIndex, long endIndex, string securityToken, object userState = null)
        {
            Invoke<NavigationGroup[]>("GetNavigationGroupList", NavigationRequest(channelId, collectionId, navigationContext.NavigationPath, navigationContext.NavigationHeader, documentIsTarget, startIndex, endIndex, securityToken), userState, e => GetNavigationGroupListCompleted?.Invoke(this, e));
        }

        public event EventHandler<AsyncCompletedEventArgs<NavigationGroup[]>> GetNavigationGroupListCompleted;

        /// <summary>The number of groups of the level that follows the navigation context's path.</summary>
        public void GetNavigationGroupCountAsync(long channelId, long collectionId, NavigationContext navigationContext, bool documentIsTarget, string securityToken, object userState = null)
        {
            Invoke<long>("GetNavigationGroupCount", NavigationRequest(channelId, collectionId, navigationContext.NavigationPath, navigationContext.NavigationHeader, documentIsTarget, 0, -1, securityToken), userState, e => GetNavigationGroupCountCompleted?.Invoke(this, e));
        }

        public event EventHandler<AsyncCompletedEventArgs<long>> GetNavigationGroupCountCompleted;

        /// <summary>The number of documents (or segments, when documents are not the target) under the navigation path.</summary>
        public void GetNavigationItemCountAsync(long channelId, long collectionId, NavigationPath navigationPath, bool documentIsTarget, string securityToken, object userState = null)
        {
            Invoke<long>("GetNavigationItemCount", NavigationRequest(channelId, collectionId, navigationPath, null, documentIsTarget, 0, -1, securityToken), userState, e => GetNavigationItemCountCompleted?.Invoke(this, e));
        }

        public event EventHandler<AsyncCompletedEventArgs<long>> GetNavigationItemCountCompleted;

        /// <summary>
        /// A navigation request as the service takes it: each step of the path and the header as
        /// where it searches (NavigationSourceEnum) and its keyword.
        /// </summary>
        private static object NavigationRequest(long channelId, long collectionId, NavigationPath navigationPath, NavigationHeader navigationHeader, bool documentIsTarget, long startIndex, long endIndex, string securityToken)
        {
            return new
            {
                ChannelId = channelId,
                CollectionId = collectionId,
                Path = navigationPath == null ? new object[0] : navigationPath.Select(item => NavigationStep(item.NavigationHeader.NavigationSource, item.KeywordValue)).ToArray(),
                Header = navigationHeader == null ? null : NavigationStep(navigationHeader.NavigationSource, navigationHeader.KeywordHeader),
                DocumentIsTarget = documentIsTarget,
                StartIndex = startIndex,
                EndIndex = endIndex,
                SecurityToken = securityToken,
            };
        }

        private static object NavigationStep(NavigationHeader.NavigationSourceEnum source, Keyword keyword)
        {
            return new { Source = (int)source, Keyword = keyword == null ? new List<string>() : keyword.ToList() };
        }

        #endregion

        #region Match list edits

        /// <summary>Deletes the match from the pool (channel) of the edition context.</summary>
        public void DeleteMatchFromPoolAsync(EditionContext editionContext, long matchId, object userState = null)
        {
            Invoke<bool>("DeleteMatchFromPool", new { EditionContext = editionContext, MatchId = matchId }, userState, e => DeleteMatchFromPoolCompleted?.Invoke(this, e));
        }

        public event EventHandler<AsyncCompletedEventArgs<bool>> DeleteMatchFromPoolCompleted;

        /// <summary>Takes the match out of the collection of the edition context; answers whether it is now in no collection.</summary>
        public void RemoveMatchFromCollectionAsync(EditionContext editionContext, long matchId, object userState = null)
        {
            Invoke<bool>("RemoveMatchFromCollection", new { EditionContext = editionContext, MatchId = matchId }, userState, e => RemoveMatchFromCollectionCompleted?.Invoke(this, e));
        }

        public event EventHandler<AsyncCompletedEventArgs<bool>> RemoveMatchFromCollectionCompleted;

        #endregion

        #region Keyword templates

        /// <summary>The keyword templates of the channel, for its documents, scenes and segments.</summary>
        public void GetChannelKeywordTemplatesAsync(long channelId, string securityToken, object userState = null)
        {
            Invoke<KeywordTemplatesUploaderInfo>("GetChannelKeywordTemplates", new { ChannelId = channelId, SecurityToken = securityToken }, userState, e => GetChannelKeywordTemplatesCompleted?.Invoke(this, e));
        }

        public event EventHandler<AsyncCompletedEventArgs<KeywordTemplatesUploaderInfo>> GetChannelKeywordTemplatesCompleted;

        #endregion
    }
}
