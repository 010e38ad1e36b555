/*
 * Publishes the player's WPF routed commands as static properties, grouped by region into general
 * actions such as comments, attachments, sharing and content editing, then playback, content
 * segments, toolbar toggles and two further groups. Each getter builds its RoutedCommand the first
 * time it is read, keeps it in a private static field and returns that stored instance afterwards,
 * so every caller sees one object per command. That identity lets a CommandBinding registered for
 * a property catch executions started from XAML or code that used the same property. No command
 * here has input gestures or behaviour; executing one only raises PreviewExecuted and Executed
 * routed events up from the target, and CanExecute reports false unless a binding on the route
 * answers true.
 */
using System.Windows.Input;

namespace Renmevik.ViewModel {
	/// <summary>
	/// All members are static; instances of this class hold nothing, and the commands are shared
	/// process-wide through the type.
	/// </summary>
	public class PlayerCommands {

		#region Properties --------------------------------------------------------------

		/// <summary>
		/// Same lazy pattern as every property below: the constructor runs only while the field is
		/// null, then the stored object is returned. Every command in this class passes
		/// PlayerCommands as its owner type.
		/// </summary>
		public static RoutedCommand TestCommand {
			get {
				if ( m_TestCommand == null ) {
					m_TestCommand = new RoutedCommand( "Test", typeof( PlayerCommands ) );
				}

				return m_TestCommand;
			}
		}
		
		
        /// <summary>
        /// Embed code and link code are separate commands, so a control bound to one is enabled or
        /// disabled by a different CanExecute handler than the other.
        /// </summary>
        public static RoutedCommand CopyEmbedCodeCommand
        {
            get
            {
                if (m_CopyEmbedCodeCommand == null)
                {
                    m_CopyEmbedCodeCommand = new RoutedCommand("CopyEmbedCode", typeof(PlayerCommands));
                }

                return m_CopyEmbedCodeCommand;
            }
        }

        public static RoutedCommand PreviewEmbeddedPlayerCommand
        {
            get
            {
                if (m_PreviewEmbeddedPlayerCommand == null)
                {
                    m_PreviewEmbeddedPlayerCommand = new RoutedCommand("PreviewEmbeddedPlayer", typeof(PlayerCommands));
                }

                return m_PreviewEmbeddedPlayerCommand;
            }
        }
        
        /// <summary>
        /// Writing, saving and discarding a new comment are three instances, which lets handlers
        /// enable Save and Discard independently of Write through their own CanExecute checks.
        /// </summary>
        public static RoutedCommand WriteNewCommentCommand
        {
            get
            {
                if (m_WriteNewCommentCommand == null)
                {
                    m_WriteNewCommentCommand = new RoutedCommand("WriteNewComment", typeof(PlayerCommands));
                }

                return m_WriteNewCommentCommand;
            }
        }

        /// <summary>
        /// Only the Name string and the field differ from the neighbouring comment commands;
        /// nothing in the command ties it to the write step, so any required order lies with the
        /// handlers.
        /// </summary>
        public static RoutedCommand SaveNewCommentCommand
        {
            get
            {
                if (m_SaveNewCommentCommand == null)
                {
                    m_SaveNewCommentCommand = new RoutedCommand("SaveNewComment", typeof(PlayerCommands));
                }

                return m_SaveNewCommentCommand;
            }
        }

        public static RoutedCommand DiscardNewCommentCommand
        {
            get
            {
                if (m_DiscardNewCommentCommand == null)
                {
                    m_DiscardNewCommentCommand = new RoutedCommand("DiscardNewComment", typeof(PlayerCommands));
                }

                return m_DiscardNewCommentCommand;
            }
        }

        /// <summary>
        /// Saving an edited comment is kept apart from saving a new one, so a binding for
        /// SaveNewComment never handles this command and the reverse.
        /// </summary>
        public static RoutedCommand SaveEditedCommentCommand
        {
            get
            {
                if (m_SaveEditedCommentCommand == null)
                {
                    m_SaveEditedCommentCommand = new RoutedCommand("SaveEditedComment", typeof(PlayerCommands));
                }

                return m_SaveEditedCommentCommand;
            }
        }

        public static RoutedCommand DiscardEditedCommentCommand
        {
            get
            {
                if (m_DiscardEditedCommentCommand == null)
                {
                    m_DiscardEditedCommentCommand = new RoutedCommand("DiscardEditedComment", typeof(PlayerCommands));
                }

                return m_DiscardEditedCommentCommand;
            }
        }
        
