/*
 * Forms the base controller for a capture app: it builds the ApplicationViewModel, points the
 * process-wide UI handler and the QueryRetryStrategy singleton at the handler it receives, and
 * wires routed commands, login notifications and network notifications to overridable members.
 * Each routed command reaches a private Execute and CanExecute pair that unwraps the command
 * parameter by type and forwards it to a virtual mode method or its Can check, which derived
 * controllers override. Login changes from LoginViewModel flow through
 * HandleLoginViewModelPropertyChanged to DisplayUsername, Resume or a queued connection dialog,
 * while IsNetworkAvailable changes from NetworkInformation may start an automatic login.
 * OnApplicationStateChange runs first on both paths, so derived controllers get one hook for
 * either kind of change. All wiring happens in the base constructor, so derived overrides can be
 * invoked before the derived constructor has finished.
 */
using Renmevik.Common;
using Renmevik.Component.ReporterLib;
using Renmevik.DCPSecurity.Base;
using Renmevik.Library.Base;
using Renmevik.Library.Common;
using Renmevik.Model.LocalPresenter;
using Renmevik.Model.LocalSession;
using Renmevik.Model.Presenter;
using Renmevik.Model.RemotePresenter;
using Renmevik.Model.WebSession;
using Renmevik.Model.SessionCommon;
using Renmevik.ViewModel;
using Renmevik.ViewModel.Organizer;
using Renmevik.ViewModel.Presenter;
using Renmevik.ViewModel.Session;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Input;

using CreateActivationOperationStatus = Renmevik.DCPSecurity.Base.CreateActivationOperationStatusEnum;
using NetworkInformation = Renmevik.Common.NetworkInformation;
using PIMatch = Renmevik.Model.LocalPresenter.PIMatch;

namespace Renmevik.Application.EasyCaptureBase
{
    /// <summary>
    /// Shared controller that binds every global routed command to a virtual handler and keeps
    /// login and network state in step. Each app derives from it and overrides the handlers it
    /// supports. Most base handlers throw NotImplementedException, while most CanX checks return
    /// true, so an app that exposes a command must override its handler.
    /// </summary>
    public abstract class ApplicationControllerBase : ViewModelBase, IApplicationNavigation, INotifyPropertyChanged
    {
        /// <summary>
        /// Created once in the constructor from UICulture and the UI handler. The login, network,
        /// sorting and connection-dialog code all reach their state through it.
        /// </summary>
        protected ApplicationViewModel m_applicationViewModel;
        /// <summary>
        /// The handler passed to the constructor. It also becomes
        /// ViewModelBase.SystemUIHandlerStatic and the retry strategy's error reporter and
        /// component logger, so this one object receives messages from the whole process.
        /// </summary>
        protected ISystemUIHandler m_globalSystemUIHandler;
        /// <summary>
        /// Set before the view model is built and copied into LoginViewModel.ClientAppInfo by
        /// InitLogin through the ClientAppInfo property.
        /// </summary>
        protected ClientAppInfo m_clientAppInfo;
        protected ILoginSettings m_loginSettings;
        protected EasyCaptureSettings m_easyCaptureSettings;

        #region public abstracts

        /// <summary>
        /// HasNavigationRoot tolerates a null list, but both switch-command handlers call FindIndex
        /// and Count on it directly. A derived class must return a list whenever that command can
        /// be queried or executed.
        /// </summary>
        public abstract List<NavigationRoot> NavigationRoots { get; }
        public abstract int CurrentNavigationRoot { get; set; }
        public abstract bool IsConnectionDialogOpen();
        public abstract IInnerNavigation BrandedNavigationController { get; }
        public abstract string UICulture { get; }

        /// <summary>
        /// Logout calls this with its defaults, so cancelling is allowed and no completion handler
        /// runs. It is a separate member from ShowLoginDialog, which the connection dialog and the
        /// login command use.
        /// </summary>
        public abstract void LoginDialog(bool allowCancel = true, Action completionHandler = null);
        public abstract void MyRenmevikValidationDialog(bool allowCancel, Action completionHandler = null);
        /// <summary>
        /// Invoked after a named login whose stored settings carry a user name, or after an
        /// anonymous login. In both cases the call comes from HandleLoginViewModelPropertyChanged.
        /// </summary>
        public abstract void Resume();
        #endregion
        #region ApplicationSettings

        public abstract IEasyCaptureSettings ReadEasyCaptureSettings();

        #endregion

        #region Login

        public abstract void ProcessLogin();

        /// <summary>
        /// InitLogin subscribes this during base construction. The override therefore receives any
        /// subscription change raised from that point on, including ones raised before the derived
        /// constructor body runs.
        /// </summary>
        protected abstract void OnMyRenmevikSubscriptionPropertyChanged(object sender, PropertyChangedEventArgs e);
        protected abstract void HandleActivationFinished(object sender, CreateActivationOperationStatus status);
        #endregion

        #region Constructor/Destructor
        /// <summary>
        /// The order of the Init calls matters. The view model must exist before
        /// InitSystemUIHandler reads its PresenterContext and before InitLogin subscribes to its
        /// LoginViewModel. InitQueryStrategy reads m_globalSystemUIHandler, so that field is
        /// assigned first.
        /// </summary>
        protected ApplicationControllerBase(ClientAppInfo clientAppInfo, ISystemUIHandler systemUIHandler)
        {
            m_globalSystemUIHandler = systemUIHandler;
            // Must be set before InitLogin, which copies it into the login view model through the
            // ClientAppInfo property.
            m_clientAppInfo = clientAppInfo;

            // UICulture is abstract and is read here during base construction. A derived override
            // therefore runs before the derived constructor body, and must not depend on fields
            // that constructor sets.
            m_applicationViewModel = new ApplicationViewModel(UICulture, m_globalSystemUIHandler);

            // This also sets the static SystemUIHandlerStatic. Every controller instance
            // overwrites the handler shared by all view models.
            InitSystemUIHandler(systemUIHandler);
            // Runs after InitSystemUIHandler, so the retry strategy receives a handler whose
            // server-side error logging has already been switched off.
            InitQueryStrategy();
            // The login subscriptions are in place before the command bindings are added, so no
            // routed command can reach this controller before login changes are being observed.
            InitLogin();
            // From this call on, CanExecute queries and executions reach the virtual handlers,
            // including derived overrides, even though the derived constructor body has not yet
            // run.
            InitCommandBindings();
            // Sorts the local recordings list once, at startup. The whole chain of view models it
            // walks must already exist inside the freshly built ApplicationViewModel.
            InitDefaultSortingForLocalMatch();

            // The listener is registered last, so a network change cannot reach
            // NetworkInformation_PropertyChanged before login and commands are wired. Nothing in
            // this class removes it, so the singleton keeps this controller alive.
            RegisterNetworkListener();
        }
        #endregion

        #region Public Interface

        /// <summary>
        /// Raised only through NotifyTaggerModeEntered. Nothing in this class calls that method
        /// itself, so the event fires only when a derived controller calls it.
        /// </summary>
        public event TaggerModeEnteredHandler TaggerModeEntered;

        /// <summary>
        /// Raises TaggerModeEntered for derived controllers. Having no subscribers is allowed and
        /// does nothing.
        /// </summary>
        protected void NotifyTaggerModeEntered(IPresenterItem presenterItem)
        {
            if (TaggerModeEntered != null)
            {
                TaggerModeEntered(presenterItem);
            }
        }
        #endregion

        #region Commands - SwitchNavigationRootCommand

        /// <summary>
        /// Each command property returns a shared static command object rather than one owned by
        /// this instance. InitCommandBindings passes these properties to AddGlobalCommandBinding,
        /// so every controller instance exposes the same command objects.
        /// </summary>
        public ICommand SwitchNavigationRootCommand
        {
            get
            {
                // Takes either an int index or a NavigationRoot as its parameter. Any other
                // parameter disables it.
                return EasyCaptureCommands.SwitchNavigationRootCommand;
            }
        }

        #endregion

        #region Commands - EnterLiveRecorderModeCommand

        public ICommand EnterLiveRecorderModeCommand
        {
            get
            {
                // Takes an optional bool parameter that selects the IP camera. A missing or
                // non-bool parameter selects the built-in camera.
                return EasyCaptureCommands.EnterLiveRecorderModeCommand;
            }
        }

        #endregion

        #region Commands - LeaveLiveRecorderModeCommand

        public ICommand LeaveLiveRecorderModeCommand
        {
            get
            {
                return EasyCaptureCommands.LeaveLiveRecorderModeCommand;
            }
        }

        #endregion

        #region Commands - EnterTaggerModeCommand

        public ICommand EnterTaggerModeCommand
        {
            get
            {
                // The parameter is the IPresenterItem to tag. With the default check, only a match
                // or a segment enables the command.
                return EasyCaptureCommands.EnterTaggerModeCommand;
            }
        }

