/*
 * Abstract base for share view models offering six actions: opening or copying link code, mail,
 * Twitter, Facebook and message. Each action runs the same path: its presenter command reaches a
 * private _Execute handler, then a public method, then a guard, then a protected *Imp method. An
 * action is available when the abstract CanShare is true and its virtual Has*Support property is
 * true. Every support property returns false and every *Imp throws NotImplementedException by
 * default, so a subclass enables an action by overriding both. The Is* flags track operations in
 * progress, and each flag also updates the combined IsSharing.
 */
using System;
using System.Windows.Input;
using Renmevik.ViewModel;

namespace Renmevik.ViewModel.Session
{
    /// <summary>
    /// Base class for ShareViewModels.
    /// </summary>
    public abstract class ShareViewModelBase : ViewModelBase, IShareViewModelBase
    {
        #region Private Fields

        /// <summary>
        /// Gets/sets if the content is currently beinq shared via Facebook
        /// </summary>
        protected bool m_isSharingViaFacebook;

        /// <summary>
        /// Gets/sets if the content is currently beinq shared via Twitter
        /// </summary>
        protected bool m_isSharingViaTwitter;

        /// <summary>
        /// Gets/sets if the content is currently beinq shared via MySpace
        /// </summary>
        protected bool m_isSharingViaMySpace;

        /// <summary>
        /// Gets/sets if the content is currently being sent via wifi
        /// </summary>
        protected bool m_isSendingMessage;

        /// <summary>
        /// Gets/sets if the content is currently beinq shared via mail
        /// </summary>
        protected bool m_isSendingMail;

        /// <summary>
        /// Gets/sets if the link code is currently being copied
        /// </summary>
        protected bool m_isCopyingLinkCode;

        #endregion Private Fields

        #region Constructors and Destructors

        /// <summary>
        /// Default constructure
        /// </summary>
        public ShareViewModelBase ()
        {
            // Binds all six commands in the base constructor, so every subclass gets the bindings
            // without extra calls.
            InitCommandBindings ();
        }

        #endregion Constructors and Destructors

        #region Public Properties

        /// <see cref="IShareViewModelBase.CanShare" />
        public abstract bool CanShare { get; }

        /// <see cref="IShareViewModelBase.OpenLinkCodeCommand"/>
        public ICommand OpenLinkCodeCommand
        {
            get
            {
                // Returns a shared PresenterCommands instance. Only the local binding made in
                // InitCommandBindings ties it to this object.
                return PresenterCommands.OpenLinkCodeCommand;
            }
        }

        /// <see cref="IShareViewModelBase.CopyLinkCodeCommand"/>
        public ICommand CopyLinkCodeCommand
        {
            get
            {
                return PresenterCommands.CopyLinkCodeCommand;
            }
        }

        /// <see cref="IShareViewModelBase.SendMailCommand"/>
        public ICommand SendMailCommand
        {
            get
            {
                return PresenterCommands.SendMailCommand;
            }
        }

        /// <see cref="IShareViewModelBase.ShareOnTwitterCommand" />
        public ICommand ShareViaTwitterCommand
        {
            get
            {
                return PresenterCommands.ShareViaTwitterCommand;
            }
        }

        /// <see cref="IShareViewModelBase.ShareOnFacebookCommand" />
        public ICommand ShareViaFacebookCommand
        {
            get
            {
                return PresenterCommands.ShareViaFacebookCommand;
            }
        }

        /// <see cref="IShareViewModelBase.SendMessageCommand" />
        public ICommand SendMessageCommand
        {
            get
            {
                return PresenterCommands.SendMessageCommand;
            }
        }

        #endregion Public Properties

        #region Public Methods

        /// <see cref="IShareViewModelBase.OpenLinkCode" />
        public void OpenLinkCode ()
        {
            // The guard throws only when it finds which half failed. If a subclass override makes
            // CanOpenLinkCode false while CanShare and support are both true, the call falls
            // through to the implementation.
            if (!CanOpenLinkCode)
            {
                // CanShare is tested before support, so when both fail the "current state" message
                // is the one thrown.
                if (!CanShare)
                {
                    throw new InvalidOperationException ("Cannot OpenLinkCode in current state");
                }

                if (!HasOpenLinkSupport)
                {
                    throw new InvalidOperationException ("Has no support for OpenLinkCode");
                }
            }

            // With the default implementation this throws NotImplementedException, so support must
            // come with an override of OpenLinkCodeImp.
            OpenLinkCodeImp ();
        }

