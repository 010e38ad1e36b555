using System;
using Renmevik.Library.Base;

namespace Renmevik.Model.WebSession
{
    /// <summary>
    /// The branding call of the web service: the channels that a branded product (named by its
    /// product id, on Android its package name) shows in its navigation.
    /// </summary>
    public partial class WebServiceClient
    {
        #region Branding

        /// <summary>The channels of the branded product, in the order the product lists them.</summary>
        public void GetProductChannelListAsync(string productId, string securityToken, object userState = null)
        {
            Invoke<ChannelBasic[]>("GetProductChannelList", new { ProductId = productId, SecurityToken = securityToken }, userState, e => GetProductChannelListCompleted?.Invoke(this, e));
        }

        public event EventHandler<AsyncCompletedEventArgs<ChannelBasic[]>> GetProductChannelListCompleted;

        #endregion
    }
}
