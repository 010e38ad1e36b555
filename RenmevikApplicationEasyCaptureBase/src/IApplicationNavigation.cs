/*
 * Contract for moving the application between its screens and showing its dialogs. Most actions
 * come with a Can method that takes the same arguments, so callers can check before acting or
 * enable a command. Several actions have no Can counterpart: AlertUser, the download entries,
 * LeaveOrganizerMode, LeaveTaggerModeAfterDeleting, the connection, login and validation dialogs,
 * and ShowLicenseRequired. Entering and leaving a mode are separate members, and the current root
 * is exposed as a settable property alongside HasNavigationRoot.
 */
using System;
using Renmevik.Library.Base;
using Renmevik.Library.Common;
using Renmevik.Model.Presenter;
using Renmevik.ViewModel.Organizer;

namespace Renmevik.Application.EasyCaptureBase
{
    /// <summary>
    /// The application's navigation between its modes (recorder, tagger, match hub, organizer,
    /// publish, share, settings, ...) and its dialogs, each with its Can check.
    /// ApplicationControllerBase implements it; the branded navigation controller is given it.
    /// </summary>
    public interface IApplicationNavigation
    {
        /// <summary>
        /// Settable as well as readable; HasNavigationRoot answers for any root id, not only the
        /// current one.
        /// </summary>
        NavigationRootId CurrentNavigationRootId { get; set; }

