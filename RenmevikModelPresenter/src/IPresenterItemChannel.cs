/*
 * Declares a channel presenter item: its web address, whether the public may read it, the user's
 * rights on it, and its status, which can be set and comes with a flag telling whether it has been
 * retrieved.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using Renmevik.Library.Base;

namespace Renmevik.Model.Presenter
{
    /// <summary>
    /// A channel that holds collections.
    /// </summary>
    public interface IPresenterItemChannel : IPresenterItem
    {
        string WebUrl { get; }
        bool HasPublicReadAccess { get; }
        Renmevik.DCPSecurity.Base.UserChannelRights UserChannelBond { get; }
        bool IsChannelStatusRetrieved { get; }
        Renmevik.DCPSecurity.Base.ChannelStatus ChannelStatus { get; set; }
    }
}