        /// <summary>
        /// Editing and deleting a comment are distinct from the save and discard pairs; which
        /// comment is meant has to arrive as the Execute parameter.
        /// </summary>
        public static RoutedCommand EditCommentCommand
        {
            get
            {
                if (m_EditCommentCommand == null)
                {
                    m_EditCommentCommand = new RoutedCommand("EditComment", typeof(PlayerCommands));
                }

                return m_EditCommentCommand;
            }
        }
        
        public static RoutedCommand DeleteCommentCommand
        {
            get
            {
                if (m_DeleteCommentCommand == null)
                {
                    m_DeleteCommentCommand = new RoutedCommand("DeleteComment", typeof(PlayerCommands));
                }

                return m_DeleteCommentCommand;
            }
        }
        
        /// <summary>
        /// Install, learn-more and download commands follow the same pattern; the command objects
        /// themselves hold no address or target.
        /// </summary>
        public static RoutedCommand InstallRenmevikPlayerCommand
        {
            get
            {
                if (m_InstallRenmevikPlayerCommand == null)
                {
                    m_InstallRenmevikPlayerCommand = new RoutedCommand("InstallRenmevikPlayer", typeof(PlayerCommands));
                }

                return m_InstallRenmevikPlayerCommand;
            }
        }
        
        public static RoutedCommand LearnMoreCommand
        {
            get
            {
                if (m_LearnMoreCommand == null)
                {
                    m_LearnMoreCommand = new RoutedCommand("LearnMore", typeof(PlayerCommands));
                }

                return m_LearnMoreCommand;
            }
        }
        
        public static RoutedCommand DownloadViaRenmevikPlayerCommand
        {
            get
            {
                if (m_DownloadViaRenmevikPlayerCommand == null)
                {
                    m_DownloadViaRenmevikPlayerCommand = new RoutedCommand("DownloadViaRenmevikPlayer", typeof(PlayerCommands));
                }

                return m_DownloadViaRenmevikPlayerCommand;
            }
        }
        
        /// <summary>
        /// Adding and deleting attachments are separate instances, so each needs its own
        /// CommandBinding before a bound control becomes enabled.
        /// </summary>
        public static RoutedCommand AddAttachmentCommand
        {
            get
            {
                if (m_AddAttachmentCommand == null)
                {
                    m_AddAttachmentCommand = new RoutedCommand("AddAttachment", typeof(PlayerCommands));
                }

                return m_AddAttachmentCommand;
            }
        }
        
        public static RoutedCommand DeleteAttachmentCommand
        {
            get
            {
                if (m_DeleteAttachmentCommand == null)
                {
                    m_DeleteAttachmentCommand = new RoutedCommand("DeleteAttachment", typeof(PlayerCommands));
                }

                return m_DeleteAttachmentCommand;
            }
        }
        
        public static RoutedCommand CopyLinkCodeCommand
        {
            get
            {
                if (m_CopyLinkCodeCommand == null)
                {
                    m_CopyLinkCodeCommand = new RoutedCommand("CopyLinkCode", typeof(PlayerCommands));
                }

                return m_CopyLinkCodeCommand;
            }
        }
        
        /// <summary>
        /// Mail and the three sharing commands below are independent instances; one binding cannot
        /// serve them all unless it is registered once per command.
        /// </summary>
        public static RoutedCommand SendMailCommand
        {
            get
            {
                if (m_SendMailCommand == null)
                {
                    m_SendMailCommand = new RoutedCommand("SendMail", typeof(PlayerCommands));
                }

                return m_SendMailCommand;
            }
        }
        
        /// <summary>
        /// The service names appear only in the Name strings; the command objects carry nothing
        /// service-specific.
        /// </summary>
        public static RoutedCommand ShareViaTwitterCommand
        {
            get
            {
                if (m_ShareViaTwitterCommand == null)
                {
                    m_ShareViaTwitterCommand = new RoutedCommand("ShareViaTwitter", typeof(PlayerCommands));
                }

                return m_ShareViaTwitterCommand;
            }
        }
        