        /// <see cref="IShareViewModelBase.CopyLinkCode" />
        public void CopyLinkCode ()
        {
            // Same guard as OpenLinkCode, pairing CanShare with HasCopyLinkSupport before calling
            // CopyLinkCodeImp.
            if (!CanCopyLinkCode)
            {
                if (!CanShare)
                {
                    throw new InvalidOperationException ("Cannot CopyLinkCode in current state");
                }

                if (!HasCopyLinkSupport)
                {
                    throw new InvalidOperationException ("Has no support for CopyLinkCode");
                }
            }

            CopyLinkCodeImp ();
        }

        /// <see cref="IShareViewModelBase.SendMail" />
        public void SendMail ()
        {
            // Same guard pattern, with HasSendMailSupport as the support half.
            if (!CanSendMail)
            {
                if (!CanShare)
                {
                    throw new InvalidOperationException ("Cannot SendMail in current state");
                }

                if (!HasSendMailSupport)
                {
                    throw new InvalidOperationException ("Has no support for SendMail");
                }
            }

            SendMailImp ();
        }

        /// <see cref="IShareViewModelBase.ShareViaTwitter" />
        public void ShareViaTwitter ()
        {
            // Same guard pattern, with HasShareOnTwitterSupport as the support half; the method
            // and the support property use different wording (Via and On).
            if (!CanShareViaTwitter)
            {
                if (!CanShare)
                {
                    throw new InvalidOperationException ("Cannot ShareViaTwitter in current state");
                }

                if (!HasShareOnTwitterSupport)
                {
                    throw new InvalidOperationException ("Has no support for ShareViaTwitter");
                }
            }

            ShareViaTwitterImp ();
        }

        /// <see cref="IShareViewModelBase.ShareViaFacebook" />
        public void ShareViaFacebook ()
        {
            // Same guard pattern, with HasShareOnFacebookSupport as the support half.
            if (!CanShareViaFacebook)
            {
                if (!CanShare)
                {
                    throw new InvalidOperationException ("Cannot ShareViaFacebook in current state");
                }

                if (!HasShareOnFacebookSupport)
                {
                    throw new InvalidOperationException ("Has no support for ShareViaFacebook");
                }
            }

            ShareViaFacebookImp ();
        }

        /// <see cref="IShareViewModelBase.SendMessage" />
        public virtual void SendMessage ()
        {
            // SendMessage is the only action method declared virtual, so a subclass can replace
            // this whole guard. The command path picks up the override too, because
            // SendMessage_Execute calls it.
            if (!CanSendMessage)
            {
                if (!CanShare)
                {
                    throw new InvalidOperationException ("Cannot SendMessage in current state");
                }

                if (!HasSendMessageSupport)
                {
                    throw new InvalidOperationException ("Implementation has no support for SendMessage");
                }
            }

            SendMessageImp ();
        }

        /// <see cref="IShareViewModelBase.CanOpenLinkCode" />
        public virtual bool CanOpenLinkCode
        {
            // Example: CanShare true with the default HasOpenLinkSupport false gives false, so the
            // bound command is disabled.
            get { return CanShare && HasOpenLinkSupport; }
        }

        /// <see cref="IShareViewModelBase.CanCopyLinkCode" />
        public virtual bool CanCopyLinkCode
        {
            get { return CanShare && HasCopyLinkSupport; }
        }

        /// <see cref="IShareViewModelBase.CanSendMail" />
        public virtual bool CanSendMail
        {
            get { return CanShare && HasSendMailSupport; }
        }

        /// <see cref="IShareViewModelBase.CanShareViaTwitter" />
        public virtual bool CanShareViaTwitter
        {
            get { return CanShare && HasShareOnTwitterSupport; }
        }

        /// <see cref="IShareViewModelBase.CanShareViaFacebook" />
        public virtual bool CanShareViaFacebook
        {
            get { return CanShare && HasShareOnFacebookSupport; }
        }

        /// <see cref="IShareViewModelBase.CanShareViaMySpace" />
        public virtual bool CanShareViaMySpace
        {
            // Availability only: this class has no MySpace command or method, and nothing here
            // sets IsSharingViaMySpace.
            get { return CanShare && HasShareOnMySpaceSupport; }
        }

        /// <see cref="IShareViewModelBase.CanSendMessage" />
        public virtual bool CanSendMessage
        {
            get { return CanShare && HasSendMessageSupport; }
        }

