namespace Renmevik.Library.Synchronization
{
   using System;
   using System.ComponentModel;
   using System.Threading;

   using Renmevik.Common;
   using Renmevik.Component.ReporterLib;
   using Renmevik.Model.LocalPresenter;
   using Renmevik.Model.Presenter;
   using Renmevik.Model.Session;

   /// <summary>
   /// The application's synchronization scheduler. Once initialized with the local presenter
   /// context and the remote one (its session), it runs a reconciliation of the
   /// SynchronizationManager when asked (Synchronize) or a moment after it is told of a local
   /// change (ScheduleSynchronization, or any Document* / Collection* call while
   /// AutoCloudChangeDetection is on), but only while CanSynchronize: enabled, signed in, the
   /// channel's subscription valid, a network available and no reconciliation running. A change
   /// met while one runs is synchronized after it. The library is IsOutdated from a local change
   /// or a failed reconciliation until a reconciliation succeeds. When the application is about
   /// to terminate, a running reconciliation is cancelled.
   /// </summary>
   public class SynchronizationScheduler : BindableObject, ISynchronizationScheduler
   {
      #region Constants
      /// <summary>
      /// How long a scheduled synchronization waits, so that changes made together are
      /// synchronized together.
      /// </summary>
      public static int ScheduleDelayMilliseconds = 3000;
      #endregion Constants

      #region Member Variables
      private static readonly SynchronizationScheduler s_instance = new SynchronizationScheduler();
      private readonly object m_lock = new object();
      private IPresenterContext m_remotePresenterContext;
      private IApplicationLifeCycle m_applicationLifeCycle;
      private IComponentLogger m_logger;
      private Timer m_scheduleTimer;
      private bool m_enabled = true;
      private bool m_autoCloudChangeDetection;
      private bool m_allowOnCellularData;
      private bool m_isOutdated;
      private bool m_pendingSynchronization;
      #endregion Member Variables

      #region Constructors
      internal SynchronizationScheduler()
      {
         this.m_scheduleTimer = new Timer(state => this.Synchronize(), null, Timeout.Infinite, Timeout.Infinite);
      }
      #endregion Constructors

      #region Properties

      public static SynchronizationScheduler Instance
      {
         get { return s_instance; }
      }

      public ImyRenmevikSubscription myRenmevikSubscription { get; private set; }

      public ISynchronizationManager SynchronizationManager { get; private set; }

      public ISynchronizationJobScheduler SynchronizationJobScheduler { get; private set; }

      public bool Enabled
      {
         get { return this.m_enabled; }
         set { this.SetFlag(ref this.m_enabled, value, "Enabled"); }
      }

      /// <summary>
      /// Whether a local change schedules a synchronization by itself.
      /// </summary>
      public bool AutoCloudChangeDetection
      {
         get { return this.m_autoCloudChangeDetection; }
         set { this.SetFlag(ref this.m_autoCloudChangeDetection, value, "AutoCloudChangeDetection"); }
      }

      /// <summary>
      /// The user's choice to synchronize over cellular data; the network information tells no
      /// network kind, so it does not restrict CanSynchronize.
      /// </summary>
      public bool AllowOnCellularData
      {
         get { return this.m_allowOnCellularData; }
         set { this.SetFlag(ref this.m_allowOnCellularData, value, "AllowOnCellularData"); }
      }

      public bool IsSynchronizing
      {
         get { return this.SynchronizationManager != null && this.SynchronizationManager.IsReconciliating; }
      }

      public bool IsOutdated
      {
         get { return this.m_isOutdated; }
         private set { this.SetFlag(ref this.m_isOutdated, value, "IsOutdated"); }
      }

      public bool CanSynchronize
      {
         get
         {
            return this.SynchronizationManager != null
                && this.Enabled
                && !this.IsSynchronizing
                && this.m_remotePresenterContext.SessionManager != null
                && this.m_remotePresenterContext.SessionManager.IsUserLoggedIn
                && this.myRenmevikSubscription != null
                && this.myRenmevikSubscription.IsValid
                && NetworkInformation.Instance.IsNetworkAvailable;
         }
      }

      #endregion Properties

      #region Methods