        public static RoutedCommand ShareViaFacebookCommand
        {
            get
            {
                if (m_ShareViaFacebookCommand == null)
                {
                    m_ShareViaFacebookCommand = new RoutedCommand("ShareViaFacebook", typeof(PlayerCommands));
                }

                return m_ShareViaFacebookCommand;
            }
        }
        
        public static RoutedCommand ShareViaMySpaceCommand
        {
            get
            {
                if (m_ShareViaMySpaceCommand == null)
                {
                    m_ShareViaMySpaceCommand = new RoutedCommand("ShareViaMySpace", typeof(PlayerCommands));
                }

                return m_ShareViaMySpaceCommand;
            }
        }
		
		/// <summary>
		/// Content save and discard mirror the comment save and discard pairs but are different
		/// objects, so bindings for comments do not catch these.
		/// </summary>
		public static RoutedCommand SaveEditedContentCommand
        {
            get
            {
                if (m_SaveEditedContentCommand == null)
                {
                    m_SaveEditedContentCommand = new RoutedCommand("SaveEditedContent", typeof(PlayerCommands));
                }

                return m_SaveEditedContentCommand;
            }
        }

        public static RoutedCommand DiscardEditedContentCommand
        {
            get
            {
                if (m_DiscardEditedContentCommand == null)
                {
                    m_DiscardEditedContentCommand = new RoutedCommand( "DiscardEditedContent", typeof(PlayerCommands));
                }

                return m_DiscardEditedContentCommand;
            }
        }

		#region Player Commands ---------------------------------------------------------

		/// <summary>
		/// Play, Pause and TogglePlayPause are three separate instances; a binding that handles
		/// only the toggle leaves controls bound to Play or Pause disabled.
		/// </summary>
		public static RoutedCommand PlayCommand {
			get {
				if( m_playCommand == null ) {
					m_playCommand = new RoutedCommand( "Play", typeof( PlayerCommands ) );
				}

				return m_playCommand;
			}
		}

		public static RoutedCommand PauseCommand {
			get {
				if( m_pauseCommand == null ) {
					m_pauseCommand = new RoutedCommand( "Pause", typeof( PlayerCommands ) );
				}

				return m_pauseCommand;
			}
		}
		
		public static RoutedCommand TogglePlayPauseCommand
		{
			get {
				if( m_TogglePlayPauseCommand == null ) {
					m_TogglePlayPauseCommand = new RoutedCommand( "TogglePlayPause", typeof( PlayerCommands ) );
				}

				return m_TogglePlayPauseCommand;
			}
		}

		/// <summary>
		/// Stop is distinct from Pause, so it needs its own binding and CanExecute answer.
		/// </summary>
		public static RoutedCommand StopCommand {
			get {
				if( m_StopCommand == null ) {
					m_StopCommand = new RoutedCommand( "Stop", typeof( PlayerCommands ) );

				}

				return m_StopCommand;
			}
		}

		/// <summary>
		/// Previous and next frame steps are two commands; neither carries a step size, so any
		/// amount comes from the handler or the Execute parameter.
		/// </summary>
		public static RoutedCommand StepPrevFrameCommand {
			get {
				if( m_StepPrevFrameCommand == null ) {
					m_StepPrevFrameCommand = new RoutedCommand( "StepPrevFrame", typeof( PlayerCommands ) );
				}

				return m_StepPrevFrameCommand;
			}
		}
		
		public static RoutedCommand StepNextFrameCommand {
			get {
				if( m_StepNextFrameCommand == null ) {
					m_StepNextFrameCommand = new RoutedCommand( "StepNextFrame", typeof( PlayerCommands ) );
				}
	
				return m_StepNextFrameCommand;
			}
		}




		/// <summary>
		/// Section commands and the sector commands further down are separate sets of instances, so
		/// a binding for one set never handles the other.
		/// </summary>
		public static RoutedCommand GotoFirstSectionCommand {
			get {
				if( m_GotoFirstSectionCommand == null ) {
					m_GotoFirstSectionCommand = new RoutedCommand( "GotoFirstSection", typeof( PlayerCommands ) );
				}
	
				return m_GotoFirstSectionCommand;
			}
		}
	
		public static RoutedCommand GotoPrevSectionCommand {
			get {
				if( m_GotoPrevSectionCommand == null ) {
					m_GotoPrevSectionCommand = new RoutedCommand( "GotoPrevSection", typeof( PlayerCommands ) );
				}
	
				return m_GotoPrevSectionCommand;
			}
		}
		
