/*
 * Declares a view model that shares a link to content by several routes. Each route appears as a
 * command, a method doing the work, a Can flag telling whether it is possible now, and an Is flag
 * telling whether it is in progress. CanShare and IsSharing sit beside these per-route flags.
 */
using System.ComponentModel;
using System.Windows.Input;

namespace Renmevik.ViewModel.Session
{
    /// <summary>
    /// Shares a link to content: open or copy it, or send it by mail, message or a social site.
    /// </summary>
    public interface IShareViewModelBase : INotifyPropertyChanged
    {
        bool CanShare { get; }
        ICommand OpenLinkCodeCommand { get; }
        ICommand CopyLinkCodeCommand { get; }
        ICommand SendMailCommand { get; }
        ICommand ShareViaTwitterCommand { get; }
        ICommand ShareViaFacebookCommand { get; }
        ICommand SendMessageCommand { get; }
        void OpenLinkCode();
        void CopyLinkCode();
        void SendMail();
        void ShareViaTwitter();
        void ShareViaFacebook();
        void SendMessage();
        /// <summary>
        /// The Can flags are properties separate from the commands, so a view can bind enabled
        /// state to them directly.
        /// </summary>
        bool CanOpenLinkCode { get; }
        bool CanCopyLinkCode { get; }
        bool CanSendMail { get; }
        bool CanShareViaTwitter { get; }
        bool CanShareViaFacebook { get; }
        bool CanShareViaMySpace { get; }
        bool CanSendMessage { get; }
        bool IsSharing { get; }
        bool IsCopyingLinkCode { get; }
        bool IsSendingMail { get; }
        bool IsSharingViaFacebook { get; }
        bool IsSharingViaTwitter { get; }
        bool IsSharingViaMySpace { get; }
        bool IsSendingMessage { get; }
    }
}
