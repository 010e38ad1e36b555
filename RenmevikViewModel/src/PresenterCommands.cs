/*
 * Provides one shared WPF RoutedCommand object per user action: login, mode switching, organizer
 * editing, presenting, deleting, favorites, filtering, keyword trees, navigation-tree definitions,
 * hyperlinks, fullscreen and sharing. Every property follows the same pattern: its backing field
 * starts null, the first read creates a RoutedCommand with a fixed name and owner type, and later
 * reads return that stored instance. A CommandBinding matches a RoutedCommand by reference, so the
 * element that raises a command and the element that handles it must both read the same property.
 * No command here carries execution logic or input gestures; that behavior comes from bindings on
 * elements elsewhere.
 */
using System;
using System.Windows.Input;

namespace Renmevik.ViewModel
{
	/// <summary>
	/// Static container class for storing all usable presenter commands.
	/// </summary>
	public class PresenterCommands
	{
		// related to user (un)registration flow
		private static RoutedCommand m_LoginCommand;

		/// <summary>
		/// Returns the shared login command and creates it on the first read. Every property below
		/// uses this same pattern, so a change to how commands are created has to be made to all of
		/// them alike.
		/// </summary>
		public static RoutedCommand LoginCommand
		{
			get
			{
				// Only the first read finds the field null. After that the stored instance is
				// never replaced, which keeps it equal by reference to the instance any
				// CommandBinding was registered with.
				if (m_LoginCommand == null)
				{
					// RoutedCommand throws on a null or empty name and on a null owner type, so
					// the literal and the typeof argument must stay filled in. The name is what
					// RoutedCommand.Name reports; it plays no part in matching bindings.
					m_LoginCommand = new RoutedCommand("Login", typeof(PresenterCommands));
				}

				// Every caller gets the same instance, so CanExecuteChanged subscriptions and
				// bindings made against an earlier read still apply.
				return m_LoginCommand;
			}
		}

		/// <summary>
		/// Backing field for the logout command; it stays null until LogoutCommand is first read.
		/// </summary>
		private static RoutedCommand m_LogoutCommand;

		/// <summary>
		/// Logout and login are separate instances, so a handler bound to one never runs when the
		/// other is executed.
		/// </summary>
		public static RoutedCommand LogoutCommand
		{
			get
			{
				if (m_LogoutCommand == null)
				{
					m_LogoutCommand = new RoutedCommand("Logout", typeof(PresenterCommands));
				}

				return m_LogoutCommand;
			}
		}
		
		private static RoutedCommand m_TryLoginCommand;

		/// <summary>
		/// TryLogin has its own name and instance, distinct from Login. A view that raises TryLogin
		/// needs a binding for TryLogin specifically to get a handler and an enabled state.
		/// </summary>
		public static RoutedCommand TryLoginCommand
		{
			get
			{
				if (m_TryLoginCommand == null)
				{
					m_TryLoginCommand = new RoutedCommand("TryLogin", typeof(PresenterCommands));
				}

				return m_TryLoginCommand;
			}
		}

		private static RoutedCommand m_CancelLoginCommand;

		/// <summary>
		/// Cancels the login flow. If no binding in the route sets CanExecute to true, a
		/// RoutedCommand reports false, so a button bound to this command shows as disabled.
		/// </summary>
		public static RoutedCommand CancelLoginCommand
		{
			get
			{
				if (m_CancelLoginCommand == null)
				{
					m_CancelLoginCommand = new RoutedCommand("CancelLogin", typeof(PresenterCommands));
				}

				return m_CancelLoginCommand;
			}
		}

		private static RoutedCommand m_OpenLoginViewCommand;

		/// <summary>
		/// Opens the login view. Opening and submitting the login are separate commands, so each
		/// one needs its own binding.
		/// </summary>
		public static RoutedCommand OpenLoginViewCommand
		{
			get
			{
				if (m_OpenLoginViewCommand == null)
				{
					m_OpenLoginViewCommand = new RoutedCommand("OpenLoginView", typeof(PresenterCommands));
				}

				return m_OpenLoginViewCommand;
			}
		}

		private static RoutedCommand m_OpenShareViewCommand;

		/// <summary>
		/// Opens the share view. The open and close commands for the share view are independent
		/// instances with no shared state.
		/// </summary>
		public static RoutedCommand OpenShareViewCommand
		{
			get
			{
				if (m_OpenShareViewCommand == null)
				{
					m_OpenShareViewCommand = new RoutedCommand("OpenShareView", typeof(PresenterCommands));
				}

				return m_OpenShareViewCommand;
			}
		}

		private static RoutedCommand m_CloseShareViewCommand;

		/// <summary>
		/// Closes the share view. It is a different object from OpenShareViewCommand, so toggling
		/// between the two requires both bindings.
		/// </summary>
		public static RoutedCommand CloseShareViewCommand
		{
			get
			{
				if (m_CloseShareViewCommand == null)
				{
					m_CloseShareViewCommand = new RoutedCommand("CloseShareView", typeof(PresenterCommands));
				}

				return m_CloseShareViewCommand;
			}
		}


		// related to mode switch
		private static RoutedCommand m_EnterOrganizerModeCommand;
		/// <summary>
		/// Switches to organizer mode. The command only identifies the request; the mode change
		/// itself happens in whatever CommandBinding handles it.
		/// </summary>
		public static RoutedCommand EnterOrganizerModeCommand
		{
			get
			{
				if (m_EnterOrganizerModeCommand == null)
				{
					m_EnterOrganizerModeCommand = new RoutedCommand("EnterOrganizerMode", typeof(PresenterCommands));
				}

				return m_EnterOrganizerModeCommand;
			}
		}

		private static RoutedCommand m_EnterPlayerModeCommand;
		/// <summary>
		/// Switches to player mode. It is the counterpart of EnterOrganizerModeCommand, and both
		/// are created independently on first use.
		/// </summary>
		public static RoutedCommand EnterPlayerModeCommand
		{
			get
			{
				if (m_EnterPlayerModeCommand == null)
				{
					m_EnterPlayerModeCommand = new RoutedCommand("EnterPlayerMode", typeof(PresenterCommands));
				}

				return m_EnterPlayerModeCommand;
			}
		}

		// related to organizer mode
		private static RoutedCommand m_EnterEditingModeCommand;

		/// <summary>
		/// Enters editing mode. EnterEditingMode, LeaveEditingMode and ToggleEditingMode are three
		/// separate commands, so a handler for the toggle does not run when Enter or Leave is
		/// executed.
		/// </summary>
		public static RoutedCommand EnterEditingModeCommand
		{
			get
			{
				if (m_EnterEditingModeCommand == null)
				{
					m_EnterEditingModeCommand = new RoutedCommand("EnterEditingMode", typeof(PresenterCommands));
				}

				return m_EnterEditingModeCommand;
			}
		}

		private static RoutedCommand m_LeaveEditingModeCommand;