        #endregion

        #region Commands - LeaveTaggerModeCommand

        public ICommand LeaveTaggerModeCommand
        {
            get
            {
                return EasyCaptureCommands.LeaveTaggerModeCommand;
            }
        }

        #endregion

        #region Commands - EnterTaggerModeWithPlaylistCommand

        public ICommand EnterTaggerModeWithPlaylistCommand
        {
            get
            {
                // The parameter is an IPresenterItem, and the default check enables this command
                // only for segments.
                return EasyCaptureCommands.EnterTaggerModeWithPlaylistCommand;
            }
        }

        #endregion

        #region Commands - EnterMatchHubModeCommand

        public ICommand EnterMatchHubModeCommand
        {
            get
            {
                // Needs an EnterMatchHubCommandParameter that carries both the item and the lister
                // view model it came from.
                return EasyCaptureCommands.EnterMatchHubModeCommand;
            }
        }

        #endregion

        #region Commands - LeaveMatchHubModeCommand

        public ICommand LeaveMatchHubModeCommand
        {
            get
            {
                return EasyCaptureCommands.LeaveMatchHubModeCommand;
            }
        }

        #endregion

        #region Commands - EnterOrganizerModeCommand

        public ICommand EnterOrganizerModeCommand
        {
            get
            {
                return EasyCaptureCommands.EnterOrganizerModeCommand;
            }
        }

        #endregion

        #region Commands - EnterPublishModeCommand

        public ICommand EnterPublishModeCommand
        {
            get
            {
                // Takes either one IPresenterItemMatch or an array of them. The handler dispatches
                // on the runtime type of the parameter.
                return EasyCaptureCommands.EnterPublishModeCommand;
            }
        }

        #endregion

        #region Commands - LeavePublishModeCommand

        public ICommand LeavePublishModeCommand
        {
            get
            {
                // Needs a LeavePublishCommandParameter. Its AfterPublishing value becomes the
                // allowPublishing argument of LeavePublishMode.
                return EasyCaptureCommands.LeavePublishModeCommand;
            }
        }

        #endregion

        #region Commands - EnterShareModeCommand

        public ICommand EnterShareModeCommand
        {
            get
            {
                // Needs a ShareCommandParameter that carries the match and an AfterPublishing
                // flag.
                return EasyCaptureCommands.EnterShareModeCommand;
            }
        }

        #endregion

        #region Commands - LeaveShareModeCommand

        public ICommand LeaveShareModeCommand
        {
            get
            {
                return EasyCaptureCommands.LeaveShareModeCommand;
            }
        }

        #endregion

        #region Commands - EnterSettingsModeCommand

        public ICommand EnterSettingsModeCommand
        {
            get
            {
                return EasyCaptureCommands.EnterSettingsModeCommand;
            }
        }

        #endregion

        #region Commands - LeaveSettingsModeCommand

        public ICommand LeaveSettingsModeCommand
        {
            get
            {
                return EasyCaptureCommands.LeaveSettingsModeCommand;
            }
        }

        #endregion

        #region Commands - EnterIntroductionModeCommand

        public ICommand EnterIntroductionModeCommand
        {
            get
            {
                return EasyCaptureCommands.EnterIntroductionModeCommand;
            }
        }

        #endregion

        #region Commands - LeaveIntroductionModeCommand

        public ICommand LeaveIntroductionModeCommand
        {
            get
            {
                return EasyCaptureCommands.LeaveIntroductionModeCommand;
            }
        }

        #endregion

        #region Commands - ShowLimitedAccessCommand

        public ICommand ShowLimitedAccessCommand
        {
            get
            {
                // Needs a LimitedAccessCommandParameter that carries the operation and a
                // completion handler.
                return EasyCaptureCommands.ShowLimitedAccessCommand;
            }
        }

        #endregion

        #region Commands - DeleteDocumentCommand

        public ICommand DeleteDocumentCommand
        {
            get
            {
                // Comes from PresenterCommands rather than EasyCaptureCommands, and
                // InitCommandBindings adds no binding for it in this class.
                return PresenterCommands.DeleteDocumentCommand;
            }
        }

        #endregion

        #region Commands - ShowAttachmentCommand

        public ICommand ShowAttachmentCommand
        {
            get
            {
                return EasyCaptureCommands.ShowAttachmentCommand;
            }
        }

        #endregion

        #region Commands - ShowLoginDialogCommand

        public ICommand ShowLoginDialogCommand
        {
            get
            {
                // The parameter may be an Action, which is used as the dialog's completion
                // handler.
                return EasyCaptureCommands.ShowLoginDialogCommand;
            }
        }
        #endregion

        #region Commands - MakeMediaAvailableOfflineCommand

        public ICommand MakeMediaAvailableOfflineCommand
        {
            get
            {
                // Like DeleteDocumentCommand, this comes from PresenterCommands, and this class
                // adds no binding for it.
                return PresenterCommands.MakeMediaAvailableOfflineCommand;
            }
        }

        #endregion

        #region Commands - EnterSplitScreenModeCommand

        public ICommand EnterSplitScreenModeCommand
        {
            get
            {
                // The parameter is an array of SectionView whose first two elements become the two
                // panes.
                return EasyCaptureCommands.EnterSplitScreenModeCommand;
            }
        }

        #endregion

        #region Commands - LeaveSplitScreenModeCommand

        public ICommand LeaveSplitScreenModeCommand
        {
            get
            {
                return EasyCaptureCommands.LeaveSplitScreenModeCommand;
            }
        }

        #endregion

        #region Commands - EnterMoveToCollectionModeCommand

        public ICommand EnterMoveToCollectionModeCommand
        {
            get
            {
                // Takes one IPresenterItemMatch or an array of them. The command path never
                // schedules synchronization.
                return EasyCaptureCommands.EnterMoveToCollectionModeCommand;
            }
        }
        #endregion

        #region Commands - LeaveMoveToCollectionModeCommand

        public ICommand LeaveMoveToCollectionModeCommand
        {
            get
            {
                return EasyCaptureCommands.LeaveMoveToCollectionModeCommand;
            }
        }
        #endregion

        #region Commands - EnterManageCloudModeCommand

        public ICommand EnterManageCloudModeCommand
        {
            get
            {
                return EasyCaptureCommands.EnterManageCloudModeCommand;
            }
        }
        #endregion

        #region Commands - LeaveManageCloudModeCommand

        public ICommand LeaveManageCloudModeCommand
        {
            get
            {
                return EasyCaptureCommands.LeaveManageCloudModeCommand;
            }
        }
        #endregion

        #region Commands - ShowFlyoutMenu

        public ICommand ShowFlyoutMenuCommand
        {
            get
            {
                // The three flyout commands come from ApplicationCommands rather than
                // EasyCaptureCommands, and their handlers ignore any parameter.
                return ApplicationCommands.ShowFlyoutMenuCommand;
            }
        }
        #endregion

        #region Commands - HideFlyoutMenu

        public ICommand HideFlyoutMenuCommand
        {
            get
            {
                return ApplicationCommands.HideFlyoutMenuCommand;
            }
        }
        #endregion

        #region Commands - ToggleFlyoutMenu

        public ICommand ToggleFlyoutMenuCommand
        {
            get
            {
                return ApplicationCommands.ToggleFlyoutMenuCommand;
            }
        }
        #endregion

        #region Commands - ShowCollectionContent

        public ICommand ShowCollectionContentCommand
        {
            get
            {
                // The parameter must be an IPresenterItemCollection; any other parameter reaches
                // the Can check as null.
                return EasyCaptureCommands.ShowCollectionContentCommand;
            }
        }
        #endregion

        #region Commands - LeaveCollectionContent

        public ICommand LeaveCollectionContentCommand
        {
            get
            {
                return EasyCaptureCommands.LeaveCollectionContentCommand;
            }
        }
        #endregion

        #region Commands - ShowSubscriptionContent

        public ICommand ShowSubscriptionContentCommand
        {
            get
            {
                // The parameter is a channel or a collection, passed as an IPresenterItem.
                return EasyCaptureCommands.ShowSubscriptionContentCommand;
            }
        }
        #endregion

        #region CommandProperties=================

        /// <summary>
        ///  Command to leave the subscription content.
        /// </summary>
        public ICommand LeaveSubscriptionContentCommand
        {
            get
            {
                return EasyCaptureCommands.LeaveSubscriptionContentCommand;
            }
        }
        #endregion

        #region CommandProperties==================

        /// <summary>
        ///  Command to edit a collection.
        /// </summary>
        public ICommand EditCollectionCommand
        {
            get
            {
                // Only an IPresenterItemCollection parameter can enable this command.
                return EasyCaptureCommands.EditCollectionCommand;
            }
        }
        #endregion

