/*
 * Declares the input for creating a channel: a validated channel name and default collection name,
 * a description, an audience chosen from a supported list and held as both a name and a code,
 * client app info and an overall IsValid flag.
 */
using Renmevik.DCPSecurity.Base;
using Renmevik.Windows.Input;
using System;
using System.ComponentModel;
using Renmevik.Common;

namespace Renmevik.ViewModel.Publisher
{
  /// <summary>
  /// Delegate for channel creation failure.
  /// </summary>
  /// <param name="error">Error that caused the channel creation failure</param>
  public delegate void ChannelCreationFailEventHandler(object sender, Exception error);
  /// <summary>
  /// Success reports the new channel's id as a long.
  /// </summary>
  public delegate void ChannelCreationSuccessEventHandler(object sender, long channelId);

  public interface IChannelCreationInfoViewModel : INotifyPropertyChanged, IViewModelBase
  {
    #region Properties

    string ChannelName { get; set; }
    ISyntaxValidator ChannelNameValidator { get; }

    string DefaultCollectionName { get; set; }
    ISyntaxValidator CollectionNameValidator { get; }

    string Description { get; set; }

    string[] SupportedAudience { get; }
    string Audience { get; set; }
    string AudienceCode { get; set; }

    ClientAppInfo ClientAppInfo { get; set; }

    bool IsValid { get; }
    #endregion
  }
}
