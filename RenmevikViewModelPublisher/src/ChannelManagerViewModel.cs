/*
 * Adapts the synchronization scheduler's current subscription to the channel manager contract.
 * Quota, status, validity and expiry are read on each access through the private Subscription and
 * Status properties, so they follow whichever subscription the scheduler holds now. When there is
 * none they fall back to zero, Expired or MinValue. Creating a collection goes through the local
 * presenter context's global cache manager and then notifies the scheduler; the
 * IsCreatingCollection flag brackets that work and disables CanCreateCollection meanwhile.
 * Failures land in Error rather than propagating, and CollectionCreated is raised only after a
 * successful creation.
 */
using System;
using System.Windows.Input;
using Renmevik.Common;
using Renmevik.DCPSecurity.Base;
using Renmevik.Library.Synchronization;
using Renmevik.Model.LocalPresenter;
using Renmevik.Model.Presenter;
using Renmevik.Model.PresenterCommon;
using Renmevik.Model.Session;

namespace Renmevik.ViewModel.Publisher
{
  /// <summary>
  /// The account's channel as the synchronization scheduler's subscription knows it. A collection
  /// is created in the local library (saved at once and added to the local cache, whose listeners
  /// show it), and the scheduler is told of it, so the next synchronization creates it in the
  /// channel.
  /// </summary>
  public class ChannelManagerViewModel : BindableObject, IChannelManagerViewModel
  {
    #region Constructor

    public ChannelManagerViewModel(IPresenterContext localPresenterContext, ISynchronizationScheduler synchronizationScheduler)
    {
      m_localPresenterContext = localPresenterContext;
      m_synchronizationScheduler = synchronizationScheduler;
    }

    #endregion

    #region Events

    public event EventHandler CollectionCreated;
    public event EventHandler PersonalAccessCreated;

    #endregion

    #region Commands

    /// <summary>
    /// Created on first read and then reused, so every binding sees the same command instance; no
    /// command binding for it is made in this class.
    /// </summary>
    public ICommand CreateCollectionCommand
    {
      get
      {
        if (m_createCollectionCommand == null)
          m_createCollectionCommand = new RoutedCommand("CreateCollectionCommand", typeof(ChannelManagerViewModel));
        return m_createCollectionCommand;
      }
    }

    public ICommand CreatePersonalAccessCommand
    {
      get
      {
        if (m_createPersonalAccessCommand == null)
          m_createPersonalAccessCommand = new RoutedCommand("CreatePersonalAccessCommand", typeof(ChannelManagerViewModel));
        return m_createPersonalAccessCommand;
      }
    }

    #endregion

    #region Properties

    public long Id
    {
      // Zero stands for no subscription; the id is read from the subscription on each call, not
      // cached.
      get { return Subscription != null ? Subscription.ChannelId : 0; }
    }

    public string Name
    {
      get { return null; }
    }

    public string ChannelLogoUrl
    {
      get { return null; }
    }

    public bool CanUploadTo
    {
      get { return Subscription != null && Subscription.IsValid; }
    }

    public bool SupportsTaggingService
    {
      get { return false; }
    }

    public ChannelStatusStateEnum ChannelStatus
    {
      // With no subscription, or no status on it, the channel counts as Expired.
      get { return Status != null ? Status.State : ChannelStatusStateEnum.Expired; }
    }

    public long CurrentQuotaInBytes
    {
      // Megabytes are multiplied by 1024 twice: a status of 250 MB gives 262,144,000 bytes, and no
      // status gives 0.
      get { return Status != null ? Status.CurrentQuotaInMB * 1024 * 1024 : 0; }
    }

    public long MaximalQuotaInBytes
    {
      get { return Status != null ? Status.MaximalQuotaInMB * 1024 * 1024 : 0; }
    }

    public long PercentQuota
    {
      // Integer percentage, truncated: 250 MB of 1000 MB gives 262,144,000 * 100 / 1,048,576,000 =
      // 25, and 333 of 1000 gives 33; a zero maximum yields 0 instead of a division by zero.
      get { return MaximalQuotaInBytes > 0 ? CurrentQuotaInBytes * 100 / MaximalQuotaInBytes : 0; }
    }

    public bool CanExpandQuota
    {
      get { return false; }
    }

    public DateTime ExpirationDate
    {
      get { return Subscription != null ? Subscription.ExpirationDate : DateTime.MinValue; }
    }

    public bool CanExtendValidity
    {
      get { return false; }
    }

    public bool CanExtendFeatures
    {
      get { return false; }
    }

    public bool CanCreateCollection
    {
      // Also false while a creation is running, so a second creation cannot start before the first
      // returns.
      get { return Subscription != null && Subscription.CanCreateCollection && !m_isCreatingCollection; }
    }