        #region CommandProperties==================

        /// <summary>
        ///  Command to delete a collection.
        /// </summary>
        public ICommand DeleteCollectionCommand
        {
            get
            {
                // Only an IPresenterItemCollection parameter can enable this command, and its
                // handler ignores any other parameter.
                return EasyCaptureCommands.DeleteCollectionCommand;
            }
        }
        #endregion

        #region IApplicationNavigation Members

        /// <summary>
        /// The navigation members below form the IApplicationNavigation contract. Bodies that throw
        /// stand for modes a derived app must supply before the matching command can run.
        /// </summary>
        public virtual NavigationRootId CurrentNavigationRootId
        {
            get
            {
                throw new NotImplementedException();
            }
            set
            {
                throw new NotImplementedException();
            }
        }

        public virtual void AlertUser(string title, string message, string buttonText)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Returns false when the derived class has no roots list, rather than throwing. Matching
        /// compares NavigationRootId only, so the first root with that id is enough.
        /// </summary>
        public bool HasNavigationRoot(NavigationRootId navigationRootId)
        {
            if (NavigationRoots == null)
            {
                return false;
            }
            // For example, with roots whose ids are A and B, asking for B finds the second root
            // and returns true, while asking for C finds nothing and returns false.
            return NavigationRoots.Find(delegate (NavigationRoot x) { return x.NavigationRootId == navigationRootId; }) != null;
        }

        /// <summary>
        /// The four NavigateBy methods and their Can checks have no routed command bound in this
        /// class, so they run only when called directly.
        /// </summary>
        public virtual void NavigateByAllVideos()
        {
            throw new NotImplementedException();
        }

        public virtual bool CanNavigateByAllVideos()
        {
            return true;
        }

        public virtual void NavigateByCollections()
        {
            throw new NotImplementedException();
        }

        public virtual bool CanNavigateByCollections()
        {
            return true;
        }

        public virtual void NavigateByFavorites()
        {
            throw new NotImplementedException();
        }

        public virtual bool CanNavigateByFavorites()
        {
            return true;
        }

        public virtual void NavigateBySubscriptions()
        {
            throw new NotImplementedException();
        }

        public virtual bool CanNavigateBySubscriptions()
        {
            return true;
        }

        /// <summary>
        /// The routed command always calls this overload, the one without a destination. The
        /// destination overload is reached only by direct calls.
        /// </summary>
        public virtual void EnterLiveRecorderMode(bool useIPCamera)
        {
            throw new NotImplementedException();
        }

        public virtual void EnterLiveRecorderMode(long destination, bool useIPCamera)
        {
            throw new NotImplementedException();
        }

        public virtual bool CanEnterLiveRecorderMode()
        {
            return true;
        }

        public virtual void LeaveLiveRecorderMode()
        {
            throw new NotImplementedException();
        }

        public virtual bool CanLeaveLiveRecorderMode()
        {
            return true;
        }

        public virtual void EnterLiveReplayMode()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// This overload shares CanEnterLiveReplayMode with the one above, and that check takes no
        /// argument, so the destination cannot affect whether replay is allowed.
        /// </summary>
        public virtual void EnterLiveReplayMode(long destination)
        {
            throw new NotImplementedException();
        }

        public virtual bool CanEnterLiveReplayMode()
        {
            return true;
        }

        public virtual void LeaveLiveReplayMode()
        {
            throw new NotImplementedException();
        }

        public virtual bool CanLeaveLiveReplayMode()
        {
            return true;
        }

        public virtual void EnterTaggerMode(IPresenterItem presenterItem)
        {
            throw new NotImplementedException();
        }
        /// <summary>
        /// EnterTaggerMode_Execute always calls the single-argument overload, so this form with an
        /// IPlayerContext is reached only by direct calls.
        /// </summary>
        public virtual void EnterTaggerMode(IPresenterItem presenterItem, IPlayerContext playerContext)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Only matches and segments can be tagged. Null and any other presenter item type disable
        /// the tagger command.
        /// </summary>
        public virtual bool CanEnterTaggerMode(IPresenterItem presenterItem)
        {
            // For example, a segment passes both tests and yields true. A collection item passes
            // the null test but fails both type tests and yields false. Null stops at the first
            // test.
            return presenterItem != null && (presenterItem is IPresenterItemMatch || presenterItem is IPresenterItemSegment);
        }

        public virtual void LeaveTaggerMode()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// This one is not virtual, so the leave-tagger command is always enabled whatever a
        /// derived class does.
        /// </summary>
        public bool CanLeaveTaggerMode()
        {
            return true;
        }

        public virtual void LeaveTaggerModeAfterDeleting()
        {
            throw new NotImplementedException();
        }

        public virtual void EnterTaggerModeWithPlaylist(IPresenterItem presenterItem)
        {
            throw new NotImplementedException();
        }

        public virtual bool CanEnterTaggerModeWithPlaylist(IPresenterItem presenterItem)
        {
            // The playlist variant accepts segments only. A plain match is rejected here even
            // though EnterTaggerMode accepts it.
            return presenterItem != null && presenterItem is IPresenterItemSegment;
        }

        public virtual void EnterMatchHubMode(IPresenterItem presenterItem, IPresenterItemListerViewModel presenterItemLister)
        {
            throw new NotImplementedException();
        }

        public virtual bool CanEnterMatchHubMode(IPresenterItem presenterItem)
        {
            // Only the item is checked. A parameter whose lister view model is null still enables
            // the command and passes that null on to EnterMatchHubMode.
            return presenterItem != null;
        }

        public virtual void LeaveMatchHubMode()
        {
            throw new NotImplementedException();
        }

        public virtual bool CanLeaveMatchHubMode()
        {
            return true;
        }

        /// <summary>
        /// Three overloads handle a URL, one document reference or several references. None of them
        /// has a Can check or a routed command in this class.
        /// </summary>
        public virtual void EnterDownloadMode(string url)
        {
            throw new NotImplementedException();
        }

        public virtual void EnterDownloadMode(DCPReference documentReference)
        {
            throw new NotImplementedException();
        }

        public virtual void EnterDownloadMode(DCPReference[] documentReferences)
        {
            throw new NotImplementedException();
        }

        public virtual void EnterOrganizerMode()
        {
            throw new NotImplementedException();
        }

        public virtual bool CanEnterOrganizerMode()
        {
            return true;
        }

        /// <summary>
        /// Only entering the organizer is routed. There is no leave-organizer command or Can check
        /// in this class, so this runs only when called directly.
        /// </summary>
        public virtual void LeaveOrganizerMode()
        {
            throw new NotImplementedException();
        }

        public virtual void EnterPublishMode(IPresenterItemMatch match)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// EnterPublishMode_Execute chooses between this batch overload and the single-match one by
        /// the runtime type of the command parameter.
        /// </summary>
        public virtual void EnterPublishMode(IPresenterItemMatch[] matches)
        {
            throw new NotImplementedException();
        }

        public virtual bool CanEnterPublishMode(IPresenterItemMatch match)
        {
            // Unlike the batch check, a single match is accepted whether or not its media are
            // local.
            return match != null;
        }