      /// <summary>
      /// Binds the scheduler to the local library (localPresenterContext) and the account's
      /// session (remotePresenterContext) and makes its manager and job scheduler.
      /// </summary>
      public void Initialize(IPresenterContext localPresenterContext, IPresenterContext remotePresenterContext, ImyRenmevikSubscription subscription, IApplicationLifeCycle applicationLifeCycle, IComponentLogger logger)
      {
         Guard.ArgumentNull("Local presenter context", localPresenterContext);
         this.m_remotePresenterContext = Guard.ArgumentNull("Remote presenter context", remotePresenterContext);
         this.m_logger = logger;

         if (this.SynchronizationManager != null)
         {
            this.SynchronizationManager.PropertyChanged -= this.OnStatePropertyChanged;
            this.SynchronizationManager.ReconciliationCompleted -= this.OnReconciliationCompleted;
            this.SynchronizationManager.ReconciliationFailed -= this.OnReconciliationFailed;
         }
         if (this.myRenmevikSubscription != null)
         {
            this.myRenmevikSubscription.PropertyChanged -= this.OnStatePropertyChanged;
         }
         NetworkInformation.Instance.PropertyChanged -= this.OnStatePropertyChanged;
         if (this.m_applicationLifeCycle != null)
         {
            this.m_applicationLifeCycle.PropertyChanged -= this.OnApplicationLifeCycleChanged;
         }

         this.m_applicationLifeCycle = applicationLifeCycle;
         this.myRenmevikSubscription = subscription;
         this.SynchronizationJobScheduler = new SynchronizationJobScheduler(localPresenterContext, remotePresenterContext, logger);
         this.SynchronizationManager = new SynchronizationManager(localPresenterContext, remotePresenterContext, logger, this.SynchronizationJobScheduler);

         this.SynchronizationManager.PropertyChanged += this.OnStatePropertyChanged;
         this.SynchronizationManager.ReconciliationCompleted += this.OnReconciliationCompleted;
         this.SynchronizationManager.ReconciliationFailed += this.OnReconciliationFailed;
         if (subscription != null)
         {
            subscription.PropertyChanged += this.OnStatePropertyChanged;
         }
         NetworkInformation.Instance.PropertyChanged += this.OnStatePropertyChanged;
         if (applicationLifeCycle != null)
         {
            applicationLifeCycle.PropertyChanged += this.OnApplicationLifeCycleChanged;
         }

         this.RaisePropertyChanged("SynchronizationManager");
         this.RaisePropertyChanged("SynchronizationJobScheduler");
         this.RaisePropertyChanged("CanSynchronize");
      }

      /// <summary>
      /// Runs a reconciliation now when it may; a request met while one runs is kept for after it.
      /// </summary>
      public void Synchronize()
      {
         lock (this.m_lock)
         {
            if (this.IsSynchronizing)
            {
               this.m_pendingSynchronization = true;
               return;
            }
            if (!this.CanSynchronize)
            {
               LogHelper.LogInfo(this.m_logger, "SynchronizationScheduler: synchronization not allowed now");
               return;
            }
            this.m_pendingSynchronization = false;
            TxManager.Instance.AccountId = this.myRenmevikSubscription.AccountId;
            TxManager.Instance.PersonalChannelId = this.myRenmevikSubscription.ChannelId;
         }
         LogHelper.LogInfo(this.m_logger, "SynchronizationScheduler: synchronizing");
         this.SynchronizationManager.Reconciliate();
      }

      /// <summary>
      /// Synchronizes in a moment (ScheduleDelayMilliseconds); asking again meanwhile waits again.
      /// </summary>
      public void ScheduleSynchronization()
      {
         this.m_scheduleTimer.Change(ScheduleDelayMilliseconds, Timeout.Infinite);
      }

      public void DocumentCreated(IPresenterItemMatch match)
      {
         this.LocalChange();
      }

      public void DocumentModified(IPresenterItemMatch match)
      {
         this.LocalChange();
      }

      public void DocumentMoved(IPresenterItemMatch match)
      {
         this.LocalChange();
      }

      public void DocumentDeleted(IPresenterItemMatch match)
      {
         this.LocalChange();
      }

      public void CollectionModified(IPresenterItemCollection collection)
      {
         this.LocalChange();
      }

      public void CollectionDeleted(IPresenterItemCollection collection)
      {
         this.LocalChange();
      }

      #endregion Methods

      #region Private methods

      private void LocalChange()
      {
         this.IsOutdated = true;
         if (this.AutoCloudChangeDetection)
         {
            this.ScheduleSynchronization();
         }
      }

      private void OnReconciliationCompleted(bool failedOrCancelled, DateTime lastSynchronization)
      {
         this.IsOutdated = failedOrCancelled;
         this.RunPendingSynchronization();
      }

      private void OnReconciliationFailed(Exception exception)
      {
         this.IsOutdated = true;
         this.RunPendingSynchronization();
      }

      private void RunPendingSynchronization()
      {
         bool pending;
         lock (this.m_lock)
         {
            pending = this.m_pendingSynchronization;
         }
         if (pending)
         {
            this.ScheduleSynchronization();
         }
      }

      private void OnStatePropertyChanged(object sender, PropertyChangedEventArgs e)
      {
         if (sender == this.SynchronizationManager && BindableObject.IsProperty(sender, e, "IsReconciliating"))
         {
            this.RaisePropertyChanged("IsSynchronizing");
         }
         this.RaisePropertyChanged("CanSynchronize");
      }

      private void OnApplicationLifeCycleChanged(object sender, PropertyChangedEventArgs e)
      {
         if (BindableObject.IsProperty(sender, e, "WillTerminate") && this.m_applicationLifeCycle.WillTerminate)
         {
            this.m_scheduleTimer.Change(Timeout.Infinite, Timeout.Infinite);
            this.SynchronizationManager.CancelReconciliation();
         }
      }

      private void SetFlag(ref bool field, bool value, string propertyName)
      {
         if (field == value)
         {
            return;
         }
         field = value;
         this.RaisePropertyChanged(propertyName);
         this.RaisePropertyChanged("CanSynchronize");
      }

      #endregion Private methods
   }
}