		/// <summary>
		/// Leaves editing mode. Its binding is separate from the Enter binding, even if both
		/// handlers change the same state.
		/// </summary>
		public static RoutedCommand LeaveEditingModeCommand
		{
			get
			{
				if (m_LeaveEditingModeCommand == null)
				{
					m_LeaveEditingModeCommand = new RoutedCommand("LeaveEditingMode", typeof(PresenterCommands));
				}

				return m_LeaveEditingModeCommand;
			}
		}

		private static RoutedCommand m_ToggleEditingModeCommand;

		/// <summary>
		/// Toggles editing mode. The handler has to read the current mode itself, because this
		/// command carries no state.
		/// </summary>
		public static RoutedCommand ToggleEditingModeCommand
		{
			get
			{
				if (m_ToggleEditingModeCommand == null)
				{
					m_ToggleEditingModeCommand = new RoutedCommand("ToggleEditingMode", typeof(PresenterCommands));
				}

				return m_ToggleEditingModeCommand;
			}
		}

		private static RoutedCommand m_EnterSelectingModeCommand;

		/// <summary>
		/// Enters selecting mode, one of the organizer-mode switches alongside the managing and
		/// defining commands below.
		/// </summary>
		public static RoutedCommand EnterSelectingModeCommand
		{
			get
			{
				if (m_EnterSelectingModeCommand == null)
				{
					m_EnterSelectingModeCommand = new RoutedCommand("EnterSelectingMode", typeof(PresenterCommands));
				}

				return m_EnterSelectingModeCommand;
			}
		}

		private static RoutedCommand m_EnterManagingModeCommand;

		/// <summary>
		/// Enters managing mode. Like the other mode commands, it has no input gesture, so it runs
		/// only from a command source or from code.
		/// </summary>
		public static RoutedCommand EnterManagingModeCommand
		{
			get
			{
				if (m_EnterManagingModeCommand == null)
				{
					m_EnterManagingModeCommand = new RoutedCommand("EnterManagingMode", typeof(PresenterCommands));
				}

				return m_EnterManagingModeCommand;
			}
		}

		private static RoutedCommand m_EnterDefiningModeCommand;

		/// <summary>
		/// Enters defining mode, the last of the organizer-mode switch commands in this group.
		/// </summary>
		public static RoutedCommand EnterDefiningModeCommand
		{
			get
			{
				if (m_EnterDefiningModeCommand == null)
				{
					m_EnterDefiningModeCommand = new RoutedCommand("EnterDefiningMode", typeof(PresenterCommands));
				}

				return m_EnterDefiningModeCommand;
			}
		}

		// related to all
		private static RoutedCommand m_SearchCommand;

		/// <summary>
		/// Starts a search. Any parameter a command source passes arrives in the handler's event
		/// args, because the command itself stores nothing.
		/// </summary>
		public static RoutedCommand SearchCommand
		{
			get
			{
				if (m_SearchCommand == null)
				{
					m_SearchCommand = new RoutedCommand("Search", typeof(PresenterCommands));
				}

				return m_SearchCommand;
			}
		}

		private static RoutedCommand m_SearchInSegmentCommand;

		/// <summary>
		/// Searches within a segment. Its instance is distinct from SearchCommand, so the two
		/// searches can have different handlers and different enabled states.
		/// </summary>
		public static RoutedCommand SearchInSegmentCommand
		{
			get
			{
				if (m_SearchInSegmentCommand == null)
				{
					m_SearchInSegmentCommand = new RoutedCommand("SearchInSegment", typeof(PresenterCommands));
				}

				return m_SearchInSegmentCommand;
			}
		}

		private static RoutedCommand m_SubscribeToCollectionCommand;

		/// <summary>
		/// Subscribes to a collection. CanExecuteChanged on a RoutedCommand is raised through
		/// CommandManager.RequerySuggested, so bound controls re-query its enabled state when WPF
		/// suggests it.
		/// </summary>
		public static RoutedCommand SubscribeToCollectionCommand
		{
			get
			{
				if (m_SubscribeToCollectionCommand == null)
				{
					m_SubscribeToCollectionCommand = new RoutedCommand("SubscribeToCollection", typeof(PresenterCommands));
				}

				return m_SubscribeToCollectionCommand;
			}
		}

		/// <summary>
		/// The field name and the registered name both include the word Mode, but the public
		/// property is called EnterEditKeyPositionCommand; search for either spelling when tracing
		/// where it is used.
		/// </summary>
		private static RoutedCommand m_EnterEditKeyPositionModeCommand;

		/// <summary>
		/// Unlike the other properties, this one is declared as ICommand. Callers see only Execute,
		/// CanExecute and CanExecuteChanged unless they cast it to RoutedCommand; CommandBinding
		/// accepts an ICommand, so bindings still work.
		/// </summary>
		public static ICommand EnterEditKeyPositionCommand
		{
			// Calling ICommand.Execute on a RoutedCommand routes from the element with keyboard
			// focus, because this interface gives no way to pass an explicit target.
			get
			{
				if (m_EnterEditKeyPositionModeCommand == null)
				{
					m_EnterEditKeyPositionModeCommand = new RoutedCommand("EnterEditKeyPositionMode", typeof(PresenterCommands));
				}

				return m_EnterEditKeyPositionModeCommand;
			}
		}


		// related to Organizer mode
		private static RoutedCommand m_OpenPresenterItemInfoEditorCommand;

		/// <summary>
		/// Opens the info editor for a presenter item. The matching close command is a separate
		/// instance, defined two properties below.
		/// </summary>
		public static RoutedCommand OpenPresenterItemInfoEditorCommand
		{
			get
			{
				if (m_OpenPresenterItemInfoEditorCommand == null)
				{
					m_OpenPresenterItemInfoEditorCommand = new RoutedCommand("OpenPresenterItemInfoEditor", typeof(PresenterCommands));
				}

				return m_OpenPresenterItemInfoEditorCommand;
			}
		}

		private static RoutedCommand m_ImportPresenterItemCommand;

		/// <summary>
		/// Imports a presenter item. Its name and owner type follow the same pattern as the editor
		/// commands around it.
		/// </summary>
		public static RoutedCommand ImportPresenterItemCommand
		{
			get
			{
				if (m_ImportPresenterItemCommand == null)
				{
					m_ImportPresenterItemCommand = new RoutedCommand("ImportPresenterItem", typeof(PresenterCommands));
				}

				return m_ImportPresenterItemCommand;
			}
		}

		private static RoutedCommand m_ClosePresenterItemInfoEditorCommand;

		/// <summary>
		/// Closes the presenter item info editor. A binding for the open command does not handle
		/// this one.
		/// </summary>
		public static RoutedCommand ClosePresenterItemInfoEditorCommand
		{
			get
			{
				if (m_ClosePresenterItemInfoEditorCommand == null)
				{
					m_ClosePresenterItemInfoEditorCommand = new RoutedCommand("ClosePresenterItemInfoEditor", typeof(PresenterCommands));
				}

				return m_ClosePresenterItemInfoEditorCommand;
			}
		}

		private static RoutedCommand m_AddPresenterItemToPresentationCommand;