        /// <summary>
        /// Batch publishing requires at least one match, and every match must have its media on the
        /// device. An empty array, or a single remote item, disables the whole batch.
        /// </summary>
        public virtual bool CanEnterPublishMode(IPresenterItemMatch[] matches)
        {
            if (matches == null || matches.Length == 0)
            {
                return false;
            }
            // For example, with three matches whose second has MediaAreLocal false, the loop
            // returns false at the second and never reads the third.
            foreach (IPresenterItemMatch match in matches)
            {
                // Each entry must be non-null, because MediaAreLocal is read from every element
                // without a check.
                if (match.MediaAreLocal == false)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// When routed, allowPublishing receives LeavePublishCommandParameter.AfterPublishing.
        /// </summary>
        public virtual void LeavePublishMode(bool allowPublishing)
        {
            throw new NotImplementedException();
        }

        public virtual bool CanLeavePublishMode(bool allowPublishing)
        {
            return true;
        }

        /// <summary>
        /// When routed, afterPublising receives ShareCommandParameter.AfterPublishing.
        /// </summary>
        public virtual void EnterShareMode(IPresenterItemMatch match, bool afterPublising)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// The allowPublishing flag is not used in the check; only a null match disables sharing.
        /// </summary>
        public virtual bool CanEnterShareMode(IPresenterItemMatch match, bool allowPublishing)
        {
            return match != null;
        }

        public virtual void LeaveShareMode()
        {
            throw new NotImplementedException();
        }

        public virtual bool CanLeaveShareMode()
        {
            return true;
        }

        /// <summary>
        /// The routed command uses both defaults, Global settings and no dismiss action. Any other
        /// settings type, or a dismiss callback, needs a direct call.
        /// </summary>
        public virtual void EnterSettingsMode(SettingsType settingsType = SettingsType.Global, Action dismissAction = null)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// The routed CanExecute also queries with the Global default, so an override that treats
        /// other settings types differently only matters for direct callers.
        /// </summary>
        public virtual bool CanEnterSettingsMode(SettingsType settingsType = SettingsType.Global)
        {
            return true;
        }

        public virtual void LeaveSettingsMode()
        {
            throw new NotImplementedException();
        }

        public virtual bool CanLeaveSettingsMode()
        {
            return true;
        }

        /// <summary>
        /// Live streaming has Enter, Leave and Can members here but no routed command in this
        /// class.
        /// </summary>
        public virtual void EnterLiveStreamingMode()
        {
            throw new NotImplementedException();
        }

        public virtual bool CanEnterLiveStreamingMode()
        {
            return true;
        }

        public virtual void LeaveLiveStreamingMode()
        {
            throw new NotImplementedException();
        }

        public virtual bool CanLeaveLiveStreamingMode()
        {
            return true;
        }

        public virtual void EnterIntroductionMode()
        {
            throw new NotImplementedException();
        }

        public virtual bool CanEnterIntroductionMode()
        {
            return true;
        }

        public virtual void LeaveIntroductionMode(bool showLoginDialog)
        {
            throw new NotImplementedException();
        }

        public virtual bool CanLeaveIntroductionMode()
        {
            return true;
        }

        /// <summary>
        /// The routed command passes null when its parameter is not a DownloadFileInfo, and the
        /// default check still returns true. An override must therefore handle a null attachment.
        /// </summary>
        public virtual void ShowAttachment(DownloadFileInfo attachment)
        {
            throw new NotImplementedException();
        }

        public virtual bool CanShowAttachment(DownloadFileInfo attachment)
        {
            return true;
        }

        /// <summary>
        /// When routed, sectionView0 and sectionView1 are elements 0 and 1 of the command's
        /// SectionView array.
        /// </summary>
        public virtual void EnterSplitScreenMode(SectionView sectionView0, SectionView sectionView1)
        {
            throw new NotImplementedException();
        }

        public virtual bool CanEnterSplitScreenMode()
        {
            return true;
        }

        /// <summary>
        /// The routed leave command calls this with no match, so nothing is opened afterwards
        /// unless a direct caller supplies one.
        /// </summary>
        public virtual void LeaveSplitScreenMode(IPresenterItemMatch matchToOpen = null)
        {
            throw new NotImplementedException();
        }

        public virtual bool CanLeaveSplitScreenMode()
        {
            return true;
        }

        public virtual void EnterMoveToCollectionMode(IPresenterItemMatch match, bool scheduleSynchronization)
        {
            throw new NotImplementedException();
        }

        public virtual bool CanEnterMoveToCollectionMode(IPresenterItemMatch match)
        {
            return match != null;
        }

        public virtual void EnterMoveToCollectionMode(IPresenterItemMatch[] matches, bool scheduleSynchronization)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// For example, an array of two remote matches enables moving, while the same array would
        /// disable batch publishing.
        /// </summary>
        public virtual bool CanEnterMoveToCollectionMode(IPresenterItemMatch[] matches)
        {
            // An empty array disables the command the same way null does. Unlike batch publishing,
            // items whose media are not local are still allowed.
            return matches != null && matches.Length != 0;
        }

        public virtual void LeaveMoveToCollectionMode()
        {
            throw new NotImplementedException();
        }

        public virtual bool CanLeaveMoveToCollectionMode()
        {
            return true;
        }

        /// <summary>
        /// The methods here are named CloudManage while the commands and their private handlers are
        /// named ManageCloud. The ManageCloud handlers call these methods.
        /// </summary>
        public virtual void EnterCloudManageMode()
        {
            throw new NotImplementedException();
        }

        public virtual bool CanEnterCloudManageMode()
        {
            return true;
        }

        public virtual void LeaveCloudManageMode()
        {
            throw new NotImplementedException();
        }

        public virtual bool CanLeaveCloudManageMode()
        {
            return true;
        }

        public virtual void EnterTrimDocumentMode(IPresenterItemMatch match)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Unlike the other Can methods, this throws by default, so binding a command to it without
        /// an override throws on query instead of disabling.
        /// </summary>
        public virtual bool CanEnterTrimDocumentMode(IPresenterItemMatch match)
        {
            throw new NotImplementedException();
        }

        public virtual void LeaveTrimDocumentMode()
        {
            throw new NotImplementedException();
        }

        public virtual bool CanLeaveTrimDocumentMode()
        {
            return true;
        }

        public virtual bool CanReviewLocalDocument(IPresenterItemMatch match)
        {
            // Only the concrete PIMatch type can be reviewed locally. Other IPresenterItemMatch
            // implementations are refused.
            return match is PIMatch;
        }

        /// <summary>
        /// No routed command reaches local review. Direct callers must check CanReviewLocalDocument
        /// themselves before calling this.
        /// </summary>
        public virtual void ReviewLocalDocument(IPresenterItemMatch match)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// ForceMyRenmevik takes priority over ForceLogin. When a licence is forced the login dialog
        /// is never shown. Otherwise, cancelling the login is allowed only when login is not
        /// forced.
        /// </summary>
        public virtual void ShowConnectionDialog(Action completionHandler = null)
        {
            // For example, with ForceMyRenmevik false and ForceLogin true, ShowLoginDialog gets
            // allowCancel false, so the dialog cannot be dismissed without logging in. With both
            // flags false, allowCancel is true.
            if (m_applicationViewModel.ApplicationConfiguration.ForceMyRenmevik)
                ShowLicenseRequired(AccessLimitedOperation.OpenApplication, completionHandler);
            else
                ShowLoginDialog(!m_applicationViewModel.ApplicationConfiguration.ForceLogin, completionHandler);
        }

        /// <summary>
        /// Called from ShowConnectionDialog and from the login command. LoginDialog, which Logout
        /// uses, is a separate abstract member with the same parameters.
        /// </summary>
        public virtual void ShowLoginDialog(bool allowCancel = true, Action completionHandler = null)
        {
            throw new NotImplementedException();
        }

        public virtual void ShowMyRenmevikValidationDialog(bool allowCancel, Action completionHandler = null)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// When routed, both arguments come from LimitedAccessCommandParameter, so the completion
        /// handler returns to whoever raised the command.
        /// </summary>
        public virtual void ShowLimitedAccess(AccessLimitedOperation operation, Action completionHandler)
        {
            throw new NotImplementedException();
        }

        public virtual bool CanShowLimitedAccess(AccessLimitedOperation operation, Action completionHandler)
        {
            return true;
        }

        public virtual void ShowFlyoutMenu()
        {
            throw new NotImplementedException();
        }
        public virtual bool CanShowFlyoutMenu()
        {
            return true;
        }

        public virtual void HideFlyoutMenu()
        {
            throw new NotImplementedException();
        }

        public virtual bool CanHideFlyoutMenu()
        {
            return true;
        }

        public virtual void ToggleFlyoutMenu()
        {
            throw new NotImplementedException();
        }

        public virtual bool CanToggleFlyoutMenu()
        {
            return true;
        }

        /// <summary>
        /// ShowConnectionDialog calls this with OpenApplication whenever ForceMyRenmevik is set. A
        /// derived app that enables that flag must override it.
        /// </summary>
        public virtual void ShowLicenseRequired(AccessLimitedOperation operation, Action completionHandler)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// The routed command calls this only when its parameter really is an
        /// IPresenterItemCollection. Other parameters never reach it through routing.
        /// </summary>
        public virtual void ShowCollectionContent(IPresenterItemCollection piCollection)
        {
            throw new NotImplementedException();
        }

        public virtual bool CanShowCollectionContent(IPresenterItemCollection piCollection)
        {
            return piCollection != null;
        }

        public virtual void LeaveCollectionContent()
        {
            throw new NotImplementedException();
        }

        public virtual bool CanLeaveCollectionContent()
        {
            return true;
        }

        /// <summary>
        /// Receives any IPresenterItem. Checking that it is a channel or a collection is left to
        /// the override.
        /// </summary>
        public virtual void ShowSubscriptionContent(IPresenterItem channelOrCollection)
        {
            throw new NotImplementedException();
        }

        public virtual bool CanShowSubscriptionContent(IPresenterItem channelOrCollection)
        {
            return channelOrCollection != null;
        }

        public virtual void LeaveSubscriptionContent()
        {
            throw new NotImplementedException();
        }

        public virtual bool CanLeaveSubscriptionContent()
        {
            return true;
        }

        public virtual void EditCollection(IPresenterItemCollection piCollection)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Returns true for every collection. EditCollection_CanExecute has already rejected
        /// parameters of other types before calling this.
        /// </summary>
        public virtual bool CanEditCollection(IPresenterItemCollection piCollection)
        {
            return true;
        }

        public virtual void DeleteCollection(IPresenterItemCollection piCollection)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Returns true for every collection. Any narrower rule, such as refusing certain
        /// collections, belongs in an override.
        /// </summary>
        public virtual bool CanDeleteCollection(IPresenterItemCollection piCollection)
        {
            return true;
        }

        #endregion

        #region Public Properties

        public ISystemUIHandler GlobalSystemUIHandler
        {
            get
            {
                return m_globalSystemUIHandler;
            }
        }

        public ApplicationViewModel ApplicationViewModel
        {
            get
            {
                return this.m_applicationViewModel;
            }
        }

        public ClientAppInfo ClientAppInfo
        {
            get
            {
                return this.m_clientAppInfo;
            }
        }

        #endregion

        #region Methods


        /// <summary>
        /// Called with LoginViewModel.UserName each time IsUserLoggedIn changes and the user is
        /// logged in. The base version does nothing with it.
        /// </summary>
        public virtual void DisplayUsername(string username)
        {
        }

        /// <summary>
        /// Called on every network availability change and every IsUserLoggedIn change, before the
        /// automatic-login or dialog logic runs.
        /// </summary>
        protected virtual void OnApplicationStateChange()
        {
            // Do nothing by default
        }

        private void RegisterNetworkListener()
        {
            // Subscribes to the process-wide NetworkInformation instance, so each controller
            // instance that is created adds its own callback there.
            NetworkInformation.Instance.PropertyChanged += NetworkInformation_PropertyChanged;
        }

        /// <summary>
        /// Only IsNetworkAvailable changes are handled; other NetworkInformation properties are
        /// ignored.
        /// </summary>
        void NetworkInformation_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (BindableObject.IsProperty(sender, e, "IsNetworkAvailable"))
            {
                // This runs even when the guards below skip the automatic-login check, so derived
                // controllers see every availability change, including loss of the network.
                OnApplicationStateChange();

                // The null guards cover a change that arrives while the view model graph is still
                // being built or torn down; in that case it is silently skipped.
                if (this.m_applicationViewModel != null
                  && this.m_applicationViewModel.RemotePresenterContext != null
                  && this.m_applicationViewModel.RemotePresenterContext.SessionManager != null
                  && this.m_applicationViewModel.LoginViewModel != null
                  && this.m_applicationViewModel.LoginViewModel.LoginSettings != null)
                {
                    // Automatic login is retried only when all of these hold: a network is up, the
                    // service is reachable, no token is held yet, a stored automatic-login id
                    // exists, and no token request is in flight. The in-flight check stops
                    // repeated connectivity events from starting overlapping logins.
                    if (NetworkInformation.Instance.IsNetworkAvailable &&
                      NetworkInformation.Instance.IsRenmevikTvReachable &&
                      string.IsNullOrEmpty(this.m_applicationViewModel.RemotePresenterContext.SessionManager.SecurityToken) &&
                      !string.IsNullOrEmpty(m_applicationViewModel.LoginViewModel.LoginSettings.AutomaticLoginId) &&
                      this.m_applicationViewModel.LoginViewModel.IsRetrievingToken == false)
                    {
                        // For example, if the network returns while a security token is still
                        // held, the token test fails and nothing is retried. If no token is held
                        // and an automatic-login id is stored, a login starts here.
                        m_applicationViewModel.LoginViewModel.TryAutomaticLogin();
                    }
                }
            }
        }

        /// <summary>
        /// Server-side error logging and reporting are switched off for this app. Errors are only
        /// surfaced through the local UI handler.
        /// </summary>
        private void InitSystemUIHandler(ISystemUIHandler systemUIHandler)
        {
            // The handler must expose a ServerErrorHandler, because its properties are set without
            // a null check.
            IServerErrorHandler errHandler = systemUIHandler.ServerErrorHandler;
            errHandler.LogErrorOnServer = false;
            errHandler.ErrorServerReporter = null;
            systemUIHandler.Context = m_applicationViewModel.PresenterContext;

            // Sets the singleton used to communicate messages to the user
            ViewModelBase.SystemUIHandlerStatic = systemUIHandler;
        }

        /// <summary>
        /// These are global settings on the retry singleton. Timeouts, network errors and invalid
        /// tokens are all retried, but only after asking the user through m_globalSystemUIHandler.
        /// The handler is cast to IComponentLogger without a check, so it must implement that
        /// interface or construction throws InvalidCastException.
        /// </summary>
        private void InitQueryStrategy()
        {
            QueryRetryStrategy.Instance.DoRetryOnTimeout = true;
            QueryRetryStrategy.Instance.DoRetryOnNetworkError = true;
            QueryRetryStrategy.Instance.DoRetryOnInvalidToken = true;
            QueryRetryStrategy.Instance.AskUserBeforeRetry = true;
            // The error reporter and component logger are this controller's handler. A later
            // controller's constructor replaces both, along with the flags above.
            QueryRetryStrategy.Instance.ErrorReporter = m_globalSystemUIHandler;
            QueryRetryStrategy.Instance.ComponentLogger = (IComponentLogger)m_globalSystemUIHandler;
        }

        #region Login
        /// <summary>
        /// The subscriptions are added once at construction and never removed, so they last as long
        /// as the view model.
        /// </summary>
        private void InitLogin()
        {
            // Handles the IsUserLoggedIn property
            m_applicationViewModel.LoginViewModel.PropertyChanged += HandleLoginViewModelPropertyChanged;
            // The abstract handler is attached while the base constructor runs, so a derived
            // override must tolerate notifications that arrive before its own constructor body has
            // finished.
            m_applicationViewModel.myRenmevikSubscription.PropertyChanged += new PropertyChangedEventHandler(OnMyRenmevikSubscriptionPropertyChanged);
            // This is assigned after both subscriptions, so if the assignment raises
            // PropertyChanged, HandleLoginViewModelPropertyChanged already receives it.
            m_applicationViewModel.LoginViewModel.ClientAppInfo = ClientAppInfo;
        }

        /// <summary>
        /// When logged in, this clears the password and logs out, but keeps the user name. When
        /// already logged out, it also forgets the user name and automatic-login id, so the login
        /// dialog starts empty and automatic login cannot fire again.
        /// </summary>
        public virtual void Logout()
        {
            // For example, when a logged-in user logs out twice, the first call clears the
            // password and logs out. The second finds IsUserLoggedIn false, wipes the user name
            // and automatic-login id, and reopens the dialog.
            if (m_applicationViewModel.LoginViewModel.IsUserLoggedIn)
            {
                m_applicationViewModel.LoginViewModel.Password = string.Empty;
                // The password is cleared before calling Logout, so any login dialog opened
                // afterwards starts without it.
                m_applicationViewModel.LoginViewModel.Logout();
            }
            else
            {
                m_applicationViewModel.LoginViewModel.UserName = null;
                m_applicationViewModel.LoginViewModel.AutomaticLoginId = null;
                // Opens the dialog directly rather than through ShowConnectionDialog, so
                // ForceMyRenmevik and ForceLogin are not consulted and cancelling is allowed.
                LoginDialog();
            }
        }

        /// <summary>
        /// This runs as async void because of the awaited reachability check. Exceptions after the
        /// await are not observed by the raiser.
        /// </summary>
        protected virtual async void HandleLoginViewModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if(BindableObject.IsProperty(sender, e, "IsUserLoggedIn"))
            {
                // This runs before any branch is chosen, so derived controllers observe both the
                // log-in and the log-out transitions.
                OnApplicationStateChange();

                // Resume runs only if the stored settings have a user name. A login that leaves
                // LoginSettings.Username empty displays the name but does not resume.
                if(m_applicationViewModel.LoginViewModel.IsUserLoggedIn)
                {
                    DisplayUsername(m_applicationViewModel.LoginViewModel.UserName);
                    if (!string.IsNullOrEmpty(m_applicationViewModel.LoginViewModel.LoginSettings.Username))
                    {
                        Resume();
                    }
                }

                else if(m_applicationViewModel.LoginViewModel.IsAnonymouslyLoggedIn)
                {
                    // An anonymous session resumes without the stored user-name test that a named
                    // login must pass.
                    Resume();
                }
                else
                {
                    // The dialog is queued on the dispatcher, not shown inline, so it opens after
                    // the current property-change notification has finished.
                    ExtendedDispatcher.Dispatcher.BeginInvoke(
                        new Action(() => ShowConnectionDialog())
                        );
                }
            }
            else if(BindableObject.IsProperty(sender, e, "HasLoginFailed"))
            {
                // A failed login shows the connection dialog only when the service is reachable.
                // Failures caused by having no connection are left to the network listener's
                // automatic retry.
                if (m_applicationViewModel.LoginViewModel.HasLoginFailed && await NetworkInformation.Instance.IsRenmevikTvReachableAsync())
                {
                    // Unlike the logged-out branch, this opens the dialog inline after the await
                    // instead of queuing it on the dispatcher.
                    ShowConnectionDialog();
                }
            }
        }