        ///<see cref="IShareViewModelBase.IsSharing" /> 
        public virtual bool IsSharing
        {
            get
            {
                // True while any of the six progress flags is set. A subclass that overrides one
                // flag's setter must still raise "IsSharing" or bindings to it go stale.
                return IsSendingMail
                    || IsSharingViaFacebook
                    || IsSharingViaTwitter
                    || IsSharingViaMySpace
                    || IsSendingMessage
                    || IsCopyingLinkCode;
            }
        }

        /// <see cref="IShareViewModelBase.IsCopyingLinkCode" />
        public virtual bool IsCopyingLinkCode
        {
            get { return m_isCopyingLinkCode; }
            set
            {
                // Setting the current value returns early, so no notifications are raised. This
                // differs from the other view models here, which notify on every set.
                if (value == m_isCopyingLinkCode) return;

                m_isCopyingLinkCode = value;
                RaisePropertyChanged ("IsCopyingLinkCode");
                // IsSharing is derived from this flag, so it is notified as well.
                RaisePropertyChanged ("IsSharing");
            }
        }

        /// <see cref="IShareViewModelBase.IsSendingMail" />
        public virtual bool IsSendingMail
        {
            get { return m_isSendingMail; }
            set
            {
                if (value == m_isSendingMail) return;

                m_isSendingMail = value;
                RaisePropertyChanged ("IsSendingMail");
                RaisePropertyChanged ("IsSharing");
            }
        }

        /// <see cref="IShareViewModelBase.IsSharingViaFacebook" />
        public virtual bool IsSharingViaFacebook
        {
            get { return m_isSharingViaFacebook; }
            set
            {
                if (value == m_isSharingViaFacebook) return;

                m_isSharingViaFacebook = value;
                RaisePropertyChanged ("IsSharingViaFacebook");
                RaisePropertyChanged ("IsSharing");
            }
        }

        /// <see cref="IShareViewModelBase.IsSharingViaTwitter" />
        public virtual bool IsSharingViaTwitter
        {
            get { return m_isSharingViaTwitter; }
            set
            {
                if (value == m_isSharingViaTwitter) return;

                m_isSharingViaTwitter = value;
                RaisePropertyChanged ("IsSharingViaTwitter");
                RaisePropertyChanged ("IsSharing");
            }
        }

        /// <see cref="IShareViewModelBase.IsSharingViaMySpace" />
        public virtual bool IsSharingViaMySpace
        {
            get { return m_isSharingViaMySpace; }
            set
            {
                if (value == m_isSharingViaMySpace) return;

                m_isSharingViaMySpace = value;
                RaisePropertyChanged ("IsSharingViaMySpace");
                RaisePropertyChanged ("IsSharing");
            }
        }

        /// <see cref="IShareViewModelBase.IsSendingMessage" />
        public virtual bool IsSendingMessage
        {
            // Same pattern as the other progress flags: skip when unchanged, then notify both this
            // flag and IsSharing.
            get { return m_isSendingMessage; }

            set
            {
                if (value == m_isSendingMessage) return;

                m_isSendingMessage = value;
                RaisePropertyChanged ("IsSendingMessage");
                RaisePropertyChanged ("IsSharing");
            }
        }

        #endregion Public Methods

        #region Protected Properties

        /// <see cref="IShareViewModelBase.HasOpenLinkSupport" />
        protected virtual bool HasOpenLinkSupport
        {
            // Support is opt-in: returning false keeps CanOpenLinkCode false whatever CanShare
            // says.
            get { return false; }
        }

        /// <see cref="IShareViewModelBase.HasCopyLinkSupport" />
        protected virtual bool HasCopyLinkSupport
        {
            get { return false; }
        }

        /// <see cref="IShareViewModelBase.HasSendMailSupport" />
        protected virtual bool HasSendMailSupport
        {
            get { return false; }
        }

        /// <see cref="IShareViewModelBase.HasShareOnTwitterSupport" />
        protected virtual bool HasShareOnTwitterSupport
        {
            get { return false; }
        }

        /// <see cref="IShareViewModelBase.HasShareOnFacebookSupport" />
        protected virtual bool HasShareOnFacebookSupport
        {
            get { return false; }
        }

        /// <see cref="IShareViewModelBase.HasShareOnMySpaceSupport" />
        protected virtual bool HasShareOnMySpaceSupport
        {
            // Only CanShareViaMySpace reads this.
            get { return false; }
        }

        /// <see cref="IShareViewModelBase.HasSendMessageSupport" />
        protected virtual bool HasSendMessageSupport
        {
            get { return false; }
        }