		/// <summary>
		/// Adds a presenter item to the presentation. Which item to add has to come from the
		/// command parameter or from the handler's own state.
		/// </summary>
		public static RoutedCommand AddPresenterItemToPresentationCommand
		{
			get
			{
				if (m_AddPresenterItemToPresentationCommand == null)
				{
					m_AddPresenterItemToPresentationCommand = new RoutedCommand("AddPresenterItemToPresentation", typeof(PresenterCommands));
				}

				return m_AddPresenterItemToPresentationCommand;
			}
		}


		// related to 'present in Viz'
		private static RoutedCommand m_PresentCommand;

		/// <summary>
		/// Plain present command. PresentAndPlay and PresentAndPause are separate instances, so
		/// handling Present does not also cover those two variants.
		/// </summary>
		public static RoutedCommand PresentCommand
		{
			get
			{
				if (m_PresentCommand == null)
				{
					m_PresentCommand = new RoutedCommand("Present", typeof(PresenterCommands));
				}

				return m_PresentCommand;
			}
		}

		private static RoutedCommand m_PresentAndPlayCommand;

		/// <summary>
		/// Presents and then plays. It needs its own binding, even if its handler reuses the logic
		/// for Present.
		/// </summary>
		public static RoutedCommand PresentAndPlayCommand
		{
			get
			{
				if (m_PresentAndPlayCommand == null)
				{
					m_PresentAndPlayCommand = new RoutedCommand("PresentAndPlay", typeof(PresenterCommands));
				}

				return m_PresentAndPlayCommand;
			}
		}

		private static RoutedCommand m_PresentAndPauseCommand;

		/// <summary>
		/// Presents and then pauses, the third variant in this group; it is handled independently
		/// of the other two.
		/// </summary>
		public static RoutedCommand PresentAndPauseCommand
		{
			get
			{
				if (m_PresentAndPauseCommand == null)
				{
					m_PresentAndPauseCommand = new RoutedCommand("PresentAndPause", typeof(PresenterCommands));
				}

				return m_PresentAndPauseCommand;
			}
		}

		private static RoutedCommand m_PresentMatchCommand;

		/// <summary>
		/// From here on, several registered names end in Command while earlier ones do not.
		/// RoutedCommand.Name returns the literal exactly as it is written here.
		/// </summary>
		public static RoutedCommand PresentMatchCommand
		{
			get
			{
				if (m_PresentMatchCommand == null)
				{
					m_PresentMatchCommand = new RoutedCommand("PresentMatchCommand", typeof(PresenterCommands));
				}

				return m_PresentMatchCommand;
			}
		}

		private static RoutedCommand m_PresentSceneCommand;

		/// <summary>
		/// Presents a scene. The scene to present has to come through the command parameter,
		/// because the command holds no reference to it.
		/// </summary>
		public static RoutedCommand PresentSceneCommand
		{
			get
			{
				if (m_PresentSceneCommand == null)
				{
					m_PresentSceneCommand = new RoutedCommand("PresentSceneCommand", typeof(PresenterCommands));
				}

				return m_PresentSceneCommand;
			}
		}

		private static RoutedCommand m_PresentSegmentCommand;

		/// <summary>
		/// Presents a segment given by the caller. The three segment commands that follow cover the
		/// current, next and previous segment.
		/// </summary>
		public static RoutedCommand PresentSegmentCommand
		{
			get
			{
				if (m_PresentSegmentCommand == null)
				{
					m_PresentSegmentCommand = new RoutedCommand("PresentSegmentCommand", typeof(PresenterCommands));
				}

				return m_PresentSegmentCommand;
			}
		}

		private static RoutedCommand m_PresentCurrentSegmentCommand;

		/// <summary>
		/// Presents the current segment. Deciding which segment is current is left to the handler.
		/// </summary>
		public static RoutedCommand PresentCurrentSegmentCommand
		{
			get
			{
				if (m_PresentCurrentSegmentCommand == null)
				{
					m_PresentCurrentSegmentCommand = new RoutedCommand("PresentCurrentSegmentCommand", typeof(PresenterCommands));
				}

				return m_PresentCurrentSegmentCommand;
			}
		}

		private static RoutedCommand m_PresentNextSegmentCommand;

		/// <summary>
		/// Presents the next segment. When there is no next segment, the handler decides what
		/// happens, typically through CanExecute.
		/// </summary>
		public static RoutedCommand PresentNextSegmentCommand
		{
			get
			{
				if (m_PresentNextSegmentCommand == null)
				{
					m_PresentNextSegmentCommand = new RoutedCommand("PresentNextSegmentCommand", typeof(PresenterCommands));
				}

				return m_PresentNextSegmentCommand;
			}
		}

		private static RoutedCommand m_PresentPreviousSegmentCommand;

		/// <summary>
		/// Presents the previous segment; this is the counterpart of PresentNextSegmentCommand.
		/// </summary>
		public static RoutedCommand PresentPreviousSegmentCommand
		{
			get
			{
				if (m_PresentPreviousSegmentCommand == null)
				{
					m_PresentPreviousSegmentCommand = new RoutedCommand("PresentPreviousSegmentCommand", typeof(PresenterCommands));
				}

				return m_PresentPreviousSegmentCommand;
			}
		}

		// for deleting selected items
		private static RoutedCommand m_DeleteCommand;

		/// <summary>
		/// Deletes the selected items. This is not ApplicationCommands.Delete, so the built-in
		/// Delete key gesture raises that command and not this one.
		/// </summary>
		public static RoutedCommand DeleteCommand
		{
			get
			{
				if (m_DeleteCommand == null)
				{
					m_DeleteCommand = new RoutedCommand("Delete", typeof(PresenterCommands));
				}

				return m_DeleteCommand;
			}
		}

		// for deleting documents
		private static RoutedCommand m_DeleteDocumentCommand;

		/// <summary>
		/// Deletes documents, separately from the generic item Delete above, so each has its own
		/// handler and enabled state.
		/// </summary>
		public static RoutedCommand DeleteDocumentCommand
		{
			get
			{
				if (m_DeleteDocumentCommand == null)
				{
					m_DeleteDocumentCommand = new RoutedCommand("DeleteDocumentCommand", typeof(PresenterCommands));
				}

				return m_DeleteDocumentCommand;
			}
		}

		private static RoutedCommand m_MakeMediaAvailableOfflineCommand;

		/// <summary>
		/// Makes media available offline. Like every command here, it does nothing until a
		/// CommandBinding somewhere in the route handles it.
		/// </summary>
		public static RoutedCommand MakeMediaAvailableOfflineCommand
		{
			get
			{
				if (m_MakeMediaAvailableOfflineCommand == null)
				{
					m_MakeMediaAvailableOfflineCommand = new RoutedCommand("MakeMediaAvailableOfflineCommand", typeof(PresenterCommands));
				}

				return m_MakeMediaAvailableOfflineCommand;
			}
		}

		// for deleting the segment
		private static RoutedCommand m_DeleteSegmentCommand;