        /// <summary>
        /// Accepts either an index or a NavigationRoot instance. A root is found by reference
        /// equality, and an unknown root is ignored. The event is marked handled in every case,
        /// including when the parameter is neither type.
        /// </summary>
        private void SwitchNavigationRoot_Execute(object sender, ExecutedRoutedEventArgs e)
        {
            if (e.Parameter is int)
            {
                // For example, an int parameter of 5 is assigned as is, even when there are only 3
                // roots. The range check exists only in CanExecute.
                CurrentNavigationRoot = (int)e.Parameter;
            }
            else if (e.Parameter is NavigationRoot)
            {
                NavigationRoot navigationRoot = e.Parameter as NavigationRoot;
                // This compares roots with the == operator, unlike HasNavigationRoot, which
                // compares NavigationRootId values.
                int index = NavigationRoots.FindIndex(delegate (NavigationRoot x) { return x == navigationRoot; });
                if (index != -1)
                {
                    CurrentNavigationRoot = index;
                }
            }
            e.Handled = true;
        }

        private void SwitchNavigationRoot_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            if (e.Parameter is int)
            {
                // The lower bound is inclusive and the upper bound exclusive. For example, with 3
                // roots, parameter 0, 1 or 2 enables the command, while 3 disables it.
                e.CanExecute = (int)e.Parameter >= 0 && (int)e.Parameter < NavigationRoots.Count;
                return;
            }
            else if (e.Parameter is NavigationRoot)
            {
                NavigationRoot navigationRoot = e.Parameter as NavigationRoot;
                int index = NavigationRoots.FindIndex(delegate (NavigationRoot x) { return x == navigationRoot; });
                // For example, with roots A and B, passing B gives index 1 and enables the
                // command, while a root that is not in the list gives -1 and disables it.
                e.CanExecute = (index != -1);
                return;
            }
            // A null parameter, or one of any other type, disables switching.
            e.CanExecute = false;
        }


