/*
 * Exposes WPF routed commands for the organizer: entering organizer mode, leaving a collection
 * context, layout and sorting, back, forward and root navigation, paging, and removing or deleting
 * items. Each static property builds its RoutedCommand on first read, stores it in a matching
 * private static field and returns that same object on every later read. A CommandBinding matches
 * commands by instance, so code that reads the same property reaches the same handler. The
 * commands hold no logic or input gestures; executing one only raises routed events that a binding
 * on the element route must handle.
 */
using System.Windows.Input;

namespace Renmevik.ViewModel {
	/// <summary>
	/// Every member is static, so instances of this class carry no state; callers read the
	/// properties directly from the type.
	/// </summary>
	public class OrganizerCommands {

        #region Commands ----------------------------------------------------------------

        /// <summary>
        /// The getter pattern used by every property here: the null check lets the constructor run
        /// only when the field is still null, and later reads return the stored object. Creating a
        /// second instance would leave it unmatched by bindings made against the first.
        /// </summary>
        public static RoutedCommand EnterOrganizerModeCommand {
            get {
                if( m_EnterOrganizerModeCommand == null ) {
                    // The name string becomes the command's Name property; routing ignores it and
                    // goes by the object's identity.
                    m_EnterOrganizerModeCommand = new RoutedCommand( "EnterOrganizerMode", typeof( OrganizerCommands ) );
                }

                return m_EnterOrganizerModeCommand;
            }
        }

        public static RoutedCommand LeaveCollectionContextCommand {
            get {
                if (m_LeaveCollectionContextCommand == null) {
                    // The Name here keeps the "Command" suffix, unlike most siblings, so any code
                    // that compares Name must use this full string.
                    m_LeaveCollectionContextCommand = new RoutedCommand("LeaveCollectionContextCommand", typeof(OrganizerCommands));
                }

                return m_LeaveCollectionContextCommand;
            }
        }

        public static RoutedCommand DisplayContentListLayoutCommand {
            get {
                if( m_DisplayListLayoutCommand == null ) {
                    // Property, field and Name differ here: the property adds "Content", while the
                    // field and the Name "DisplayListLayout" do not.
                    m_DisplayListLayoutCommand = new RoutedCommand( "DisplayListLayout", typeof( OrganizerCommands ) );
                }

                return m_DisplayListLayoutCommand;
            }
        }

        public static RoutedCommand SortCommand {
			get {
				if( m_SortCommand == null ) {
					m_SortCommand = new RoutedCommand( "Sort", typeof( OrganizerCommands ) );
				}

				return m_SortCommand;
			}
		}

		public static RoutedCommand NavigateForwardCommand {
			get {
				if( m_NavigateForwardCommand == null ) {
					m_NavigateForwardCommand = new RoutedCommand( "NavigateForward", typeof( OrganizerCommands ) );
				}

				return m_NavigateForwardCommand;
			}
		}

		public static RoutedCommand NavigateBackCommand {
			get {
				if( m_NavigateBackCommand == null ) {
					m_NavigateBackCommand = new RoutedCommand( "NavigateBack", typeof( OrganizerCommands ) );
				}

				return m_NavigateBackCommand;
			}
		}

		public static RoutedCommand NavigateRootCommand {
			get {
				if( m_NavigateRootCommand == null ) {
					m_NavigateRootCommand = new RoutedCommand( "NavigateRoot", typeof( OrganizerCommands ) );
				}

				return m_NavigateRootCommand;
			}
		}

		public static RoutedCommand SelectPageCommand {
			get {
				if( m_SelectPageCommand == null ) {
					m_SelectPageCommand = new RoutedCommand( "SelectPage", typeof( OrganizerCommands ) );
				}

				return m_SelectPageCommand;
			}
		}

		/// <summary>
		/// The command carries no page bounds; it passes any Execute parameter through to handlers
		/// unchanged.
		/// </summary>
		public static RoutedCommand IncrementPageIndexCommand {
			get {
				if( m_IncrementPageIndexCommand == null ) {
					m_IncrementPageIndexCommand = new RoutedCommand( "IncrementPageIndex", typeof( OrganizerCommands ) );
				}

				return m_IncrementPageIndexCommand;
			}
		}

		/// <summary>
		/// A separate instance from the increment command, so a binding for one never handles the
		/// other.
		/// </summary>
		public static RoutedCommand DecrementPageIndexCommand {
			get {
				if( m_DecrementPageIndexCommand == null ) {
					m_DecrementPageIndexCommand = new RoutedCommand( "DecrementPageIndex", typeof( OrganizerCommands ) );
				}

				return m_DecrementPageIndexCommand;
			}
		}

		public static RoutedCommand GoToFirstPageCommand {
			get {
				if( m_GoToFirstPageCommand == null ) {
					m_GoToFirstPageCommand = new RoutedCommand( "GoToFirstPage", typeof( OrganizerCommands ) );
				}

				return m_GoToFirstPageCommand;
			}
		}

		public static RoutedCommand GoToLastPageCommand {
			get {
				if( m_GoToLastPageCommand == null ) {
					m_GoToLastPageCommand = new RoutedCommand( "GoToLastPage", typeof( OrganizerCommands ) );
				}

				return m_GoToLastPageCommand;
			}
		}

		/// <summary>
		/// Any new items-per-page value has to travel as the Execute parameter, since the command
		/// stores none.
		/// </summary>
		public static RoutedCommand ChangeItemPerPageCommand {
			get {
				if( m_ChangeItemPerPageCommand == null ) {
					m_ChangeItemPerPageCommand = new RoutedCommand( "ChangeItemPerPage", typeof( OrganizerCommands ) );
				}

				return m_ChangeItemPerPageCommand;
			}
		}

        public static RoutedCommand RemoveFromCollectionCommand
        {
            get
            {
                if (m_RemoveFromCollectionCommand == null)
                {
                    // Remove and delete are distinct instances, so each needs its own
                    // CommandBinding and CanExecute answer.
                    m_RemoveFromCollectionCommand = new RoutedCommand("RemoveFromCollection", typeof(OrganizerCommands));
                }

                return m_RemoveFromCollectionCommand;
            }
        }

        public static RoutedCommand DeleteFromPoolCommand
        {
            get
            {
                if (m_DeleteFromPoolCommand == null)
                {
                    m_DeleteFromPoolCommand = new RoutedCommand("DeleteFromPool", typeof(OrganizerCommands));
                }

                return m_DeleteFromPoolCommand;
            }
        }

		#endregion Commands

		#region Fields ------------------------------------------------------------------

		/// <summary>
		/// Each field stays null until its property is first read; only the getters assign these
		/// fields.
		/// </summary>
		private static RoutedCommand m_EnterOrganizerModeCommand;
        private static RoutedCommand m_LeaveCollectionContextCommand;
        private static RoutedCommand m_DisplayListLayoutCommand;
		private static RoutedCommand m_SortCommand;
		private static RoutedCommand m_NavigateForwardCommand;
		private static RoutedCommand m_NavigateBackCommand;
		private static RoutedCommand m_NavigateRootCommand;
		private static RoutedCommand m_SelectPageCommand;
		private static RoutedCommand m_IncrementPageIndexCommand;
		private static RoutedCommand m_DecrementPageIndexCommand;
		private static RoutedCommand m_GoToFirstPageCommand;
		private static RoutedCommand m_GoToLastPageCommand;
		private static RoutedCommand m_ChangeItemPerPageCommand;
		private static RoutedCommand m_RemoveFromCollectionCommand;
        private static RoutedCommand m_DeleteFromPoolCommand;
        #endregion Fields
    }
}
