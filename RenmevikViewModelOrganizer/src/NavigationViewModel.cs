/*
 * Drives browsing of the video library through navigation trees and keeps the organizer's
 * navigation state in step with the shared presenter context. The constructor builds a group
 * lister with paging and binds the commands globally; most members need Init to have stored the
 * presenter context first, since several read it without a null check. Init also subscribes to
 * changes in navigation settings, the navigation manager and the freeze manager; those handlers
 * rebuild the tree index list, re-mark the current tree or re-query command states. Layout changes
 * set the page size, the page index list size and the list layout of the lister.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using Renmevik.Common;
using Renmevik.Library.Base;
using Renmevik.Library.Common;
using Renmevik.Model.Presenter;
using Renmevik.Model.Session;
using Renmevik.Reporter;
using Renmevik.ViewModel.Organizer.Resources;
using Renmevik.ViewModel.Presenter;
using Renmevik.ViewModel.Session;

namespace Renmevik.ViewModel.Organizer
{
	public partial class NavigationViewModel : OrganizerModuleViewModel, INavigationViewModel
	{
		private const int NAVIGATIONGROUP_PER_PAGE_LARGE_LAYOUT = 59;	// same as PresenterItem
		private const int NAVIGATIONGROUP_PER_PAGE_SMALL_LAYOUT = 59;	// same as PresenterItem
		private const int PAGE_INDEX_COUNT_LARGE_LAYOUT = 10;
		private const int PAGE_INDEX_COUNT_SMALL_LAYOUT = 3;		// should only display 3 items for small layout
		private const int FreezeContextAboveMediaManager = 2137615;

		private NavigationGroupListerViewModel m_navigationGroupListerViewModel;
		private ObservableCollection<NavigationTreeDefinitionViewModel> m_navigationTreeIndexList;
		private IPresenterContext m_presenterContext;
		private IPresenterItemCounterViewModel m_presenterItemCounterViewModel;

		#region Ctors

		/// <summary>
		/// The session view model is passed to the lister unchecked; only the item counter is
		/// required.
		/// </summary>
		public NavigationViewModel(IPresenterItemCounterViewModel presenterItemCounterViewModel, IOrganizerSessionViewModel organizerSessionViewModel)
		{
			if (presenterItemCounterViewModel == null)
			{
				throw new ArgumentException("Cannot created a NavigationViewModel with null IPresenterItemCounterViewModel");
			}

			m_presenterItemCounterViewModel = presenterItemCounterViewModel;

			m_navigationGroupListerViewModel = new NavigationGroupListerViewModel(m_presenterItemCounterViewModel, organizerSessionViewModel);
			// Paging starts with the large-layout page size; DisplayOrganizerModuleLayout adjusts
			// it later.
			m_navigationGroupListerViewModel.PagingViewModel = new PagingViewModel(m_navigationGroupListerViewModel, NAVIGATIONGROUP_PER_PAGE_LARGE_LAYOUT)	// same as PresenterItem
			{
				IsFrozen = m_navigationGroupListerViewModel.IsFrozen
			};

			InitCommandBindings();
		}

		/// <summary>
		/// Clears the current tree first, so the reset and the refreshed buttons see the "all
		/// videos" state.
		/// </summary>
		public void NavigateToAllVideos()
		{
			UpdateCurrentNavigationTree(null);
			ResetNavigation();
		}

		/// <summary>
		/// Before Init this does nothing, because there is no context to read the default tree
		/// from.
		/// </summary>
		public void NavigateToDefault()
		{
			if (m_presenterContext != null)
			{
				NavigateRoot(m_presenterContext.NavigationManager.NavigationSettings.DefaultNavigationTreeDefinition);
			}
		}

		#endregion Ctors

		#region INavigationTreeIndexer Members

		public ObservableCollection<NavigationTreeDefinitionViewModel> NavigationTreeIndexList
		{
			get
			{
				return m_navigationTreeIndexList;
			}
			// Assigning a new list re-marks which entry is current, so every rebuilt list starts
			// with correct flags.
			private set
			{
				m_navigationTreeIndexList = value;
				RaisePropertyChanged("NavigationTreeIndexList");

				UpdateNavigationTreeIndexListCurrentNavigationTree();
			}
		}

		/// <summary>
		/// Reads the context directly, so it may only be used after Init.
		/// </summary>
		public bool IsRetrievingNavigationTreeIndexList
		{
			get
			{
				return m_presenterContext.NavigationManager.NavigationSettings.IsRetrievingNavigationDefinitionTreeList;
			}
		}

		/// <summary>
		/// Builds a fresh list rather than editing the old one; with no context or no tree
		/// definitions the list is empty.
		/// </summary>
		private void UpdateNavigationTreeIndexList()
		{
			var navigationTreeDefinitionList = new ObservableCollection<NavigationTreeDefinitionViewModel>();

			if (m_presenterContext != null && m_presenterContext.NavigationManager.NavigationSettings.HasNavigationTreeDefinitionList)
			{
				// The "all videos" entry always comes first, before one entry per tree definition.
				navigationTreeDefinitionList.Add(new NavigationTreeDefinitionRootViewModel(OrganizerViewModelStrings.IDS_NAVIGATION_ALL_VIDEOS, NavigateRootCommand));

				foreach (var navigationTreeDefinition in m_presenterContext.NavigationManager.NavigationSettings.NavigationTreeDefinitionList)
				{
					navigationTreeDefinitionList.Add(new NavigationTreeDefinitionViewModel(navigationTreeDefinition, NavigateRootCommand));
				}
			}

			NavigationTreeIndexList = navigationTreeDefinitionList;
		}

		private void UpdateNavigationTreeIndexListCurrentNavigationTree()
		{
			if (m_navigationTreeIndexList != null)
			{
				foreach (var navigationTreeDefinitionViewModel in m_navigationTreeIndexList)
				{
					navigationTreeDefinitionViewModel.IsCurrentNavigationTree = IsCurrentNavigationTree(navigationTreeDefinitionViewModel.NavigationTreeDefinition);
				}
			}
		}

		public NavigationTreeDefinition CurrentNavigationTree
		{
			get
			{
				if (m_presenterContext == null)
				{
					return null;
				}

				return m_presenterContext.NavigationManager.CurrentNavigationTree;
			}
		}

		/// <summary>
		/// When both the requested and the stored tree are null nothing changes, so no redundant
		/// notifications are raised; a non-null request needs Init to have run.
		/// </summary>
		private void UpdateCurrentNavigationTree(NavigationTreeDefinition navigationTree)
		{
			if (navigationTree != null || m_presenterContext.NavigationManager.CurrentNavigationTree != null)
			{
				m_presenterContext.NavigationManager.CurrentNavigationTree = navigationTree;
				RaisePropertyChanged("CurrentNavigationTree");

				UpdateNavigationTreeIndexListCurrentNavigationTree();
			}
		}

		private void NotifyNewNavigationPath()
		{
			RaiseCanExecuteChanged(NavigateRootCommand); // Update "Show all videos" button
			RaisePropertyChanged("PreviousNavigationHeader"); // Update the "back" navigation button
		}

		#endregion INavigationTreeIndexer Members

		#region INavigationViewModel Members

		/// <summary>
		/// Binding Help!!! Would have expect "NavigationContext.NavigationGroupListerViewModel" bindings to be possible but it is not...						
		/// </summary>
		public INavigationGroupListerViewModel NavigationGroupListerViewModel
		{
			get
			{
				return m_navigationGroupListerViewModel;
			}
		}

		/// <summary>
		/// Binding Help!!! Would have expect "NavigationContext.PresenterContext" bindings to be possible but it is not...						
		/// </summary>
		public NavigationContext NavigationContext
		{
			get
			{
				if (m_presenterContext == null)
				{
					return null;
				}

				return m_presenterContext.SearchContext.NavigationContext;
			}
		}

		/// <summary>
		/// Binding Help!!! Would have expect  "NavigationGroupListerViewModel.m_navigationGroupListDataRetriever.PresenterContext" bindings to be possible but it is not...						
		/// </summary>
		public IPresenterContext PresenterContext
		{
			get
			{
				return m_presenterContext;
			}
		}

		#endregion INavigationViewModel Members

		#region IActivatableViewModel Members

		/// <summary>
		/// Order matters: the context is stored before the layout and index list are set up, since
		/// UpdateNavigationTreeIndexList yields an empty list without it, and the lister is
		/// initialised before the event handlers are attached.
		/// </summary>
		public override void Init(OrganizerInitParams organizerInitParams)
		{
			if (organizerInitParams.PresenterContext == null)
			{
				throw new ArgumentNullException("Cannot Init with null PresenterContext in NavigationViewModel");
			}

			if (organizerInitParams.PresenterContext.LibraryDataRetrieverFactory == null)
			{
				throw new ArgumentNullException("Cannot Init with null LibraryDataRetrieverFactory in NavigationViewModel");
			}

			m_presenterContext = organizerInitParams.PresenterContext;
			DisplayOrganizerModuleLayout(OrganizerModuleLayout); // No OrganizerModuleLayout configuration available at constructor
			UpdateNavigationTreeIndexList();

			m_navigationGroupListerViewModel.InitNavigationGroupListDataRetriever(organizerInitParams.PresenterContext.LibraryDataRetrieverFactory.CreateNavigationGroupListDataRetriever());
			m_navigationGroupListerViewModel.InitPresenterContext(m_presenterContext);

			RegisterNavigationTreeDefinitionListChange();
			RegisterFreezeContextPropertyChange();
		}

		protected void RegisterNavigationTreeDefinitionListChange()
		{
			if (m_presenterContext != null)
			{
				m_presenterContext.NavigationManager.NavigationSettings.PropertyChanged += NavigationSettings_PropertyChanged;
				m_presenterContext.NavigationManager.PropertyChanged += NavigationManager_PropertyChanged;
			}
		}

		/// <summary>
		/// Keeps the index list flags right when the current tree is changed through the manager
		/// directly.
		/// </summary>
		void NavigationManager_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (BindableObject.IsProperty(sender, e, "CurrentNavigationTree"))
			{
				UpdateNavigationTreeIndexListCurrentNavigationTree();
			}
		}

		/// <summary>
		/// A new set of tree definitions rebuilds the index and returns navigation to the top
		/// level, since the old path may belong to a tree that no longer exists.
		/// </summary>
		void NavigationSettings_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (BindableObject.IsProperty(sender, e, "NavigationTreeDefinitionList"))
			{
				UpdateNavigationTreeIndexList();
				ResetNavigation();
			}
			else if (BindableObject.IsProperty(sender, e, "IsRetrievingNavigationDefinitionTreeList"))
			{
				RaisePropertyChanged("IsRetrievingNavigationTreeIndexList");
			}
		}


		#endregion IActivatableViewModel Members

		#region IRefreshableViewModel Members

		public void Refresh()
		{
			m_navigationGroupListerViewModel.Refresh();
		}

		public bool CanRefresh
		{
			get { return m_navigationGroupListerViewModel.CanRefresh; }
		}

		#endregion

		#region Helper Methods

		/// <summary>
		/// Header for the level below the current one. Example: in a three-level tree at level 0
		/// the next level is 1, and a non-empty Levels[1] gives the header; at level 2 the next
		/// index 3 is out of range, so a header built from the last level's search source is used.
		/// Without a tree the source is undefined.
		/// </summary>
		private NavigationHeader NextNavigationTreeHeader
		{
			get
			{
				if (CurrentNavigationTree != null && m_presenterContext != null)
				{
					int nextNavigationLevel = m_presenterContext.SearchContext.NavigationContext.NavigationPath.NavigationLevel + 1;

					if (CurrentNavigationTree.Levels.Count > nextNavigationLevel && CurrentNavigationTree.Levels[nextNavigationLevel].Level != null && !CurrentNavigationTree.Levels[nextNavigationLevel].Level.IsEmpty)
					{
						return new NavigationHeader(CurrentNavigationTree.Levels[nextNavigationLevel]);
					}
					else if (CurrentNavigationTree.Levels.Count > 0)
					{
						return new NavigationHeader(NavigationHeader.CreateNavigationSource(CurrentNavigationTree.Levels[CurrentNavigationTree.Levels.Count - 1].SearchSource));
					}
				}

				return new NavigationHeader(NavigationHeader.NavigationSourceEnum.Undefined);
			}
		}

		/// <summary>
		/// Works on a deep copy, so the live path is unchanged; at level 1 the copy gains a second
		/// item made of the current header and the group's topic.
		/// </summary>
		private NavigationPath GetNextNavigationPath(NavigationGroupViewModel nextNavigationGroup)
		{
			var navigationPath = new NavigationPath();
			m_presenterContext.SearchContext.NavigationContext.NavigationPath.DeepCopyTo(navigationPath);
			navigationPath.Add(new NavigationPathItem(m_presenterContext.SearchContext.NavigationContext.NavigationHeader, nextNavigationGroup.GroupTopic));

			return navigationPath;
		}

		#endregion Helper Methods

		#region INavigationTreeIndexer Members

		/// <summary>
		/// Applies a stored navigation context by picking the first most compatible tree
		/// definition, switching to it if needed, and adapting the context to that tree. Returns
		/// false and falls back to "all videos" when the context is null, has no navigation or
		/// matches no tree. It needs Init to have run.
		/// </summary>
		public bool LoadNavigationContext(NavigationContext navigationContextToLoad)
		{
			if (navigationContextToLoad != null && navigationContextToLoad.HasNavigation)
			{
				var mostCompatibleNavigationTreeDefinition = NavigationContextLoader.FindFirstMostCompatibleNavigationTreeDefinition(navigationContextToLoad, null, m_presenterContext.NavigationManager.NavigationSettings.NavigationTreeDefinitionList);

				if (mostCompatibleNavigationTreeDefinition != null)
				{
					if (CurrentNavigationTree != mostCompatibleNavigationTreeDefinition)
					{
						UpdateCurrentNavigationTree(mostCompatibleNavigationTreeDefinition);
					}

					var compatibleNavigationContextToLoad = NavigationContextLoader.BuildCompatibleNavigationContext(mostCompatibleNavigationTreeDefinition, navigationContextToLoad);

					m_presenterContext.SearchContext.NavigationContext.UpdateNavigationPathAndHeader(compatibleNavigationContextToLoad);

					NotifyNewNavigationPath();

					return true;
				}
			}

			ResetNavigation();
			UpdateCurrentNavigationTree(null);
			return false;
		}

		#endregion

		/// <summary>
		/// The Config helpers read OrganizerModuleLayout rather than the parameter, so they run
		/// after the base call.
		/// </summary>
		public override void DisplayOrganizerModuleLayout(OrganizerModuleLayoutEnum organizerModuleLayout)
		{
			base.DisplayOrganizerModuleLayout(organizerModuleLayout);

			ConfigNavigationGroupNumberPerPage();
			ConfigNavigationGroupListLayout();
			ConfigPageIndexListMaxSize();
		}

		#region IActivatableViewModel Members

		public override bool IsActivated
		{
			get
			{
				return m_navigationGroupListerViewModel.IsActivated;
			}
		}

		public override void Activate(bool isActive)
		{
			m_navigationGroupListerViewModel.Activate(isActive);
		}

		#endregion

		/// <summary>
		/// Small layout uses the small-layout count, any other layout the large one;
		/// ChangeItemPerPage is called only when the count differs.
		/// </summary>
		private void ConfigNavigationGroupNumberPerPage()
		{
			if (m_navigationGroupListerViewModel.PagingViewModel != null)
			{
				int numberPerPage = OrganizerModuleLayout == OrganizerModuleLayoutEnum.Small ? NAVIGATIONGROUP_PER_PAGE_SMALL_LAYOUT : NAVIGATIONGROUP_PER_PAGE_LARGE_LAYOUT;

				if (m_navigationGroupListerViewModel.PagingViewModel.ItemPerPage != numberPerPage)
				{
					m_navigationGroupListerViewModel.PagingViewModel.ChangeItemPerPage(numberPerPage);
				}
			}
		}

		/// <summary>
		/// Small layout shows 3 page indexes, every other layout 10; the property is written only
		/// when it differs.
		/// </summary>
		private void ConfigPageIndexListMaxSize()
		{
			if (m_navigationGroupListerViewModel.PagingViewModel != null)
			{
				int congfigPageIndexListMaxSize = OrganizerModuleLayout == OrganizerModuleLayoutEnum.Small ? PAGE_INDEX_COUNT_SMALL_LAYOUT : PAGE_INDEX_COUNT_LARGE_LAYOUT;

				if (m_navigationGroupListerViewModel.PagingViewModel.PageIndexListMaxSize != congfigPageIndexListMaxSize)
				{
					m_navigationGroupListerViewModel.PagingViewModel.PageIndexListMaxSize = congfigPageIndexListMaxSize;
				}
			}
		}

		/// <summary>
		/// Small layout maps to MiniList, any other layout to Block; the lister may refuse a
		/// layout, and then the current one stays.
		/// </summary>
		private void ConfigNavigationGroupListLayout()
		{
			var contentListLayout = OrganizerModuleLayout == OrganizerModuleLayoutEnum.Small ? ContentListLayoutEnum.MiniList : ContentListLayoutEnum.Block;

			if (m_navigationGroupListerViewModel.CanDisplayContentListLayout(contentListLayout))
			{
				m_navigationGroupListerViewModel.DisplayContentListLayout(contentListLayout);
			}
		}

		/// <summary>
		/// Busy means the freeze manager reports at least one freeze context for
		/// FreezeContextAboveMediaManager; without a context it is never busy.
		/// </summary>
		private bool IsOrganizerBusy
		{
			get
			{
				return m_presenterContext != null && m_presenterContext.FreezeManager.HasAtLeastOneFreezeContext(FreezeContextAboveMediaManager);
			}
		}

		private void RegisterFreezeContextPropertyChange()
		{
			if (m_presenterContext != null)
			{
				m_presenterContext.FreezeManager.FreezeContextChanged += OnFreezeContextChanged;
			}
		}

		private void OnFreezeContextChanged(object sender, FreezeContextChangedArgs e)
		{
			if (e != null && e.IsRelatedTo(FreezeContextAboveMediaManager))
			{
				// Forward, back and root commands are re-queried because all depend on IsOrganizerBusy.
				RaiseCanExecuteChanged(NavigateForwardCommand);
				RaiseCanExecuteChanged(NavigateBackCommand, true);
				RaiseCanExecuteChanged(NavigateRootCommand);
			}
		}

		/// <summary>
		/// Global bindings route the shared OrganizerCommands to this instance's handlers, so views
		/// can invoke them without a direct reference.
		/// </summary>
		private void InitCommandBindings()
		{
			AddGlobalCommandBinding(NavigateForwardCommand, NavigateForward_Execute, NavigateForward_CanExecute);
			AddGlobalCommandBinding(NavigateBackCommand, NavigateBack_Execute, NavigateBack_CanExecute);
			AddGlobalCommandBinding(NavigateRootCommand, NavigateRoot_Execute, NavigateRoot_CanExecute);
		}
	}
}