		/// <summary>
		/// Deletes a segment. It is a different instance from DeleteCommand and
		/// DeleteDocumentCommand.
		/// </summary>
		public static RoutedCommand DeleteSegmentCommand
		{
			get
			{
				if (m_DeleteSegmentCommand == null)
				{
					m_DeleteSegmentCommand = new RoutedCommand("DeleteSegmentCommand", typeof(PresenterCommands));
				}

				return m_DeleteSegmentCommand;
			}
		}

		private static RoutedCommand m_ClosePresenterItemCommand;
		
		/// <summary>
		/// Closes a presenter item. The blank line inside the if block has no effect on when the
		/// instance is created.
		/// </summary>
		public static RoutedCommand ClosePresenterItemCommand
		{
			get
			{
				if (m_ClosePresenterItemCommand == null)
				{
					m_ClosePresenterItemCommand = new RoutedCommand("ClosePresenterItem", typeof(PresenterCommands));

				}

				return m_ClosePresenterItemCommand;
			}
		}

		private static RoutedCommand m_SelectAllCommand;

		/// <summary>
		/// This SelectAll is separate from ApplicationCommands.SelectAll. Because no gestures are
		/// added here, Ctrl+A raises the built-in command and not this one.
		/// </summary>
		public static RoutedCommand SelectAllCommand
		{
			get
			{
				if (m_SelectAllCommand == null)
				{
					m_SelectAllCommand = new RoutedCommand("SelectAll", typeof(PresenterCommands));
				}

				return m_SelectAllCommand;
			}
		}

		private static RoutedCommand m_DeselectAllCommand;

		/// <summary>
		/// Clears the selection. It is the counterpart of SelectAllCommand and has its own binding.
		/// </summary>
		public static RoutedCommand DeselectAllCommand
		{
			get
			{
				if (m_DeselectAllCommand == null)
				{
					m_DeselectAllCommand = new RoutedCommand("DeselectAll", typeof(PresenterCommands));
				}

				return m_DeselectAllCommand;
			}
		}

		// generic promote command for all document types
		private static RoutedCommand m_PromoteCommand;

		/// <summary>
		/// Promotes a document of any type. Any distinction between document types has to be made
		/// in the handler or through the parameter.
		/// </summary>
		public static RoutedCommand PromoteCommand
		{
			get
			{
				if (m_PromoteCommand == null)
				{
					m_PromoteCommand = new RoutedCommand("Promote", typeof(PresenterCommands));
				}

				return m_PromoteCommand;
			}
		}

		// generic unpromote command for all document types
		private static RoutedCommand m_UnpromoteCommand;

		/// <summary>
		/// Reverses PromoteCommand. It is a separate instance, so it needs its own binding and its
		/// own CanExecute logic.
		/// </summary>
		public static RoutedCommand UnpromoteCommand
		{
			get
			{
				if (m_UnpromoteCommand == null)
				{
					m_UnpromoteCommand = new RoutedCommand("Unpromote", typeof(PresenterCommands));
				}

				return m_UnpromoteCommand;
			}
		}

		// deprecated, use 'DownloadCommand' instead
		private static RoutedCommand m_DownloadMatchCommand;

		/// <summary>
		/// Gets download match command.
		/// </summary>
		/// <value>The download match command.</value>
		[Obsolete("DownloadMatchCommand is deprecated (only used in Silverlight). Use generic DownloadCommand instead.")]
		public static RoutedCommand DownloadMatchCommand
		{
			// Because of the Obsolete attribute, each use of this property produces a compiler
			// warning, not an error. The getter still works, and it returns its own instance,
			// distinct from DownloadCommand.
			get
			{
				if (m_DownloadMatchCommand == null)
				{
					// DownloadMatch is a separate object from the generic download command, so
					// handlers bound to DownloadCommand do not run when this one is executed.
					m_DownloadMatchCommand = new RoutedCommand("DownloadMatch", typeof(PresenterCommands));
				}

				return m_DownloadMatchCommand;
			}
		}

		// generic download command for all document types
		private static RoutedCommand m_DownloadCommand;

		/// <summary>
		/// Generic download command for any document type. Its registered name is DownloadSector,
		/// so any code that compares RoutedCommand.Name has to use that string.
		/// </summary>
		public static RoutedCommand DownloadCommand
		{
			get
			{
				if (m_DownloadCommand == null)
				{
					m_DownloadCommand = new RoutedCommand("DownloadSector", typeof(PresenterCommands));
				}

				return m_DownloadCommand;
			}
		}


		private static RoutedCommand m_AddToPlaylistCommand;

		/// <summary>
		/// Adds an item to a playlist. The target playlist and item have to come through the
		/// parameter or the handler's own state.
		/// </summary>
		public static RoutedCommand AddToPlaylistCommand
		{
			get
			{
				if (m_AddToPlaylistCommand == null)
				{
					m_AddToPlaylistCommand = new RoutedCommand("AddToPlaylist", typeof(PresenterCommands));
				}

				return m_AddToPlaylistCommand;
			}
		}

		private static RoutedCommand m_AddMatchFavoriteCommand;

		/// <summary>
		/// Adds a match favorite. Add, remove, login-to-add and toggle are four independent
		/// commands, each needing its own binding.
		/// </summary>
		public static RoutedCommand AddMatchFavoriteCommand
		{
			get
			{
				if (m_AddMatchFavoriteCommand == null)
				{
					m_AddMatchFavoriteCommand = new RoutedCommand("AddMatchFavorite", typeof(PresenterCommands));
				}

				return m_AddMatchFavoriteCommand;
			}
		}

		private static RoutedCommand m_RemoveMatchFavoriteCommand;

		/// <summary>
		/// Removes a match favorite; it is the counterpart of AddMatchFavoriteCommand.
		/// </summary>
		public static RoutedCommand RemoveMatchFavoriteCommand
		{
			get
			{
				if (m_RemoveMatchFavoriteCommand == null)
				{
					m_RemoveMatchFavoriteCommand = new RoutedCommand("RemoveMatchFavorite", typeof(PresenterCommands));
				}

				return m_RemoveMatchFavoriteCommand;
			}
		}

		private static RoutedCommand m_LoginToAddMatchFavoriteCommand;

		/// <summary>
		/// Used when adding a favorite depends on logging in first. It is separate from both
		/// LoginCommand and AddMatchFavoriteCommand.
		/// </summary>
		public static RoutedCommand LoginToAddMatchFavoriteCommand
		{
			get
			{
				if (m_LoginToAddMatchFavoriteCommand == null)
				{
					m_LoginToAddMatchFavoriteCommand = new RoutedCommand("LoginToAddMatchFavorite", typeof(PresenterCommands));
				}

				return m_LoginToAddMatchFavoriteCommand;
			}
		}

		private static RoutedCommand m_ToggleMatchFavoriteCommand;