		public static RoutedCommand GotoNextSectionCommand {
			get {
				if( m_GotoNextSectionCommand == null ) {
					m_GotoNextSectionCommand = new RoutedCommand( "GotoNextSection", typeof( PlayerCommands ) );
				}
	
				return m_GotoNextSectionCommand;
			}
		}
		
		/// <summary>
		/// Only previous and next exist for sectors; there is no first-sector command in this
		/// class, unlike the section set.
		/// </summary>
		public static RoutedCommand GotoPrevSectorCommand {
			get {
				if( m_GotoPrevSectorCommand == null ) {
					m_GotoPrevSectorCommand = new RoutedCommand( "GotoPrevSector", typeof( PlayerCommands ) );
				}
	
				return m_GotoPrevSectorCommand;
			}
		}
	
		public static RoutedCommand GotoNextSectorCommand {
			get {
				if( m_GotoNextSectorCommand == null ) {
					m_GotoNextSectorCommand = new RoutedCommand( "GotoNextSector", typeof( PlayerCommands ) );
				}
	
				return m_GotoNextSectorCommand;
			}
		}
		
		/// <summary>
		/// The command holds no position; any target position has to travel as the Execute
		/// parameter, and range checks are up to the handler.
		/// </summary>
		public static RoutedCommand SetVideoPositionCommand
		{
			get
			{
				if ( m_SetVideoPositionCommand == null ) {
					m_SetVideoPositionCommand = new RoutedCommand( "SetVideoPosition", typeof( PlayerCommands ) );
				}
	
				return m_SetVideoPositionCommand;
			}
		}

		/// <summary>
		/// Toggle commands such as this and ToggleMute carry no on or off state; the handler must
		/// track the current state to flip it.
		/// </summary>
		public static RoutedCommand ToggleMultiPlayCommand {
			get {
				if( m_ToggleMultiPlayCommand == null ) {
					m_ToggleMultiPlayCommand = new RoutedCommand( "ToggleMultiPlay", typeof( PlayerCommands ) );
				}

				return m_ToggleMultiPlayCommand;
			}
		}

        public static RoutedCommand ToggleMuteCommand
        {
            get
            {
                if (m_ToggleMuteCommand == null)
                {
                    m_ToggleMuteCommand = new RoutedCommand("ToggleMute", typeof(PlayerCommands));
                }

                return m_ToggleMuteCommand;
            }
        }
		#endregion Player Commands

		#region Content Commands --------------------------------------------------------

		/// <summary>
		/// Normal and annotation segments are added through two distinct commands, so handlers can
		/// tell the kind apart by which command was executed.
		/// </summary>
		public static RoutedCommand AddNormalSegmentCommand {
			get {
				if( m_AddNormalSegmentCommand == null ) {
					m_AddNormalSegmentCommand = new RoutedCommand( "AddNormalSegment", typeof( PlayerCommands ) );
				}

				return m_AddNormalSegmentCommand;
			}
		}

		public static RoutedCommand AddAnnotationSegmentCommand {
			get {
				if( m_AddAnnotationSegmentCommand == null ) {
					m_AddAnnotationSegmentCommand = new RoutedCommand( "AddAnnotationSegment", typeof( PlayerCommands ) );
				}

				return m_AddAnnotationSegmentCommand;
			}
		}

		/// <summary>
		/// Any thumbnail choice has to come from the Execute parameter or handler state, since the
		/// command stores nothing.
		/// </summary>
		public static RoutedCommand SetMatchThumbnailCommand {
			get {
				if( m_SetMatchThumbnailCommand == null ) {
					m_SetMatchThumbnailCommand = new RoutedCommand( "SetMatchThumbnail", typeof( PlayerCommands ) );
				}

				return m_SetMatchThumbnailCommand;
			}
		}

		#endregion Content Commands

		#region ToolbarCommands ------------------------------------------------

		/// <summary>
		/// Embedded and fullscreen panel toggles are separate instances, so each view can bind only
		/// the one it shows.
		/// </summary>
		public static RoutedCommand ToggleEmbeddedMatchPanelCommand {
			get {
				if( m_ToggleEmbeddedMatchPanelCommand == null ) {
					m_ToggleEmbeddedMatchPanelCommand = new RoutedCommand( "ToggleEmbeddedMatchPanel", typeof( PlayerCommands ) );
				}

				return m_ToggleEmbeddedMatchPanelCommand;
			}
		}

