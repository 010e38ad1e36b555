/*
 * Handles the forward, back and root navigation commands of the organizer's navigation view model.
 * Each routed command has a private Execute/CanExecute pair that checks the parameter type and
 * calls a public method. Those methods change the shared navigation context held in
 * m_presenterContext and then call NotifyNewNavigationPath so that bound buttons re-query their
 * state. Each CanExecute check returns false while the presenter context is unset or the organizer
 * is busy.
 */
using System;
using System.Windows.Input;
using Renmevik.Library.Base;
using Renmevik.Reporter;

namespace Renmevik.ViewModel.Organizer
{
	public partial class NavigationViewModel
	{
		#region NavigateForward Command

		public ICommand NavigateForwardCommand
		{
			get { return OrganizerCommands.NavigateForwardCommand; }
		}

		private void NavigateForward_Execute(object sender, ExecutedRoutedEventArgs e)
		{
			// Any parameter that is not a navigation group, null included, is rejected with an
			// exception instead of being ignored.
			if (e.Parameter is NavigationGroupViewModel)
			{
				NavigateForward(e.Parameter as NavigationGroupViewModel);
			}
			else
			{
				throw new ArgumentException("Unsupported command parameter type for NavigateForward_Execute in NavigationViewModel");
			}

			e.Handled = true;
		}

		private void NavigateForward_CanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			if (e.Parameter is NavigationGroupViewModel)
			{
				e.CanExecute = CanNavigateForward(e.Parameter as NavigationGroupViewModel);
			}
			else
			{
				e.CanExecute = false;
			}
		}

		public void NavigateForward(NavigationGroupViewModel navigationGroup)
		{
			// A null group, a group without a topic or a group with an empty topic does not go
			// deeper: the header is reset to its current source instead.
			if ((navigationGroup == null) || (navigationGroup.GroupTopic == null) || navigationGroup.GroupTopic.IsEmpty)
			{
				m_presenterContext.SearchContext.NavigationContext.ResetNavigationHeader(m_presenterContext.SearchContext.NavigationContext.NavigationHeader.NavigationSource, true);

				// Only at the top level is the current tree also cleared, so the "all videos"
				// state is shown.
				if (m_presenterContext.SearchContext.NavigationContext.NavigationPath.NavigationLevel == 0)
				{
					UpdateCurrentNavigationTree(null);
				}
			}
			else
			{
				// The item count is recorded for the path one level deeper, built from the path
				// and header as they stand before the move, so this runs before the context goes
				// forward.
				m_presenterItemCounterViewModel.UpdateNavigationPathPresenterItemCount(GetNextNavigationPath(navigationGroup), navigationGroup.VideoCount, NavigationGroupListerViewModel.DocumentIsTarget);
				m_presenterContext.SearchContext.NavigationContext.GoNavigationPathForward(navigationGroup.GroupTopic, NextNavigationTreeHeader);
			}

			NotifyNewNavigationPath();
		}

		public bool CanNavigateForward(NavigationGroupViewModel navigationGroup)
		{
			// Forward navigation needs a context and is blocked while the organizer is busy.
			return m_presenterContext != null && !IsOrganizerBusy;
		}

		#endregion NavigateForward Command

		#region NavigateBack Command

		public ICommand NavigateBackCommand
		{
			get { return OrganizerCommands.NavigateBackCommand; }
		}

		private void NavigateBack_Execute(object sender, ExecutedRoutedEventArgs e)
		{
			// Any other parameter, null included, falls back to stepping back a single level.
			if (e.Parameter is NavigationPathItem)
			{
				NavigateBack(e.Parameter as NavigationPathItem);
			}
			else
			{
				NavigateBack();
			}

			e.Handled = true;
		}