		/// <summary>
		/// Toggles the favorite state of a match. The handler decides between add and remove,
		/// because the command carries no state.
		/// </summary>
		public static RoutedCommand ToggleMatchFavoriteCommand
		{
			get
			{
				if (m_ToggleMatchFavoriteCommand == null)
				{
					m_ToggleMatchFavoriteCommand = new RoutedCommand("ToggleMatchFavorite", typeof(PresenterCommands));
				}

				return m_ToggleMatchFavoriteCommand;
			}
		}

		private static RoutedCommand m_TogglePromoteMatchCommand;

		/// <summary>
		/// Toggles promotion for a match, separately from the generic Promote and Unpromote
		/// commands.
		/// </summary>
		public static RoutedCommand TogglePromoteMatchCommand
		{
			get
			{
				if (m_TogglePromoteMatchCommand == null)
				{
					m_TogglePromoteMatchCommand = new RoutedCommand("TogglePromoteMatch", typeof(PresenterCommands));
				}

				return m_TogglePromoteMatchCommand;
			}
		}

		private static RoutedCommand m_AddChannelHeadlineCommand;

		/// <summary>
		/// Adds a channel headline. Like the other commands, it has no input gestures unless a
		/// caller adds them to InputGestures.
		/// </summary>
		public static RoutedCommand AddChannelHeadlineCommand
		{
			get
			{
				if (m_AddChannelHeadlineCommand == null)
				{
					m_AddChannelHeadlineCommand = new RoutedCommand("AddChannelHeadline", typeof(PresenterCommands));
				}

				return m_AddChannelHeadlineCommand;
			}
		}

		private static RoutedCommand m_PrintMatchCommand;

		/// <summary>
		/// Prints a match. This is not ApplicationCommands.Print, so a binding for the built-in
		/// Print command does not handle it.
		/// </summary>
		public static RoutedCommand PrintMatchCommand
		{
			get
			{
				if (m_PrintMatchCommand == null)
				{
					m_PrintMatchCommand = new RoutedCommand("PrintMatch", typeof(PresenterCommands));
				}

				return m_PrintMatchCommand;
			}
		}

		private static RoutedCommand m_ShareCommand;

		/// <summary>
		/// General share command. The channel-specific commands for mail, Twitter, Facebook and
		/// messages further down are separate instances.
		/// </summary>
		public static RoutedCommand ShareCommand
		{
			get
			{
				if (m_ShareCommand == null)
				{
					m_ShareCommand = new RoutedCommand("Share", typeof(PresenterCommands));
				}

				return m_ShareCommand;
			}
		}

		// related to Filter
		private static RoutedCommand m_ClearAllFilterCommand;

		/// <summary>
		/// Clears every filter. Clearing the search text is a separate command, defined just below.
		/// </summary>
		public static RoutedCommand ClearAllFilterCommand
		{
			get
			{
				if (m_ClearAllFilterCommand == null)
				{
					m_ClearAllFilterCommand = new RoutedCommand("ClearAllFilter", typeof(PresenterCommands));
				}

				return m_ClearAllFilterCommand;
			}
		}

		private static RoutedCommand m_ClearSearchCommand;

        /// <summary>
        /// Clears the search. It is independent of ClearAllFilterCommand, so clearing filters
        /// leaves the search untouched unless a handler does both.
        /// </summary>
        public static RoutedCommand ClearSearchCommand
        {
            get
            {
                if (m_ClearSearchCommand == null)
                {
                    m_ClearSearchCommand = new RoutedCommand("ClearSearch", typeof(PresenterCommands));
                }

                return m_ClearSearchCommand;
            }
        }

		private static RoutedCommand m_ExpandCollapseAllFilterCommand;

		/// <summary>
		/// One command covers both expanding and collapsing all filters, so the handler has to
		/// choose the direction from the current state.
		/// </summary>
		public static RoutedCommand ExpandCollapseAllFilterCommand
		{
			get
			{
				if (m_ExpandCollapseAllFilterCommand == null)
				{
					m_ExpandCollapseAllFilterCommand = new RoutedCommand("ExpandCollapseAllFilter", typeof(PresenterCommands));
				}

				return m_ExpandCollapseAllFilterCommand;
			}
		}

		private static RoutedCommand m_OpenKeywordFilterSettingsCommand;

		/// <summary>
		/// Opens the keyword filter settings.
		/// </summary>
		public static RoutedCommand OpenKeywordFilterSettingsCommand
		{
			get
			{
				if (m_OpenKeywordFilterSettingsCommand == null)
				{
					m_OpenKeywordFilterSettingsCommand = new RoutedCommand("OpenKeywordFilterSettings", typeof(PresenterCommands));
				}

				return m_OpenKeywordFilterSettingsCommand;
			}
		}

		private static RoutedCommand m_ActivateMatchNavigatorCommand;
		/// <summary>
		/// Activates the match navigator. Activate, Deactivate and Toggle are three separate
		/// instances, each with its own binding.
		/// </summary>
		public static RoutedCommand ActivateMatchNavigatorCommand
		{
			get
			{
				if (m_ActivateMatchNavigatorCommand == null)
				{
					m_ActivateMatchNavigatorCommand = new RoutedCommand("ActivateMatchNavigator", typeof(PresenterCommands));
				}

				return m_ActivateMatchNavigatorCommand;
			}
		}
		
		private static RoutedCommand m_DeactivateMatchNavigatorCommand;
		/// <summary>
		/// Deactivates the match navigator; it is the counterpart of ActivateMatchNavigatorCommand.
		/// </summary>
		public static RoutedCommand DeactivateMatchNavigatorCommand
		{
			get
			{
				if (m_DeactivateMatchNavigatorCommand == null)
				{
					m_DeactivateMatchNavigatorCommand = new RoutedCommand("DeactivateMatchNavigator", typeof(PresenterCommands));
				}

				return m_DeactivateMatchNavigatorCommand;
			}
		}

		private static RoutedCommand m_ToggleMatchNavigatorCommand;

		/// <summary>
		/// Toggles the match navigator. The handler has to read the navigator's current state to
		/// decide which way to switch.
		/// </summary>
		public static RoutedCommand ToggleMatchNavigatorCommand
		{
			get
			{
				if (m_ToggleMatchNavigatorCommand == null)
				{
					m_ToggleMatchNavigatorCommand = new RoutedCommand("ToggleMatchNavigator", typeof(PresenterCommands));
				}

				return m_ToggleMatchNavigatorCommand;
			}
		}

		private static RoutedCommand m_ActivateKeywordManageTreeCommand;

		/// <summary>
		/// Activates the keyword manage tree. The matching deactivate command is a separate
		/// instance, defined below.
		/// </summary>
		public static RoutedCommand ActivateKeywordManageTreeCommand
		{
			get
			{
				if (m_ActivateKeywordManageTreeCommand == null)
				{
					m_ActivateKeywordManageTreeCommand = new RoutedCommand("ActivateKeywordManageTree", typeof(PresenterCommands));
				}

				return m_ActivateKeywordManageTreeCommand;
			}
		}

		private static RoutedCommand m_DeactivateKeywordManageTreeCommand;