		public static RoutedCommand ToggleFullscreenMatchPanelCommand {
			get {
				if( m_ToggleFullscreenMatchPanelCommand == null ) {
					m_ToggleFullscreenMatchPanelCommand = new RoutedCommand( "ToggleFullscreenMatchPanel", typeof( PlayerCommands ) );
				}

				return m_ToggleFullscreenMatchPanelCommand;
			}
		}

		/// <summary>
		/// Unlike TogglePlayPause, this toggle names play and stop; it is a different object and is
		/// not caught by bindings for the player toggle.
		/// </summary>
		public static RoutedCommand ToggleAudioPlayStopCommand {
			get {
				if( m_ToggleAudioPlayStopCommand == null ) {
					m_ToggleAudioPlayStopCommand = new RoutedCommand( "ToggleAudioPlayStop", typeof( PlayerCommands ) );
				}

				return m_ToggleAudioPlayStopCommand;
			}
		}

		#endregion ToolbarCommands

		#region PQSSkeletonCommands -------------------------------------------

		/// <summary>
		/// Replay and OpenDownloadTab form their own region but use the same lazy pattern and owner
		/// type as all other commands here.
		/// </summary>
		public static RoutedCommand ReplayCommand
		{
			get
			{
				if (m_ReplayCommand == null)
				{
					m_ReplayCommand = new RoutedCommand("Replay", typeof(PlayerCommands));
				}

				return m_ReplayCommand;
			}
		}

		public static RoutedCommand OpenDownloadTabCommand
		{
			get
			{
				if (m_OpenDownloadTabCommand == null)
				{
					m_OpenDownloadTabCommand = new RoutedCommand("OpenDownloadTab", typeof(PlayerCommands));
				}

				return m_OpenDownloadTabCommand;
			}
		}

        #endregion PQSSkeletonCommands

        #region ATAWCommands ------------------------------------------------ 

        /// <summary>
        /// Leaving a single sector is independent of the sector navigation commands; bindings for
        /// those do not handle it.
        /// </summary>
        public static RoutedCommand LeaveSingleSectorCommand 
        {
			get 
            {
				if (m_LeaveSingleSectorCommand == null) 
                {
					m_LeaveSingleSectorCommand = new RoutedCommand("LeaveSingleSector", typeof(PlayerCommands));
				}

				return m_LeaveSingleSectorCommand;
			}
        }

        /// <summary>
        /// The Name "SelectXX" matches the property without its suffix; the command holds no
        /// selection value, which must come as the Execute parameter.
        /// </summary>
        public static RoutedCommand SelectXXCommand 
        {
            get 
            {
				if (m_SelectXXCommand == null) 
                {
					m_SelectXXCommand = new RoutedCommand("SelectXX", typeof(PlayerCommands));
				}

				return m_SelectXXCommand;
			}
        }

        /// <summary>
        /// Zoom in and zoom out are two instances; neither carries a zoom factor.
        /// </summary>
        public static RoutedCommand ZoomRangeZoomInCommand 
        {
			get 
            {
				if (m_ZoomRangeZoomInCommand == null) 
                {
					m_ZoomRangeZoomInCommand = new RoutedCommand("ZoomRangeZoomIn", typeof(PlayerCommands));
				}

				return m_ZoomRangeZoomInCommand;
			}
        }

        public static RoutedCommand ZoomRangeZoomOutCommand 
        {
			get 
            {
				if (m_ZoomRangeZoomOutCommand == null) 
                {
					m_ZoomRangeZoomOutCommand = new RoutedCommand("ZoomRangeZoomOut", typeof(PlayerCommands));
				}

				return m_ZoomRangeZoomOutCommand;
			}
        }

		public static RoutedCommand TogglePresentationModeCommand 
		{
			get 
			{
				if (m_TogglePresentationModeCommand == null) 
				{
					// The Name keeps the "Command" suffix here, unlike most siblings, so code
					// comparing Name must use this full string.
					m_TogglePresentationModeCommand = new RoutedCommand("TogglePresentationModeCommand", typeof(PlayerCommands));
				}

				return m_TogglePresentationModeCommand;
			}
		}

		#endregion ATAWCommands
		
		#endregion Properties

		#region Fields ------------------------------------------------------------------