		private void NavigateBack_CanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			if (e.Parameter is NavigationPathItem)
			{
				e.CanExecute = CanNavigateBack(e.Parameter as NavigationPathItem);
			}
			else
			{
				e.CanExecute = CanNavigateBack();
			}
		}

		public void NavigateBack(NavigationPathItem navigationPathItem)
		{
			m_presenterContext.SearchContext.NavigationContext.NavigateBack(navigationPathItem);

			NotifyNewNavigationPath();
		}

		/// <summary>
		/// The item itself is not checked; going back is allowed whenever the path is below the top
		/// level (level not 0).
		/// </summary>
		public bool CanNavigateBack(NavigationPathItem navigationPathItem)
		{
			return m_presenterContext != null && m_presenterContext.SearchContext.NavigationContext.NavigationPath.NavigationLevel != 0 && !IsOrganizerBusy;
		}

		/// <summary>
		/// Does nothing at the top level, where there is no previous item.
		/// </summary>
		public void NavigateBack()
		{
			if (HasReachablePreviousNavigationPathItem)
			{
				NavigateBack(PreviousNavigationPathItem);
			}
		}

		public bool CanNavigateBack()
		{
			return HasReachablePreviousNavigationPathItem && CanNavigateBack(PreviousNavigationPathItem);
		}

		private bool HasReachablePreviousNavigationPathItem
		{
			get
			{
				return m_presenterContext != null && m_presenterContext.SearchContext.NavigationContext.NavigationPath.NavigationLevel > 0;
			}
		}

		/// <summary>
		/// The item one level up: at level 3 this returns NavigationPath[2]; at level 0 or without
		/// a context it is null.
		/// </summary>
		private NavigationPathItem PreviousNavigationPathItem
		{
			get
			{
				if (m_presenterContext != null && m_presenterContext.SearchContext.NavigationContext.NavigationPath.NavigationLevel > 0)
				{
					return m_presenterContext.SearchContext.NavigationContext.NavigationPath[m_presenterContext.SearchContext.NavigationContext.NavigationPath.NavigationLevel - 1];
				}

				return null;
			}
		}

		/// <summary>
		/// An empty header is returned at the top level so the back-button binding always gets a
		/// value.
		/// </summary>
		public NavigationHeader PreviousNavigationHeader
		{
			get
			{
				if (HasReachablePreviousNavigationPathItem)
				{
					return PreviousNavigationPathItem.NavigationHeader;
				}

				return new NavigationHeader();
			}
		}

		#endregion NavigateBack Command

		#region NavigateRoot Command

		public ICommand NavigateRootCommand
		{
			get { return OrganizerCommands.NavigateRootCommand; }
		}

		private void NavigateRoot_Execute(object sender, ExecutedRoutedEventArgs e)
		{
			// A null parameter is valid here and means "all videos".
			if (e.Parameter is NavigationTreeDefinition || e.Parameter == null)
			{
				NavigateRoot(e.Parameter as NavigationTreeDefinition);
			}
			else
			{
				throw new ArgumentException("Unsupported command parameter type for NavigateRoot_Execute in NavigationViewModel");
			}

			e.Handled = true;
		}

		private void NavigateRoot_CanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			if (e.Parameter is NavigationTreeDefinition || e.Parameter == null)
			{
				e.CanExecute = CanNavigateRoot(e.Parameter as NavigationTreeDefinition);
			}
			else
			{
				e.CanExecute = false;
			}
		}

		public void NavigateRoot(NavigationTreeDefinition navigationTreeDefinition) // null for AllVideos
		{
			// True when the requested tree is already current, or, for null, when no tree is
			// current; it decides between a reset and a refresh below.
			bool reset = IsCurrentNavigationTree(navigationTreeDefinition);

			if (navigationTreeDefinition != null)
			{
				UpdateCurrentNavigationTree(navigationTreeDefinition);

				var sourceNavigationHeader = NavigationHeader.CreateDefaultNavigationHeader(navigationTreeDefinition);

				// Already at level 0 of this tree with its default header, so only the group list
				// is refreshed.
				if (reset && m_presenterContext.SearchContext.NavigationContext.NavigationPath.NavigationLevel == 0 && m_presenterContext.SearchContext.NavigationContext.NavigationHeader.Equals(sourceNavigationHeader))
				{
					Refresh(); // Optimization: already at root
				}
				else
				{
					m_navigationGroupListerViewModel.ClearCache(); // Optimization: force a new fetch after the reset
					m_presenterContext.SearchContext.NavigationContext.ResetNavigationPath(sourceNavigationHeader);
					NotifyNewNavigationPath();
				}
			}
			else
			{
				// For "all videos", filters are cleared only when "all videos" was already
				// current, that is, on a second press.
				PresenterContext.ResetDocumentIsTarget(true);

				if (reset)
				{
					m_presenterContext.SearchContext.FilterContext.ClearAllFilter();
				}

				NavigateToAllVideos();
			}
		}

		public bool CanNavigateRoot(NavigationTreeDefinition navigationTreeDefinition)
		{
			if (m_presenterContext == null || IsOrganizerBusy)
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// Puts path and header back to an undefined source; NotifyNewNavigationPath still runs
		/// when no context is set.
		/// </summary>
		private void ResetNavigation()
		{
			if (m_presenterContext != null)
			{
				m_presenterContext.SearchContext.NavigationContext.ResetNavigationPathAndHeader(NavigationHeader.NavigationSourceEnum.Undefined, true);
			}
			NotifyNewNavigationPath(); // Root level
		}

		public bool IsCurrentNavigationTree(NavigationTreeDefinition navigationTreeDefinition)
		{
			if (navigationTreeDefinition != null)
			{
				return CurrentNavigationTree != null && CurrentNavigationTree == navigationTreeDefinition;
			}
			else
			{
				return CurrentNavigationTree == null;
			}
		}

		#endregion NavigateRoot Command
	}
}
