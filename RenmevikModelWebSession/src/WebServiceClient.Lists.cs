using System;
using System.ComponentModel;
using Renmevik.Library.Base;
using Renmevik.Library.Web;
using Renmevik.Model.Presenter;

namespace Renmevik.Model.WebSession
{
    /// <summary>
    /// The list, search, match and playlist calls of the web service that the web presenter
    /// (its retrievers and items) makes. Each posts its arguments, named as here, to
    /// "{server}api/{Operation}".
    /// </summary>
    public partial class WebServiceClient
    {
        #region Channels

        /// <summary>The channel's extended information.</summary>
        public void GetChannelExtendedInfoAsync(long channelId, string securityToken, object userState = null)
        {
            Invoke<ChannelExtended>("GetChannelExtendedInfo", new { ChannelId = channelId, SecurityToken = securityToken }, userState, e => GetChannelExtendedInfoCompleted?.Invoke(this, e));
        }

        public event EventHandler<AsyncCompletedEventArgs<ChannelExtended>> GetChannelExtendedInfoCompleted;

        /// <summary>The keywords used on the segments of the channel of the edition context, with their use counts.</summary>
        public void GetSegmentKeywordManagerAsync(EditionContext editionContext, object userState = null)
        {
            Invoke<KeywordManagerRawItem[]>("GetSegmentKeywordManager", new { EditionContext = editionContext }, userState, e => GetSegmentKeywordManagerCompleted?.Invoke(this, e));
        }

        public event EventHandler<AsyncCompletedEventArgs<KeywordManagerRawItem[]>> GetSegmentKeywordManagerCompleted;

        #endregion
    }
}