        private void EnterLiveRecorderMode_Execute(object sender, ExecutedRoutedEventArgs e)
        {
            bool useIPCamera = false;
            // A missing or non-bool parameter means the built-in camera, not the IP camera.
            if (e.Parameter != null && e.Parameter is bool)
            {
                useIPCamera = (bool)e.Parameter;
            }
            // This always calls the overload without a destination.
            EnterLiveRecorderMode(useIPCamera);
            e.Handled = true;
        }

        private void EnterLiveRecorderMode_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = CanEnterLiveRecorderMode();
        }

        private void LeaveLiveRecorderMode_Execute(object sender, ExecutedRoutedEventArgs e)
        {
            // Parameterless commands like this one ignore e.Parameter and mark the event handled
            // after the call. If the handler throws, Handled is never set.
            LeaveLiveRecorderMode();
            e.Handled = true;
        }

        private void LeaveLiveRecorderMode_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = CanLeaveLiveRecorderMode();
        }

        private void EnterTaggerMode_Execute(object sender, ExecutedRoutedEventArgs e)
        {
            // The as cast turns a non-IPresenterItem parameter into null instead of throwing. By
            // default, CanEnterTaggerMode disables the command in that case.
            EnterTaggerMode(e.Parameter as IPresenterItem);
            e.Handled = true;
        }

        private void EnterTaggerMode_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = CanEnterTaggerMode(e.Parameter as IPresenterItem);
        }

        private void LeaveTaggerMode_Execute(object sender, ExecutedRoutedEventArgs e)
        {
            LeaveTaggerMode();
            e.Handled = true;
        }

        private void LeaveTaggerMode_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = CanLeaveTaggerMode();
        }

        private void EnterTaggerModeWithPlaylist_Execute(object sender, ExecutedRoutedEventArgs e)
        {
            // As with the plain tagger command, a parameter of the wrong type arrives as null.
            EnterTaggerModeWithPlaylist(e.Parameter as IPresenterItem);
            e.Handled = true;
        }

        private void EnterTaggerModeWithPlaylist_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = CanEnterTaggerModeWithPlaylist(e.Parameter as IPresenterItem);
        }

        private void EnterMatchHubMode_Execute(object sender, ExecutedRoutedEventArgs e)
        {
            // A wrong parameter type throws here rather than being ignored. CanExecute returns
            // false for the same case, so this is reached only if Execute is called without
            // CanExecute being checked.
            EnterMatchHubCommandParameter parameters = e.Parameter as EnterMatchHubCommandParameter;
            if (parameters == null)
            {
                throw new ArgumentException("Command parameter must be of type EnterMatchHubCommandParameter");
            }
            // Both parts of the parameter are forwarded as given. Only PresenterItem was checked
            // by CanExecute.
            EnterMatchHubMode(parameters.PresenterItem, parameters.PresenterItemListerViewModel);
            e.Handled = true;
        }

        private void EnterMatchHubMode_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            EnterMatchHubCommandParameter parameters = e.Parameter as EnterMatchHubCommandParameter;
            if (parameters == null)
            {
                e.CanExecute = false;
                return;
            }
            // Delegates to CanEnterMatchHubMode with the item only, so an override cannot see the
            // lister view model.
            e.CanExecute = CanEnterMatchHubMode(parameters.PresenterItem);
        }

        private void LeaveMatchHubMode_Execute(object sender, ExecutedRoutedEventArgs e)
        {
            LeaveMatchHubMode();
            e.Handled = true;
        }

        private void LeaveMatchHubMode_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = CanLeaveMatchHubMode();
        }


        private void EnterOrganizerMode_Execute(object sender, ExecutedRoutedEventArgs e)
        {
            EnterOrganizerMode();
            e.Handled = true;
        }

        private void EnterOrganizerMode_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = CanEnterOrganizerMode();
        }

        private void EnterPublishMode_Execute(object sender, ExecutedRoutedEventArgs e)
        {
            if (e.Parameter is IPresenterItemMatch)
            {
                // A single match is tested before an array. The two are distinct types, so no
                // parameter can satisfy both tests.
                EnterPublishMode(e.Parameter as IPresenterItemMatch);
                e.Handled = true;
                return;
            }
            if (e.Parameter is IPresenterItemMatch[])
            {
                EnterPublishMode(e.Parameter as IPresenterItemMatch[]);
                e.Handled = true;
                return;
            }
            // Marking the event unhandled lets the routed command continue to other bindings when
            // the parameter is neither one match nor an array.
            e.Handled = false;
        }

        private void EnterPublishMode_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            if (e.Parameter is IPresenterItemMatch)
            {
                e.CanExecute = CanEnterPublishMode(e.Parameter as IPresenterItemMatch);
                return;
            }
            if (e.Parameter is IPresenterItemMatch[])
            {
                e.CanExecute = CanEnterPublishMode(e.Parameter as IPresenterItemMatch[]);
                return;
            }
            // A null parameter, or one of any other type, disables publishing.
            e.CanExecute = false;
        }

        private void LeavePublishMode_Execute(object sender, ExecutedRoutedEventArgs e)
        {
            LeavePublishCommandParameter parameters = e.Parameter as LeavePublishCommandParameter;
            if (parameters == null)
            {
                // Throws without a message. CanExecute returns false for the same parameter, so
                // this runs only when Execute is invoked without that check.
                throw new ArgumentException();
            }
            LeavePublishMode(parameters.AfterPublishing);
            e.Handled = true;
        }

        private void LeavePublishMode_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            LeavePublishCommandParameter parameters = e.Parameter as LeavePublishCommandParameter;
            if (parameters == null)
            {
                e.CanExecute = false;
                return;
            }
            // The Can check receives the same flag that Execute will pass on, so an override can
            // enable leaving only after publishing, or only before it.
            e.CanExecute = CanLeavePublishMode(parameters.AfterPublishing);
        }

        private void EnterShareMode_Execute(object sender, ExecutedRoutedEventArgs e)
        {
            ShareCommandParameter parameters = e.Parameter as ShareCommandParameter;
            if (parameters == null)
            {
                throw new ArgumentException();
            }
            EnterShareMode(parameters.Match, parameters.AfterPublishing);
            e.Handled = true;
        }

        private void EnterShareMode_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            ShareCommandParameter parameters = e.Parameter as ShareCommandParameter;
            if (parameters == null)
            {
                e.CanExecute = false;
                return;
            }
            // AfterPublishing is passed as allowPublishing, which the default check ignores.
            e.CanExecute = CanEnterShareMode(parameters.Match, parameters.AfterPublishing);
        }

        private void LeaveShareMode_Execute(object sender, ExecutedRoutedEventArgs e)
        {
            LeaveShareMode();
            e.Handled = true;
        }

        private void LeaveShareMode_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = CanLeaveShareMode();
        }


        private void EnterSettingsMode_Execute(object sender, ExecutedRoutedEventArgs e)
        {
            // Uses the defaults: Global settings and no dismiss action.
            EnterSettingsMode();
            e.Handled = true;
        }

        private void EnterSettingsMode_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = CanEnterSettingsMode();
        }

        private void LeaveSettingsMode_Execute(object sender, ExecutedRoutedEventArgs e)
        {
            LeaveSettingsMode();
            e.Handled = true;
        }

        private void LeaveSettingsMode_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = CanLeaveSettingsMode();
        }

        private void EnterIntroductionMode_Execute(object sender, ExecutedRoutedEventArgs e)
        {
            EnterIntroductionMode();
            e.Handled = true;
        }

        private void EnterIntroductionMode_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = CanEnterIntroductionMode();
        }

        private void LeaveIntroductionMode_Execute(object sender, ExecutedRoutedEventArgs e)
        {
            // The command path always passes false, so leaving the introduction this way never
            // opens the login dialog.
            LeaveIntroductionMode(false);
            e.Handled = true;
        }

        private void LeaveIntroductionMode_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = CanLeaveIntroductionMode();
        }
        private void ShowLimitedAccess_Execute(object sender, ExecutedRoutedEventArgs e)
        {
            LimitedAccessCommandParameter parameters = e.Parameter as LimitedAccessCommandParameter;
            if (parameters == null)
            {
                // A missing parameter leaves the event unhandled instead of throwing, unlike the
                // publish and share commands.
                e.Handled = false;
                return;
            }
            // The completion handler travels inside the parameter, so ShowLimitedAccess can call
            // back the code that raised the command.
            ShowLimitedAccess(parameters.Operation, parameters.CompletionHandler);
            e.Handled = true;
        }

        private void ShowLimitedAccess_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            LimitedAccessCommandParameter parameters = e.Parameter as LimitedAccessCommandParameter;
            if (parameters == null)
            {
                e.CanExecute = false;
                return;
            }
            // The completion handler is passed to the check as well, even though the default check
            // ignores both arguments.
            e.CanExecute = CanShowLimitedAccess(parameters.Operation, parameters.CompletionHandler);
        }

        private void ShowAttachment_Execute(object sender, ExecutedRoutedEventArgs e)
        {
            ShowAttachment(e.Parameter as DownloadFileInfo);
            e.Handled = true;
        }

        private void ShowAttachment_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = CanShowAttachment(e.Parameter as DownloadFileInfo);
        }

        private void EnterSplitScreenMode_Execute(object sender, ExecutedRoutedEventArgs e)
        {
            SectionView[] parameters = e.Parameter as SectionView[];

            // The parameter is expected to be an array of at least two section views; the first
            // two become the two panes.
            EnterSplitScreenMode(parameters[0], parameters[1]);
            e.Handled = true;
        }

        private void EnterSplitScreenMode_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // The check receives no parameter, so it cannot see which section views, or how many,
            // the command carries.
            e.CanExecute = CanEnterSplitScreenMode();
        }
        
        private void LeaveSplitScreenMode_Execute(object sender, ExecutedRoutedEventArgs e)
        {
            LeaveSplitScreenMode();
            e.Handled = true;
        }

        private void LeaveSplitScreenMode_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = CanLeaveSplitScreenMode();
        }

        private void ShowLoginDialog_Execute(object sender, ExecutedRoutedEventArgs e)
        {
            // The optional parameter is used as the completion callback; any other type passes
            // null. Cancelling is always allowed from this command.
            ShowLoginDialog(true, e?.Parameter as Action);
            e.Handled = true;
        }

        private void ShowLoginDialog_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Always enabled, whatever the parameter or the current login state.
            e.CanExecute = true;
        }

        private void EnterMoveToCollectionMode_Execute(object sender, ExecutedRoutedEventArgs e)
        {
            if (e.Parameter is IPresenterItemMatch)
            {
                // Items moved through the command never schedule synchronization. Callers that
                // need it must call EnterMoveToCollectionMode directly.
                EnterMoveToCollectionMode(e.Parameter as IPresenterItemMatch, false);
                e.Handled = true;
                return;
            }
            // Any other parameter type falls through with Handled left as it arrived, so the
            // routed event can continue to other bindings.
            if (e.Parameter is IPresenterItemMatch[])
            {
                EnterMoveToCollectionMode(e.Parameter as IPresenterItemMatch[], false);
                e.Handled = true;
                return;
            }
        }

        private void EnterMoveToCollectionMode_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            if (e.Parameter is IPresenterItemMatch)
            {
                e.CanExecute = CanEnterMoveToCollectionMode(e.Parameter as IPresenterItemMatch);
                return;
            }
            if (e.Parameter is IPresenterItemMatch[])
            {
                e.CanExecute = CanEnterMoveToCollectionMode(e.Parameter as IPresenterItemMatch[]);
                return;
            }
            // A null parameter, or one of any other type, disables moving.
            e.CanExecute = false;
        }

        private void LeaveMoveToCollectionMode_Execute(object sender, ExecutedRoutedEventArgs e)
        {
            LeaveMoveToCollectionMode();
            e.Handled = true;
        }

        private void LeaveMoveToCollectionMode_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = CanLeaveMoveToCollectionMode();
        }

        private void EnterManageCloudMode_Execute(object sender, ExecutedRoutedEventArgs e)
        {
            EnterCloudManageMode();
            e.Handled = true;
        }

        private void EnterManageCloudMode_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = CanEnterCloudManageMode();
        }

        private void LeaveManageCloudMode_Execute(object sender, ExecutedRoutedEventArgs e)
        {
            LeaveCloudManageMode();
            e.Handled = true;
        }

        private void LeaveManageCloudMode_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = CanLeaveCloudManageMode();
        }

        private void ShowFlyoutMenu_Execute(object sender, ExecutedRoutedEventArgs e)
        {
            ShowFlyoutMenu();
            e.Handled = true;
        }

        private void ShowFlyoutMenu_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = CanShowFlyoutMenu();
        }

        private void HideFlyoutMenu_Execute(object sender, ExecutedRoutedEventArgs e)
        {
            HideFlyoutMenu();
            e.Handled = true;
        }

        private void HideFlyoutMenu_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = CanHideFlyoutMenu();
        }

        private void ToggleFlyoutMenu_Execute(object sender, ExecutedRoutedEventArgs e)
        {
            ToggleFlyoutMenu();
            e.Handled = true;
        }

        private void ToggleFlyoutMenu_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = CanToggleFlyoutMenu();
        }

        private void ShowCollectionContent_Execute(object sender, ExecutedRoutedEventArgs e)
        {
            // A parameter of the wrong type is swallowed: the event is still marked handled, so no
            // other binding sees it.
            if (e.Parameter is IPresenterItemCollection piCollection)
            {
                // The pattern variable is already typed, so no second cast is needed.
                ShowCollectionContent(piCollection);
            }
            e.Handled = true;
        }

        private void ShowCollectionContent_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            var piCollection = e.Parameter as IPresenterItemCollection;
            // A parameter of the wrong type becomes null, which CanShowCollectionContent rejects
            // by default.
            e.CanExecute = CanShowCollectionContent(piCollection);
        }

        private void LeaveCollectionContent_Execute(object sender, ExecutedRoutedEventArgs e)
        {
            LeaveCollectionContent();
            e.Handled = true;
        }

        private void LeaveCollectionContent_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = CanLeaveCollectionContent();
        }

        private void ShowSubscriptionContent_Execute(object sender, ExecutedRoutedEventArgs e)
        {
            if (e.Parameter is IPresenterItem piChannelorCollection)
            {
                // The routed handler accepts any IPresenterItem here. Narrowing it to channels or
                // collections is left to the override.
                ShowSubscriptionContent(piChannelorCollection);
            }
            e.Handled = true;
        }

        private void ShowSubscriptionContent_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            var piChannelorCollection = e.Parameter as IPresenterItem;
            // A parameter of the wrong type becomes null, which the default check rejects.
            e.CanExecute = CanShowSubscriptionContent(piChannelorCollection);
        }

        private void LeaveSubscriptionContent_Execute(object sender, ExecutedRoutedEventArgs e)
        {
            LeaveSubscriptionContent();
            e.Handled = true;
        }

        private void LeaveSubscriptionContent_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = CanLeaveSubscriptionContent();
        }

        private void EditCollection_Execute(object sender, ExecutedRoutedEventArgs e)
        {
            if (e.Parameter is IPresenterItemCollection piCollection)
            {
                // A parameter that is not a collection is silently skipped, but the event is still
                // marked handled.
                EditCollection(piCollection);
            }
            e.Handled = true;
        }

        private void EditCollection_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Defaults to disabled so that a non-collection parameter cannot enable editing.
            e.CanExecute = false;
            if (e.Parameter is IPresenterItemCollection piCollection)
            {
                e.CanExecute = CanEditCollection(piCollection);
            }
        }

        private void DeleteCollection_Execute(object sender, ExecutedRoutedEventArgs e)
        {
            if (e.Parameter is IPresenterItemCollection piCollection)
            {
                // As with editing, a parameter that is not a collection is skipped while the event
                // is still marked handled.
                DeleteCollection(piCollection);
            }
            e.Handled = true;
        }

        private void DeleteCollection_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Unlike EditCollection_CanExecute, no default is written first. For any other
            // parameter, CanExecute keeps the false value that CanExecuteRoutedEventArgs starts
            // with.
            if (e.Parameter is IPresenterItemCollection piCollection)
            {
                e.CanExecute = CanDeleteCollection(piCollection);
            }
        }

        /// <summary>
        /// Each command is bound to its private Execute and CanExecute pair. A command whose
        /// property has no line here cannot be executed through routing, even if its handler is
        /// overridden. EnterDownloadMode, live replay and trim have no bindings.
        /// </summary>
        protected void InitCommandBindings()
        {
            this.AddGlobalCommandBinding(SwitchNavigationRootCommand, SwitchNavigationRoot_Execute, SwitchNavigationRoot_CanExecute);
            this.AddGlobalCommandBinding(EnterLiveRecorderModeCommand, EnterLiveRecorderMode_Execute, EnterLiveRecorderMode_CanExecute);
            this.AddGlobalCommandBinding(LeaveLiveRecorderModeCommand, LeaveLiveRecorderMode_Execute, LeaveLiveRecorderMode_CanExecute);
            this.AddGlobalCommandBinding(EnterTaggerModeCommand, EnterTaggerMode_Execute, EnterTaggerMode_CanExecute);
            this.AddGlobalCommandBinding(LeaveTaggerModeCommand, LeaveTaggerMode_Execute, LeaveTaggerMode_CanExecute);
            this.AddGlobalCommandBinding(EnterTaggerModeWithPlaylistCommand, EnterTaggerModeWithPlaylist_Execute, EnterTaggerModeWithPlaylist_CanExecute);
            this.AddGlobalCommandBinding(EnterMatchHubModeCommand, EnterMatchHubMode_Execute, EnterMatchHubMode_CanExecute);
            this.AddGlobalCommandBinding(LeaveMatchHubModeCommand, LeaveMatchHubMode_Execute, LeaveMatchHubMode_CanExecute);
            this.AddGlobalCommandBinding(EnterOrganizerModeCommand, EnterOrganizerMode_Execute, EnterOrganizerMode_CanExecute);
            this.AddGlobalCommandBinding(EnterPublishModeCommand, EnterPublishMode_Execute, EnterPublishMode_CanExecute);
            this.AddGlobalCommandBinding(LeavePublishModeCommand, LeavePublishMode_Execute, LeavePublishMode_CanExecute);
            this.AddGlobalCommandBinding(EnterShareModeCommand, EnterShareMode_Execute, EnterShareMode_CanExecute);
            this.AddGlobalCommandBinding(LeaveShareModeCommand, LeaveShareMode_Execute, LeaveShareMode_CanExecute);
            this.AddGlobalCommandBinding(ShowLoginDialogCommand, ShowLoginDialog_Execute, ShowLoginDialog_CanExecute);
            this.AddGlobalCommandBinding(EnterSettingsModeCommand, EnterSettingsMode_Execute, EnterSettingsMode_CanExecute);
            this.AddGlobalCommandBinding(LeaveSettingsModeCommand, LeaveSettingsMode_Execute, LeaveSettingsMode_CanExecute);
            this.AddGlobalCommandBinding(EnterIntroductionModeCommand, EnterIntroductionMode_Execute, EnterIntroductionMode_CanExecute);
            this.AddGlobalCommandBinding(ShowLimitedAccessCommand, ShowLimitedAccess_Execute, ShowLimitedAccess_CanExecute);
            this.AddGlobalCommandBinding(LeaveIntroductionModeCommand, LeaveIntroductionMode_Execute, LeaveIntroductionMode_CanExecute);
            this.AddGlobalCommandBinding(ShowAttachmentCommand, ShowAttachment_Execute, ShowAttachment_CanExecute);
            this.AddGlobalCommandBinding(EnterSplitScreenModeCommand, EnterSplitScreenMode_Execute, EnterSplitScreenMode_CanExecute);
            this.AddGlobalCommandBinding(LeaveSplitScreenModeCommand, LeaveSplitScreenMode_Execute, LeaveSplitScreenMode_CanExecute);
            this.AddGlobalCommandBinding(EnterMoveToCollectionModeCommand, EnterMoveToCollectionMode_Execute, EnterMoveToCollectionMode_CanExecute);
            this.AddGlobalCommandBinding(LeaveMoveToCollectionModeCommand, LeaveMoveToCollectionMode_Execute, LeaveMoveToCollectionMode_CanExecute);
            this.AddGlobalCommandBinding(EnterManageCloudModeCommand, EnterManageCloudMode_Execute, EnterManageCloudMode_CanExecute);
            this.AddGlobalCommandBinding(LeaveManageCloudModeCommand, LeaveManageCloudMode_Execute, LeaveManageCloudMode_CanExecute);
            this.AddGlobalCommandBinding(ShowFlyoutMenuCommand, ShowFlyoutMenu_Execute, ShowFlyoutMenu_CanExecute);
            this.AddGlobalCommandBinding(HideFlyoutMenuCommand, HideFlyoutMenu_Execute, HideFlyoutMenu_CanExecute);
            this.AddGlobalCommandBinding(ToggleFlyoutMenuCommand, ToggleFlyoutMenu_Execute, ToggleFlyoutMenu_CanExecute);
            this.AddGlobalCommandBinding(ShowCollectionContentCommand, ShowCollectionContent_Execute, ShowCollectionContent_CanExecute);
            this.AddGlobalCommandBinding(LeaveCollectionContentCommand, LeaveCollectionContent_Execute, LeaveCollectionContent_CanExecute);
            this.AddGlobalCommandBinding(ShowSubscriptionContentCommand, ShowSubscriptionContent_Execute, ShowSubscriptionContent_CanExecute);
            this.AddGlobalCommandBinding(LeaveSubscriptionContentCommand, LeaveSubscriptionContent_Execute, LeaveSubscriptionContent_CanExecute);
            this.AddGlobalCommandBinding(EditCollectionCommand, EditCollection_Execute, EditCollection_CanExecute);
            this.AddGlobalCommandBinding(DeleteCollectionCommand, DeleteCollection_Execute, DeleteCollection_CanExecute);
        }
        #endregion

        #region Others

        public virtual ILoginSettings ReadLoginSettings()
        {
            throw new NotImplementedException();
        }
        #endregion

        /// <summary>
        /// The local recordings list starts sorted with matches to publish first. The false
        /// argument is passed to CreateSortingContext as given.
        /// </summary>
        private void InitDefaultSortingForLocalMatch()
        {
            SortingContextFactory sortingContextFactory = new SortingContextFactory();
            var sortingContext =
              sortingContextFactory.CreateSortingContext(SortingContext.SortOrderEnum.PublishMatchesFirst, false);
            // The whole chain from LocalOrganizerViewModel down to SortingViewModel is
            // dereferenced without checks, so each link must already exist when the constructor
            // runs.
            m_applicationViewModel.LocalOrganizerViewModel.BrowsingViewModel.PresenterItemListerViewModel.SortingViewModel.Sort(sortingContext);
        }

        /// <summary>
        /// A failed activation logs out. If the user was not logged in, this also clears the stored
        /// credentials and opens the login dialog.
        /// </summary>
        protected virtual void HandleActivationFailed(object sender, EventArgs args)
        {
            // Delegates entirely to Logout, so an override of Logout also changes what a failed
            // activation does.
            Logout();
        }
        #endregion

        #region DeferredAction
        /// <summary>
        /// Pairs an action with a predicate so that derived controllers can hold an action back
        /// until it can execute.
        /// </summary>
        protected class DeferredAction
        {
            /// <summary>
            /// Nothing in this class reads either property. Derived controllers decide when to
            /// evaluate CanExecuteAction and when to run Action.
            /// </summary>
            public Action Action { get; set; }
            public Func<bool> CanExecuteAction { get; set; }
        }
        #endregion
    }
}