		/// <summary>
		/// Deactivates the keyword manage tree.
		/// </summary>
		public static RoutedCommand DeactivateKeywordManageTreeCommand
		{
			get
			{
				if (m_DeactivateKeywordManageTreeCommand == null)
				{
					m_DeactivateKeywordManageTreeCommand = new RoutedCommand("DeactivateKeywordManageTree", typeof(PresenterCommands));
				}

				return m_DeactivateKeywordManageTreeCommand;
			}
		}

		private static RoutedCommand m_EnterMatchNavigatorAndFilterSelectModeCommand;
             
		/// <summary>
		/// Enters the combined match navigator and filter select mode. Its assign-mode sibling
		/// below is a distinct command.
		/// </summary>
		public static RoutedCommand EnterMatchNavigatorAndFilterSelectModeCommand
		{
			get
			{
				if (m_EnterMatchNavigatorAndFilterSelectModeCommand == null)
				{
					m_EnterMatchNavigatorAndFilterSelectModeCommand = new RoutedCommand("EnterMatchNavigatorAndFilterSelectMode", typeof(PresenterCommands));
				}

				return m_EnterMatchNavigatorAndFilterSelectModeCommand;
			}
		}

		private static RoutedCommand m_EnterMatchNavigatorAndFilterAssignModeCommand;
        
		/// <summary>
		/// Enters the combined match navigator and filter assign mode.
		/// </summary>
		public static RoutedCommand EnterMatchNavigatorAndFilterAssignModeCommand
		{
			get
			{
				if (m_EnterMatchNavigatorAndFilterAssignModeCommand == null)
				{
					m_EnterMatchNavigatorAndFilterAssignModeCommand = new RoutedCommand("EnterMatchNavigatorAndFilterAssignMode", typeof(PresenterCommands));
				}

				return m_EnterMatchNavigatorAndFilterAssignModeCommand;
			}
		}

		private static RoutedCommand m_FilterKeywordCommand;

		/// <summary>
		/// Filters by keyword. The keyword itself has to arrive through the command parameter.
		/// </summary>
		public static RoutedCommand FilterKeywordCommand
		{
			get
			{
				if (m_FilterKeywordCommand == null)
				{
					m_FilterKeywordCommand = new RoutedCommand("FilterKeyword", typeof(PresenterCommands));
				}

				return m_FilterKeywordCommand;
			}
		}

		private static RoutedCommand m_AddNavigationTreeDefinitionCommand;

		/// <summary>
		/// First of the navigation-tree definition commands: add, remove, edit, move up, move down,
		/// save list and cancel list are each a separate instance.
		/// </summary>
		public static RoutedCommand AddNavigationTreeDefinitionCommand
		{
			get
			{
				if (m_AddNavigationTreeDefinitionCommand == null)
				{
					m_AddNavigationTreeDefinitionCommand = new RoutedCommand("AddNavigationTreeDefinitionCommand", typeof(PresenterCommands));
				}

				return m_AddNavigationTreeDefinitionCommand;
			}
		}

		private static RoutedCommand m_RemoveNavigationTreeDefinitionCommand;

		/// <summary>
		/// Removes a navigation-tree definition. Which definition to remove has to come through the
		/// parameter or the handler's selection state.
		/// </summary>
		public static RoutedCommand RemoveNavigationTreeDefinitionCommand
		{
			get
			{
				if (m_RemoveNavigationTreeDefinitionCommand == null)
				{
					m_RemoveNavigationTreeDefinitionCommand = new RoutedCommand("RemoveNavigationTreeDefinitionCommand", typeof(PresenterCommands));
				}

				return m_RemoveNavigationTreeDefinitionCommand;
			}
		}

		private static RoutedCommand m_EditNavigationTreeDefinitionCommand;

		/// <summary>
		/// Edits a navigation-tree definition.
		/// </summary>
		public static RoutedCommand EditNavigationTreeDefinitionCommand
		{
			get
			{
				if (m_EditNavigationTreeDefinitionCommand == null)
				{
					m_EditNavigationTreeDefinitionCommand = new RoutedCommand("EditNavigationTreeDefinitionCommand", typeof(PresenterCommands));
				}

				return m_EditNavigationTreeDefinitionCommand;
			}
		}

		private static RoutedCommand m_MoveUpNavigationTreeDefinitionCommand;

		/// <summary>
		/// Moves a definition up. At the first position, whether to disable it is up to the
		/// handler's CanExecute logic.
		/// </summary>
		public static RoutedCommand MoveUpNavigationTreeDefinitionCommand
		{
			get
			{
				if (m_MoveUpNavigationTreeDefinitionCommand == null)
				{
					m_MoveUpNavigationTreeDefinitionCommand = new RoutedCommand("MoveUpNavigationTreeDefinitionCommand", typeof(PresenterCommands));
				}

				return m_MoveUpNavigationTreeDefinitionCommand;
			}
		}

		private static RoutedCommand m_MoveDownNavigationTreeDefinitionCommand;

		/// <summary>
		/// Moves a definition down. This mirrors MoveUpNavigationTreeDefinitionCommand.
		/// </summary>
		public static RoutedCommand MoveDownNavigationTreeDefinitionCommand
		{
			get
			{
				if (m_MoveDownNavigationTreeDefinitionCommand == null)
				{
					m_MoveDownNavigationTreeDefinitionCommand = new RoutedCommand("MoveDownNavigationTreeDefinitionCommand", typeof(PresenterCommands));
				}

				return m_MoveDownNavigationTreeDefinitionCommand;
			}
		}

		private static RoutedCommand m_SaveNavigationTreeDefinitionListCommand;

		/// <summary>
		/// Saves the definition list. Saving and cancelling are separate commands, so each needs
		/// its own handler.
		/// </summary>
		public static RoutedCommand SaveNavigationTreeDefinitionListCommand
		{
			get
			{
				if (m_SaveNavigationTreeDefinitionListCommand == null)
				{
					m_SaveNavigationTreeDefinitionListCommand = new RoutedCommand("SaveNavigationTreeDefinitionListCommand", typeof(PresenterCommands));
				}

				return m_SaveNavigationTreeDefinitionListCommand;
			}
		}

		private static RoutedCommand m_CancelNavigationTreeDefinitionListCommand;

		/// <summary>
		/// Cancels edits to the definition list.
		/// </summary>
		public static RoutedCommand CancelNavigationTreeDefinitionListCommand
		{
			get
			{
				if (m_CancelNavigationTreeDefinitionListCommand == null)
				{
					m_CancelNavigationTreeDefinitionListCommand = new RoutedCommand("CancelNavigationTreeDefinitionListCommand", typeof(PresenterCommands));
				}

				return m_CancelNavigationTreeDefinitionListCommand;
			}
		}

		private static RoutedCommand m_RemoveNavigationTreeLevelCommand;