        void AlertUser(string title, string message, string buttonText);
        bool HasNavigationRoot(NavigationRootId navigationRootId);
        void NavigateByAllVideos();
        bool CanNavigateByAllVideos();
        void NavigateByCollections();
        bool CanNavigateByCollections();
        void NavigateByFavorites();
        bool CanNavigateByFavorites();
        void NavigateBySubscriptions();
        bool CanNavigateBySubscriptions();
        /// <summary>
        /// The live recorder can be entered with or without a long destination, and either way the
        /// useIPCamera flag chooses the camera source.
        /// </summary>
        void EnterLiveRecorderMode(bool useIPCamera);
        void EnterLiveRecorderMode(long destination, bool useIPCamera);
        bool CanEnterLiveRecorderMode();
        void LeaveLiveRecorderMode();
        bool CanLeaveLiveRecorderMode();
        void EnterLiveReplayMode();
        void EnterLiveReplayMode(long destination);
        bool CanEnterLiveReplayMode();
        void LeaveLiveReplayMode();
        bool CanLeaveLiveReplayMode();
        /// <summary>
        /// The overload with an IPlayerContext also passes a player context; CanEnterTaggerMode
        /// checks only the item.
        /// </summary>
        void EnterTaggerMode(IPresenterItem presenterItem);
        void EnterTaggerMode(IPresenterItem presenterItem, IPlayerContext playerContext);
        bool CanEnterTaggerMode(IPresenterItem presenterItem);
        void LeaveTaggerMode();
        bool CanLeaveTaggerMode();
        void LeaveTaggerModeAfterDeleting();
        void EnterTaggerModeWithPlaylist(IPresenterItem presenterItem);
        bool CanEnterTaggerModeWithPlaylist(IPresenterItem presenterItem);
        void EnterMatchHubMode(IPresenterItem presenterItem, IPresenterItemListerViewModel presenterItemLister);
        bool CanEnterMatchHubMode(IPresenterItem presenterItem);
        void LeaveMatchHubMode();
        bool CanLeaveMatchHubMode();
        /// <summary>
        /// A download can be started from a URL, from one document reference or from several
        /// references.
        /// </summary>
        void EnterDownloadMode(string url);
        void EnterDownloadMode(DCPReference documentReference);
        void EnterDownloadMode(DCPReference[] documentReferences);
        void EnterOrganizerMode();
        bool CanEnterOrganizerMode();
        void LeaveOrganizerMode();
        /// <summary>
        /// Publishing takes one match or an array, each overload with a matching Can check.
        /// </summary>
        void EnterPublishMode(IPresenterItemMatch match);
        void EnterPublishMode(IPresenterItemMatch[] matches);
        bool CanEnterPublishMode(IPresenterItemMatch match);
        bool CanEnterPublishMode(IPresenterItemMatch[] matches);
        /// <summary>
        /// The same allowPublishing flag goes to both the leave action and its check.
        /// </summary>
        void LeavePublishMode(bool allowPublishing);
        bool CanLeavePublishMode(bool allowPublishing);
        /// <summary>
        /// The flag is named afterPublising here, while the check takes allowPublishing.
        /// </summary>
        void EnterShareMode(IPresenterItemMatch match, bool afterPublising);
        bool CanEnterShareMode(IPresenterItemMatch match, bool allowPublishing);
        void LeaveShareMode();
        bool CanLeaveShareMode();
        /// <summary>
        /// Both default to global settings; dismissAction is optional and null when omitted.
        /// </summary>
        void EnterSettingsMode(SettingsType settingsType = SettingsType.Global, Action dismissAction = null);
        bool CanEnterSettingsMode(SettingsType settingsType = SettingsType.Global);
        void LeaveSettingsMode();
        bool CanLeaveSettingsMode();
        void EnterLiveStreamingMode();
        bool CanEnterLiveStreamingMode();
        void LeaveLiveStreamingMode();
        bool CanLeaveLiveStreamingMode();
        void EnterIntroductionMode();
        bool CanEnterIntroductionMode();
        void LeaveIntroductionMode(bool showLoginDialog);
        bool CanLeaveIntroductionMode();
        void ShowAttachment(DownloadFileInfo attachment);
        bool CanShowAttachment(DownloadFileInfo attachment);
        /// <summary>
        /// Split screen is entered with two section views; leaving may name a match to open
        /// afterwards, which is null by default.
        /// </summary>
        void EnterSplitScreenMode(SectionView sectionView0, SectionView sectionView1);
        bool CanEnterSplitScreenMode();
        void LeaveSplitScreenMode(IPresenterItemMatch matchToOpen = null);
        bool CanLeaveSplitScreenMode();
        /// <summary>
        /// Moving to a collection takes one match or an array plus a scheduleSynchronization flag;
        /// the Can checks take only the matches.
        /// </summary>
        void EnterMoveToCollectionMode(IPresenterItemMatch match, bool scheduleSynchronization);
        bool CanEnterMoveToCollectionMode(IPresenterItemMatch match);
        void EnterMoveToCollectionMode(IPresenterItemMatch[] matches, bool scheduleSynchronization);
        bool CanEnterMoveToCollectionMode(IPresenterItemMatch[] matches);
        void LeaveMoveToCollectionMode();
        bool CanLeaveMoveToCollectionMode();
        void EnterCloudManageMode();
        bool CanEnterCloudManageMode();
        void LeaveCloudManageMode();
        bool CanLeaveCloudManageMode();
        void EnterTrimDocumentMode(IPresenterItemMatch match);
        bool CanEnterTrimDocumentMode(IPresenterItemMatch match);
        void LeaveTrimDocumentMode();
        bool CanLeaveTrimDocumentMode();
        bool CanReviewLocalDocument(IPresenterItemMatch match);
        void ReviewLocalDocument(IPresenterItemMatch match);
        /// <summary>
        /// Dialog completion handlers are optional and default to null; login also defaults
        /// allowCancel to true.
        /// </summary>
        void ShowConnectionDialog(Action completionHandler = null);
        void ShowLoginDialog(bool allowCancel = true, Action completionHandler = null);
        void ShowMyRenmevikValidationDialog(bool allowCancel, Action completionHandler = null);
        /// <summary>
        /// Here the completion handler is required, and the Can check takes the same operation and
        /// handler.
        /// </summary>
        void ShowLimitedAccess(AccessLimitedOperation operation, Action completionHandler);
        bool CanShowLimitedAccess(AccessLimitedOperation operation, Action completionHandler);
        void ShowFlyoutMenu();
        bool CanShowFlyoutMenu();
        void HideFlyoutMenu();
        bool CanHideFlyoutMenu();
        void ToggleFlyoutMenu();
        bool CanToggleFlyoutMenu();
        /// <summary>
        /// Takes the same arguments as ShowLimitedAccess but has no Can check.
        /// </summary>
        void ShowLicenseRequired(AccessLimitedOperation operation, Action completionHandler);
        void ShowCollectionContent(IPresenterItemCollection piCollection);
        bool CanShowCollectionContent(IPresenterItemCollection piCollection);
        void LeaveCollectionContent();
        bool CanLeaveCollectionContent();
        /// <summary>
        /// Subscription content accepts either a channel or a collection as one presenter item.
        /// </summary>
        void ShowSubscriptionContent(IPresenterItem channelOrCollection);
        bool CanShowSubscriptionContent(IPresenterItem channelOrCollection);
        void LeaveSubscriptionContent();
        bool CanLeaveSubscriptionContent();
        void EditCollection(IPresenterItemCollection piCollection);
        bool CanEditCollection(IPresenterItemCollection piCollection);
        void DeleteCollection(IPresenterItemCollection piCollection);
        bool CanDeleteCollection(IPresenterItemCollection piCollection);
    }
}
