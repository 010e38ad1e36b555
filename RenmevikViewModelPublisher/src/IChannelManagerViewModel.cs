/*
 * Declares the view model for one channel. It covers identity, logo, status and type, storage
 * quota, expiry, owner contact and management links, plus flags for what the user may do next. It
 * can refresh its data and create collections or personal access, and exposes the creation inputs,
 * busy flags, an error, and events for created collections and personal access. A separate
 * provider interface hands out one such view model.
 */
using System;
using System.ComponentModel;
using System.Windows.Input;
using Renmevik.DCPSecurity.Base;

namespace Renmevik.ViewModel.Publisher
{
  public interface IChannelManagerViewModel : INotifyPropertyChanged
  {
    #region Events
    event EventHandler CollectionCreated;
    event EventHandler PersonalAccessCreated;
    #endregion

    #region Commands
    ICommand CreateCollectionCommand { get; }
    ICommand CreatePersonalAccessCommand { get; }
    #endregion

    #region Properties
    long Id { get; }
    string Name { get; }
    string ChannelLogoUrl { get; }
    bool CanUploadTo { get; }
    bool SupportsTaggingService { get; }
    ChannelStatusStateEnum ChannelStatus { get; }
    /// <summary>
    /// Quota is given in bytes, both current and maximum, and as a whole-number percentage.
    /// </summary>
    long CurrentQuotaInBytes { get; }
    long MaximalQuotaInBytes { get; }
    long PercentQuota { get; }
    bool CanExpandQuota { get; }
    DateTime ExpirationDate { get; }
    bool CanExtendValidity { get; }
    bool CanExtendFeatures { get; }
    bool CanCreateCollection { get; }
    bool CanCreatePersonalAccess { get; }
    bool IsRetrievingData { get; }
    bool IsCreatingCollection { get; }
    Exception Error { get; set; }
    string ChannelOwnerName { get; }
    string ChannelOwnerEmailUrl { get; }
    string ChannelOwnerEmail { get; }
    string ManageChannelUrl { get; }
    string UpgradeChannelUrl { get; }
    ChannelType ChannelType { get; }
    bool IsFreeChannel { get; }
    ICollectionCreationInfoViewModel CollectionCreationInfo { get; }
    IPersonalAccessCreationInfoViewModel PersonalAccessCreationInfo { get; }
    CollectionAccessType[] AllowedCollectionAccessTypes { get; }

    #endregion

    #region Methods
    void Refresh();
    void CreateCollection();
    void CreatePersonalAccess();
    #endregion
  }
  public interface IChannelManagerViewModelProvider
  {
    IChannelManagerViewModel ChannelManagerViewModel { get; }
  }
}