		/// <summary>
		/// Removes a level from a navigation tree. The level commands are separate from the
		/// definition commands above.
		/// </summary>
		public static RoutedCommand RemoveNavigationTreeLevelCommand
		{
			get
			{
				if (m_RemoveNavigationTreeLevelCommand == null)
				{
					m_RemoveNavigationTreeLevelCommand = new RoutedCommand("RemoveNavigationTreeLevelCommand", typeof(PresenterCommands));
				}

				return m_RemoveNavigationTreeLevelCommand;
			}
		}

		private static RoutedCommand m_MoveUpNavigationTreeLevelCommand;

		/// <summary>
		/// Moves a navigation-tree level up.
		/// </summary>
		public static RoutedCommand MoveUpNavigationTreeLevelCommand
		{
			get
			{
				if (m_MoveUpNavigationTreeLevelCommand == null)
				{
					m_MoveUpNavigationTreeLevelCommand = new RoutedCommand("MoveUpNavigationTreeLevelCommand", typeof(PresenterCommands));
				}

				return m_MoveUpNavigationTreeLevelCommand;
			}
		}

		private static RoutedCommand m_MoveDownNavigationTreeLevelCommand;

		/// <summary>
		/// Moves a navigation-tree level down.
		/// </summary>
		public static RoutedCommand MoveDownNavigationTreeLevelCommand
		{
			get
			{
				if (m_MoveDownNavigationTreeLevelCommand == null)
				{
					m_MoveDownNavigationTreeLevelCommand = new RoutedCommand("MoveDownNavigationTreeLevelCommand", typeof(PresenterCommands));
				}

				return m_MoveDownNavigationTreeLevelCommand;
			}
		}

		// related to keyword managetree
		private static RoutedCommand m_AddEmptyKeywordCommand;

		/// <summary>
		/// Adds an empty keyword. AddEmptyKeyword, AddKeyword and CreateKeyword are three distinct
		/// commands, so their handlers are bound separately.
		/// </summary>
		public static RoutedCommand AddEmptyKeywordCommand
		{
			get
			{
				if (m_AddEmptyKeywordCommand == null)
				{
					m_AddEmptyKeywordCommand = new RoutedCommand("AddEmptyKeyword", typeof(PresenterCommands));
				}

				return m_AddEmptyKeywordCommand;
			}
		}

		private static RoutedCommand m_AddKeywordCommand;

		/// <summary>
		/// Adds a keyword; it is distinct from AddEmptyKeywordCommand and CreateKeywordCommand.
		/// </summary>
		public static RoutedCommand AddKeywordCommand
		{
			get
			{
				if (m_AddKeywordCommand == null)
				{
					m_AddKeywordCommand = new RoutedCommand("AddKeyword", typeof(PresenterCommands));
				}

				return m_AddKeywordCommand;
			}
		}

		private static RoutedCommand m_RemoveKeywordCommand;

		/// <summary>
		/// Removes a keyword. It is a separate instance from DeleteKeywordCommand below, so each
		/// can have its own handler.
		/// </summary>
		public static RoutedCommand RemoveKeywordCommand
		{
			get
			{
				if (m_RemoveKeywordCommand == null)
				{
					m_RemoveKeywordCommand = new RoutedCommand("RemoveKeyword", typeof(PresenterCommands));
				}

				return m_RemoveKeywordCommand;
			}
		}

		private static RoutedCommand m_CreateKeywordCommand;

		/// <summary>
		/// Creates a keyword.
		/// </summary>
		public static RoutedCommand CreateKeywordCommand
		{
			get
			{
				if (m_CreateKeywordCommand == null)
				{
					m_CreateKeywordCommand = new RoutedCommand("CreateKeyword", typeof(PresenterCommands));
				}

				return m_CreateKeywordCommand;
			}
		}

		private static RoutedCommand m_EditKeywordCommand;

		/// <summary>
		/// Edits a keyword.
		/// </summary>
		public static RoutedCommand EditKeywordCommand
		{
			get
			{
				if (m_EditKeywordCommand == null)
				{
					m_EditKeywordCommand = new RoutedCommand("EditKeyword", typeof(PresenterCommands));
				}

				return m_EditKeywordCommand;
			}
		}

		private static RoutedCommand m_DeleteKeywordCommand;

		/// <summary>
		/// Deletes a keyword. Deleting unassigned keywords in bulk is a separate command, defined
		/// further down.
		/// </summary>
		public static RoutedCommand DeleteKeywordCommand
		{
			get
			{
				if (m_DeleteKeywordCommand == null)
				{
					m_DeleteKeywordCommand = new RoutedCommand("DeleteKeyword", typeof(PresenterCommands));
				}

				return m_DeleteKeywordCommand;
			}
		}

		private static RoutedCommand m_MoveKeywordToRootCommand;

		/// <summary>
		/// Moves a keyword to the root of the tree.
		/// </summary>
		public static RoutedCommand MoveKeywordToRootCommand
		{
			get
			{
				if (m_MoveKeywordToRootCommand == null)
				{
					m_MoveKeywordToRootCommand = new RoutedCommand("MoveKeywordToRoot", typeof(PresenterCommands));
				}

				return m_MoveKeywordToRootCommand;
			}
		}

		private static RoutedCommand m_SwitchKeywordAsPartOfTemplateCommand;

		/// <summary>
		/// Switches whether a keyword is part of the template. The handler has to read the current
		/// flag, because the command holds none.
		/// </summary>
		public static RoutedCommand SwitchKeywordAsPartOfTemplateCommand
		{
			get
			{
				if (m_SwitchKeywordAsPartOfTemplateCommand == null)
				{
					m_SwitchKeywordAsPartOfTemplateCommand = new RoutedCommand("SwitchKeywordAsPartOfTemplate", typeof(PresenterCommands));
				}

				return m_SwitchKeywordAsPartOfTemplateCommand;
			}
		}

		/// <summary>
		/// The field and registered name say DeleteAllUnassignedKeywords, while the public property
		/// drops the word All.
		/// </summary>
		private static RoutedCommand m_DeleteAllUnassignedKeywordsCommand;

		public static RoutedCommand DeleteUnassignedKeywordsCommand
		{
			get
			{
				if (m_DeleteAllUnassignedKeywordsCommand == null)
				{
					m_DeleteAllUnassignedKeywordsCommand = new RoutedCommand("DeleteAllUnassignedKeywords", typeof(PresenterCommands));
				}

				return m_DeleteAllUnassignedKeywordsCommand;
			}
		}

		private static RoutedCommand m_AssignKeywordCommand;

		/// <summary>
		/// Assigns a keyword. Assign and unassign are separate instances, each with its own
		/// binding.
		/// </summary>
		public static RoutedCommand AssignKeywordCommand
		{
			get
			{
				if (m_AssignKeywordCommand == null)
				{
					m_AssignKeywordCommand = new RoutedCommand("AssignKeywordCommand", typeof(PresenterCommands));
				}

				return m_AssignKeywordCommand;
			}
		}

		private static RoutedCommand m_UnassignKeywordCommand;