    public bool CanCreatePersonalAccess
    {
      get { return false; }
    }

    public bool IsRetrievingData
    {
      get { return false; }
    }

    public bool IsCreatingCollection
    {
      get { return m_isCreatingCollection; }
    }

    public Exception Error
    {
      get { return m_error; }
      set
      {
        // Raised on every set, even when the same error or null is assigned again.
        m_error = value;
        RaisePropertyChanged("Error");
      }
    }

    public string ChannelOwnerName
    {
      get { return null; }
    }

    public string ChannelOwnerEmailUrl
    {
      get { return null; }
    }

    public string ChannelOwnerEmail
    {
      get { return null; }
    }

    public string ManageChannelUrl
    {
      get { return null; }
    }

    public string UpgradeChannelUrl
    {
      get { return null; }
    }

    public ChannelType ChannelType
    {
      get { return ChannelType.Undefined; }
    }

    public bool IsFreeChannel
    {
      get { return false; }
    }

    public ICollectionCreationInfoViewModel CollectionCreationInfo
    {
      get { return m_collectionCreationInfo; }
    }

    public IPersonalAccessCreationInfoViewModel PersonalAccessCreationInfo
    {
      get { return null; }
    }

    public CollectionAccessType[] AllowedCollectionAccessTypes
    {
      get { return new[] { CollectionAccessType.Private }; }
    }

    #endregion

    #region Methods

    public void Refresh()
    {
      // Without a subscription there is nothing to refresh; no property changes are raised here,
      // so new values show only when bindings read them again.
      if (Subscription != null)
        Subscription.RefreshSubscriptionStatus();
    }

    /// <summary>
    /// Creates the collection that CollectionCreationInfo describes; its name must be given.
    /// </summary>
    public void CreateCollection()
    {
      // Checked before the busy flag is set, so an invalid info throws to the caller and leaves
      // IsCreatingCollection untouched, while every later failure is caught into Error.
      if (!m_collectionCreationInfo.IsValid)
        throw new InvalidOperationException("ChannelManagerViewModel: the new collection has no name");
      SetIsCreatingCollection(true);
      try
      {
        // The cast throws if the factory is not an ICommonPresenterItemFactory; that exception,
        // like any from the steps below, ends in the catch.
        ICommonPresenterItemFactory factory = (ICommonPresenterItemFactory)m_localPresenterContext.GlobalCacheManager.PresenterItemFactory;
        IPresenterItemCollection collection = factory.CreateCollection(true);
        collection.Name = m_collectionCreationInfo.CollectionName;
        collection.Description = m_collectionCreationInfo.Description;
        m_localPresenterContext.GlobalCacheManager.PresenterDataGlobalCache.AddPresenterItem(collection, true);
        // The scheduler hears of the collection only after it has been named, described and added
        // to the cache.
        m_synchronizationScheduler.CollectionModified(collection);
        // A new info object replaces the used one, so the next creation does not start from the
        // last name and description.
        m_collectionCreationInfo = new CollectionCreationInfoViewModel();
        Error = null;
      }
      catch (Exception e)
      {
        Error = e;
        // The return skips CollectionCreated, but the finally block still clears the busy flag
        // first.
        return;
      }
      finally
      {
        SetIsCreatingCollection(false);
      }
      // Raised after the finally block, so handlers already see IsCreatingCollection false; the
      // handler is copied to a local before the null test so that an unsubscribe in between cannot
      // null it.
      EventHandler created = CollectionCreated;
      if (created != null)
        created(this, EventArgs.Empty);
    }

    /// <summary>
    /// Personal accesses are given on the channel's web pages.
    /// </summary>
    public void CreatePersonalAccess()
    {
      throw new NotSupportedException("ChannelManagerViewModel: personal accesses are made on the channel's web pages");
    }

    #endregion

    #region Private members

    private ImyRenmevikSubscription Subscription
    {
      get { return m_synchronizationScheduler.myRenmevikSubscription; }
    }

    private Renmevik.DCPSecurity.Base.ChannelStatus Status
    {
      get { return Subscription != null ? Subscription.ChannelStatus : null; }
    }

    private void SetIsCreatingCollection(bool value)
    {
      // Both properties are raised because CanCreateCollection reads this flag.
      m_isCreatingCollection = value;
      RaisePropertyChanged("IsCreatingCollection");
      RaisePropertyChanged("CanCreateCollection");
    }

    private readonly IPresenterContext m_localPresenterContext;
    private readonly ISynchronizationScheduler m_synchronizationScheduler;
    private CollectionCreationInfoViewModel m_collectionCreationInfo = new CollectionCreationInfoViewModel();
    private ICommand m_createCollectionCommand;
    private ICommand m_createPersonalAccessCommand;
    private bool m_isCreatingCollection;
    private Exception m_error;

    #endregion
  }
}