		/// <summary>
		/// Each field below stays null until its property is first read; only the matching getter
		/// assigns it.
		/// </summary>
		private static RoutedCommand m_TestCommand;

		#region Player Commands ---------------------------------------------------------
		/// <summary>
		/// This fields region groups comment, sharing and content-editing fields together with
		/// playback ones, so it does not follow the property regions one to one.
		/// </summary>
		private static RoutedCommand m_CopyEmbedCodeCommand;
        private static RoutedCommand m_PreviewEmbeddedPlayerCommand;
        private static RoutedCommand m_WriteNewCommentCommand;
        private static RoutedCommand m_SaveNewCommentCommand;
        private static RoutedCommand m_DiscardNewCommentCommand;
        private static RoutedCommand m_SaveEditedCommentCommand;
        private static RoutedCommand m_DiscardEditedCommentCommand;
        private static RoutedCommand m_EditCommentCommand;
        private static RoutedCommand m_DeleteCommentCommand;
        private static RoutedCommand m_InstallRenmevikPlayerCommand;
        private static RoutedCommand m_LearnMoreCommand;
        private static RoutedCommand m_DownloadViaRenmevikPlayerCommand;
        private static RoutedCommand m_AddAttachmentCommand;
        private static RoutedCommand m_DeleteAttachmentCommand;
        private static RoutedCommand m_CopyLinkCodeCommand;
        private static RoutedCommand m_SendMailCommand;
        private static RoutedCommand m_ShareViaTwitterCommand;
        private static RoutedCommand m_ShareViaFacebookCommand;
        private static RoutedCommand m_ShareViaMySpaceCommand;
		private static RoutedCommand m_SaveEditedContentCommand;
        private static RoutedCommand m_DiscardEditedContentCommand;
		/// <summary>
		/// Play and pause fields use a lower-case name after the prefix; their properties are
		/// PlayCommand and PauseCommand.
		/// </summary>
		private static RoutedCommand m_playCommand;
		private static RoutedCommand m_pauseCommand;
		private static RoutedCommand m_TogglePlayPauseCommand;
		private static RoutedCommand m_StopCommand;
		private static RoutedCommand m_StepPrevFrameCommand;
		private static RoutedCommand m_StepNextFrameCommand;
		private static RoutedCommand m_GotoFirstSectionCommand;
		private static RoutedCommand m_GotoPrevSectionCommand;
		private static RoutedCommand m_GotoNextSectionCommand;
		private static RoutedCommand m_GotoPrevSectorCommand;
		private static RoutedCommand m_GotoNextSectorCommand;
		private static RoutedCommand m_SetVideoPositionCommand;
		private static RoutedCommand m_ToggleMultiPlayCommand;
        private static RoutedCommand m_ToggleMuteCommand;
        #endregion Player Commands

        #region Content Commands --------------------------------------------------------
        /// <summary>
        /// Backing fields for the content, toolbar and remaining region commands follow the same
        /// null-until-read rule as those above.
        /// </summary>
        private static RoutedCommand m_AddNormalSegmentCommand;
		private static RoutedCommand m_AddAnnotationSegmentCommand;
		private static RoutedCommand m_SetMatchThumbnailCommand;
		#endregion Content Commands

		#region ToolbarCommands ------------------------------------------------
		private static RoutedCommand m_ToggleEmbeddedMatchPanelCommand;
		private static RoutedCommand m_ToggleFullscreenMatchPanelCommand;
		private static RoutedCommand m_ToggleAudioPlayStopCommand;
		#endregion ToolbarCommands

		#region PQSSkeletonCommands -------------------------------------------
		private static RoutedCommand m_ReplayCommand;
		private static RoutedCommand m_OpenDownloadTabCommand;
		#endregion PQSSkeletonCommands

		#region ATAWCommands ------------------------------------------------ 
		/// <summary>
		/// The last group's fields, each assigned once by its getter and then shared by all later
		/// readers.
		/// </summary>
		private static RoutedCommand m_LeaveSingleSectorCommand;
		private static RoutedCommand m_SelectXXCommand;
		private static RoutedCommand m_ZoomRangeZoomInCommand;
		private static RoutedCommand m_ZoomRangeZoomOutCommand;
		private static RoutedCommand m_TogglePresentationModeCommand;
		#endregion ATAWCommands

		#endregion Fields
	}
}