		/// <summary>
		/// Unassigns a keyword; it is the counterpart of AssignKeywordCommand.
		/// </summary>
		public static RoutedCommand UnassignKeywordCommand
		{
			get
			{
				if (m_UnassignKeywordCommand == null)
				{
					m_UnassignKeywordCommand = new RoutedCommand("UnassignKeywordCommand", typeof(PresenterCommands));
				}

				return m_UnassignKeywordCommand;
			}
		}

		//related to hyperlink editing
		private static RoutedCommand m_OpenHyperlinkEditorCommand;

		/// <summary>
		/// Opens the hyperlink editor. Save and discard are the two commands that follow.
		/// </summary>
		public static RoutedCommand OpenHyperlinkEditorCommand
		{
			get
			{
				if (m_OpenHyperlinkEditorCommand == null)
				{
					m_OpenHyperlinkEditorCommand = new RoutedCommand("OpenHyperlinkEditor", typeof(PresenterCommands));
				}

				return m_OpenHyperlinkEditorCommand;
			}
		}

		private static RoutedCommand m_SaveHyperlinkCommand;

		/// <summary>
		/// Saves the hyperlink being edited. It is independent of DiscardHyperlinkCommand.
		/// </summary>
		public static RoutedCommand SaveHyperlinkCommand
		{
			get
			{
				if (m_SaveHyperlinkCommand == null)
				{
					m_SaveHyperlinkCommand = new RoutedCommand("SaveHyperlink", typeof(PresenterCommands));
				}

				return m_SaveHyperlinkCommand;
			}
		}

		private static RoutedCommand m_DiscardHyperlinkCommand;

		/// <summary>
		/// Discards the hyperlink being edited.
		/// </summary>
		public static RoutedCommand DiscardHyperlinkCommand
		{
			get
			{
				if (m_DiscardHyperlinkCommand == null)
				{
					m_DiscardHyperlinkCommand = new RoutedCommand("DiscardHyperlink", typeof(PresenterCommands));
				}

				return m_DiscardHyperlinkCommand;
			}
		}

		private static RoutedCommand m_EnterFullscreenCommand;

		/// <summary>
		/// Enters fullscreen. Entering and leaving fullscreen are separate commands, and neither
		/// has a key gesture defined here.
		/// </summary>
		public static RoutedCommand EnterFullscreenCommand
		{
			get
			{
				if (m_EnterFullscreenCommand == null)
				{
					m_EnterFullscreenCommand = new RoutedCommand("EnterFullscreen", typeof(PresenterCommands));
				}

				return m_EnterFullscreenCommand;
			}
		}

		private static RoutedCommand m_LeaveFullscreenCommand;

		/// <summary>
		/// Leaves fullscreen.
		/// </summary>
		public static RoutedCommand LeaveFullscreenCommand
		{
			get
			{
				if (m_LeaveFullscreenCommand == null)
				{
					m_LeaveFullscreenCommand = new RoutedCommand("LeaveFullscreen", typeof(PresenterCommands));
				}

				return m_LeaveFullscreenCommand;
			}
		}

		// related to link sharing

		private static RoutedCommand m_OpenLinkCodeCommand;

		/// <summary>
		/// Opens a link code, the first of the link-sharing commands.
		/// </summary>
		public static RoutedCommand OpenLinkCodeCommand
		{
			get
			{
				if (m_OpenLinkCodeCommand == null)
				{
					m_OpenLinkCodeCommand = new RoutedCommand("OpenLinkCode", typeof(PresenterCommands));
				}

				return m_OpenLinkCodeCommand;
			}
		}

		private static RoutedCommand m_CopyLinkCodeCommand;

		/// <summary>
		/// Copies a link code. It is not ApplicationCommands.Copy, so Ctrl+C does not raise it.
		/// </summary>
		public static RoutedCommand CopyLinkCodeCommand
		{
			get
			{
				if (m_CopyLinkCodeCommand == null)
				{
					m_CopyLinkCodeCommand = new RoutedCommand("CopyLinkCode", typeof(PresenterCommands));
				}

				return m_CopyLinkCodeCommand;
			}
		}

		private static RoutedCommand m_SendMailCommand;

		/// <summary>
		/// Sends a link by mail. The mail, Twitter, Facebook and message commands are independent
		/// of ShareCommand.
		/// </summary>
		public static RoutedCommand SendMailCommand
		{
			get
			{
				if (m_SendMailCommand == null)
				{
					m_SendMailCommand = new RoutedCommand("SendMail", typeof(PresenterCommands));
				}

				return m_SendMailCommand;
			}
		}

		private static RoutedCommand m_ShareViaTwitterCommand;

		/// <summary>
		/// Shares via Twitter.
		/// </summary>
		public static RoutedCommand ShareViaTwitterCommand
		{
			get
			{
				if (m_ShareViaTwitterCommand == null)
				{
					m_ShareViaTwitterCommand = new RoutedCommand("ShareViaTwitter", typeof(PresenterCommands));
				}

				return m_ShareViaTwitterCommand;
			}
		}

		private static RoutedCommand m_ShareViaFacebookCommand;

		/// <summary>
		/// Shares via Facebook.
		/// </summary>
		public static RoutedCommand ShareViaFacebookCommand
		{
			get
			{
				if (m_ShareViaFacebookCommand == null)
				{
					m_ShareViaFacebookCommand = new RoutedCommand("ShareViaFacebook", typeof(PresenterCommands));
				}

				return m_ShareViaFacebookCommand;
			}
		}

		private static RoutedCommand m_SendMessageCommand;

		/// <summary>
		/// Sends a message.
		/// </summary>
		public static RoutedCommand SendMessageCommand
		{
			get
			{
				if (m_SendMessageCommand == null)
				{
					m_SendMessageCommand = new RoutedCommand("SendMessage", typeof(PresenterCommands));
				}

				return m_SendMessageCommand;
			}
		}

		private static RoutedCommand m_ToggleExpandSceneCommand;

		/// <summary>
		/// This command and the next one are registered with PlayerCommands as their owner type,
		/// unlike every other command here. Only RoutedCommand.OwnerType differs; callers still
		/// reach them through PresenterCommands, and bindings match by instance.
		/// </summary>
		public static RoutedCommand ToggleExpandSceneCommand
		{
			get
			{
				if (m_ToggleExpandSceneCommand == null)
				{
					m_ToggleExpandSceneCommand = new RoutedCommand("ToggleExpandScene", typeof(PlayerCommands));
				}

				return m_ToggleExpandSceneCommand;
			}
		}

		private static RoutedCommand m_ToggleExpandAllScenesCommand;

		/// <summary>
		/// Toggles expansion of all scenes. Like ToggleExpandSceneCommand, its owner type is
		/// PlayerCommands, and it is a separate instance with its own binding.
		/// </summary>
		public static RoutedCommand ToggleExpandAllScenesCommand
		{
			get
			{
				if (m_ToggleExpandAllScenesCommand == null)
				{
					m_ToggleExpandAllScenesCommand = new RoutedCommand("ToggleExpandAllScenes", typeof(PlayerCommands));
				}

				return m_ToggleExpandAllScenesCommand;
			}
		}
	}
}