        #endregion Protected Properties

        #region Protected Methods

        /// <see cref="IShareViewModelBase.OpenLinkCodeImp" />
        protected virtual void OpenLinkCodeImp ()
        {
            // Reached only when the guard passes, meaning support or the Can* property was
            // overridden to true without overriding this method.
            throw new NotImplementedException ("OpenLinkCodeImp");
        }

        /// <see cref="IShareViewModelBase.CopyLinkCodeImp" />
        protected virtual void CopyLinkCodeImp ()
        {
            throw new NotImplementedException ("CopyLinkCodeImp");
        }

        /// <see cref="IShareViewModelBase.SendMailImp" />
        protected virtual void SendMailImp ()
        {
            throw new NotImplementedException ("SendMailImp");
        }

        /// <see cref="IShareViewModelBase.ShareViaTwitterImp" />
        protected virtual void ShareViaTwitterImp ()
        {
            throw new NotImplementedException ("ShareViaTwitterImp");
        }

        /// <see cref="IShareViewModelBase.ShareViaFacebookImp" />
        protected virtual void ShareViaFacebookImp ()
        {
            throw new NotImplementedException ("ShareViaFacebookImp");
        }

        /// <see cref="IShareViewModelBase.SendMessageImp" />
        protected virtual void SendMessageImp ()
        {
            // SendMessage can be overridden, so this default is reached only if the base guard
            // still runs.
            throw new NotImplementedException ("SendMessageImp");
        }

        #endregion Protected Methods

        #region Private Methods

        private void InitCommandBindings ()
        {
            // Each call pairs one command with its Execute and CanExecute handler. The handlers
            // are passed as method groups, so they are bound to this instance.
            AddLocalCommandBinding (
                OpenLinkCodeCommand,
                OpenLinkCode_Execute,
                OpenLinkCode_CanExecute);

            AddLocalCommandBinding (
                CopyLinkCodeCommand,
                CopyLinkCode_Execute,
                CopyLinkCode_CanExecute);

            AddLocalCommandBinding (
                SendMailCommand,
                SendMail_Execute,
                SendMail_CanExecute);

            AddLocalCommandBinding (
                ShareViaTwitterCommand,
                ShareViaTwitter_Execute,
                ShareViaTwitter_CanExecute);

            AddLocalCommandBinding (
                ShareViaFacebookCommand,
                ShareViaFacebook_Execute,
                ShareViaFacebook_CanExecute);

            AddLocalCommandBinding (
                SendMessageCommand,
                SendMessage_Execute,
                SendMessage_CanExecute);
        }

        /// <summary>
        /// Unlike the hyperlink editor's handlers, these do not set e.Handled. An
        /// InvalidOperationException from the guard propagates out of the command execution.
        /// </summary>
        private void OpenLinkCode_Execute (object sender, ExecutedRoutedEventArgs e)
        {
            OpenLinkCode ();
        }

        private void OpenLinkCode_CanExecute (object sender, CanExecuteRoutedEventArgs e)
        {
            // Reports the same Can* value the guard uses, so a command the UI shows as enabled
            // passes the guard, unless a subclass overrides CanOpenLinkCode.
            e.CanExecute = CanOpenLinkCode;
        }

        private void CopyLinkCode_Execute (object sender, ExecutedRoutedEventArgs e)
        {
            CopyLinkCode ();
        }

        private void CopyLinkCode_CanExecute (object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = CanCopyLinkCode;
        }

        private void ShareViaTwitter_Execute (object sender, ExecutedRoutedEventArgs e)
        {
            ShareViaTwitter ();
        }

        private void ShareViaTwitter_CanExecute (object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = CanShareViaTwitter;
        }

        private void ShareViaFacebook_Execute (object sender, ExecutedRoutedEventArgs e)
        {
            ShareViaFacebook ();
        }

        private void ShareViaFacebook_CanExecute (object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = CanShareViaFacebook;
        }

        private void SendMail_Execute (object sender, ExecutedRoutedEventArgs e)
        {
            SendMail ();
        }

        private void SendMail_CanExecute (object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = CanSendMail;
        }

        /// <summary>
        /// Goes through the virtual SendMessage, so subclass behaviour applies to the command as
        /// well.
        /// </summary>
        private void SendMessage_Execute (object sender, ExecutedRoutedEventArgs e)
        {
            SendMessage ();
        }

        private void SendMessage_CanExecute (object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = CanSendMessage;
        }

        #endregion Private Methods
    }
}
