using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Input;
using Renmevik.Common;
using Renmevik.Library.Base;

namespace Renmevik.ViewModel.Session
{
	/// <summary>
	/// View model of a list of keywords that allows
	/// editing the content one-by-one.
	/// </summary>
	public class KeywordListManualEditViewModel: ViewModelBase, IKeywordListManualEditViewModel, IExpandable
	{
		/// <summary>
		/// Backing property for KeywordViewModelList
		/// </summary>
		private ObservableCollection<IKeywordManualEditViewModel> m_keywordViewModelList = 
			new ObservableCollection<IKeywordManualEditViewModel>();

		/// <summary>
		/// Keyword list associated with this viewmodel
		/// </summary>
		private KeywordList m_keywordList;

		/// <summary>
		/// Backing property for IsExpanded
		/// </summary>
		private bool m_isExpanded;

		/// <summary>
		/// Backing property for IsDirty
		/// </summary>
		private bool m_isDirty;


		/// <summary>
		/// Constructor
		/// </summary>
		public KeywordListManualEditViewModel()
		{
			InitCommandBindings();
		}

		/// <summary>
		/// Indicates whether editing is expanded or not.
		/// </summary>
		public bool IsExpanded
		{
			get { return m_isExpanded; }
			set
			{
				m_isExpanded = value;
				RaisePropertyChanged("IsExpanded");
				RaiseCanExecuteChanged(AddKeywordCommand);
				RaiseCanExecuteChanged(AddEmptyKeywordCommand);
				RaiseCanExecuteChanged(RemoveKeywordCommand);
			}
		}
		
		/// <summary>
		/// Edited keyword list in the expanded area
		/// </summary>
		public KeywordList KeywordList
		{
			get { return m_keywordList; }
			set
			{
				m_keywordList = value;
				IsDirty = false;
				UpdateKeywordViewModelList();

				RaisePropertyChanged("KeywordList");
				RaisePropertyChanged("KeywordViewModelList");
				RaiseCanExecuteChanged(AddKeywordCommand);
				RaiseCanExecuteChanged(AddEmptyKeywordCommand);
				RaiseCanExecuteChanged(RemoveKeywordCommand);
			}
		}

		/// <summary>
		/// Keyword view models for editing
		/// </summary>
		public ObservableCollection<IKeywordManualEditViewModel> KeywordViewModelList
		{
			get { return m_keywordViewModelList; }
		}

		/// <summary>
		/// Indicates whether the edited content differs from the original one.
		/// </summary>
		public bool IsDirty
		{
			get
			{
				if (m_keywordList == null)
				{
					return false;
				}

				// Dirty if the list itself changed by add or remove, or if any row's head or tail
				// was edited.
				if (m_isDirty)
				{
					return true;
				}

				foreach (IKeywordManualEditViewModel keywordViewModel in m_keywordViewModelList)
				{
					if (keywordViewModel.IsDirty)
					{
						return true;
					}
				}
				return false;
			}
			private set
			{
				m_isDirty = value;
				RaisePropertyChanged("IsDirty");
			}
		}
		
		/// <summary>
		/// Saves all the edited keywords to the corresponding keywordlist.
		/// </summary>
		public void SaveEditedContent()
		{
            // Requires KeywordList to be non-null. The original list is rebuilt from the rows in
            // row order.
            this.m_keywordList.Clear();
			foreach (IKeywordManualEditViewModel keywordViewModel in m_keywordViewModelList)
			{
			    // Each row writes its head and tail into its own Keyword first; rows left with no
			    // entries are then skipped.
			    keywordViewModel.SaveEditedContent();
			    Keyword editedKeyword = keywordViewModel.Keyword;
			    if (editedKeyword.Count <= 0) continue;

			    // The row's own Keyword object is added, so the list and the row share the same
			    // instance.
			    m_keywordList.Add(editedKeyword);
			}

			// Empty keywords are not added to the keywordlist, so the keyword view models
			// have to be refreshed in that case.
			if (m_keywordList.Count < m_keywordViewModelList.Count)
			{
				// Rebuilding drops the rows for empty keywords, so two rows with one left empty
				// end up as one row.
				UpdateKeywordViewModelList();
			}

			IsDirty = false;
		}
		#region AddEmptyKeyword command

		/// <summary>
		/// Response routed command
		/// </summary>
		public ICommand AddEmptyKeywordCommand { get { return PresenterCommands.AddEmptyKeywordCommand; } }

		/// <summary>
		/// Responds to the command AddEmptyKeyword
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void AddEmptyKeyword_Execute(object sender, System.Windows.Input.ExecutedRoutedEventArgs e)
		{
			AddEmptyKeyword();
			e.Handled = true;
		}

		/// <summary>
		/// Determines whether the command AddEmptyKeyword can execute
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void AddEmptyKeyword_CanExecute(object sender, System.Windows.Input.CanExecuteRoutedEventArgs e)
		{
			e.CanExecute = CanAddEmptyKeyword;
		}

		/// <summary>
		/// Adds an empty keyword to be filled to the (edited) keyword list.
		/// </summary>
		public void AddEmptyKeyword()
		{
			Keyword newKeyword = new Keyword();
			KeywordManualEditViewModel keywordViewModel = new KeywordManualEditViewModel(newKeyword);
			// Row dirty changes are forwarded so the list's IsDirty binding updates; RemoveKeyword
			// and UpdateKeywordViewModelList detach this handler.
			keywordViewModel.PropertyChanged += new PropertyChangedEventHandler(keywordViewModel_PropertyChanged);
			m_keywordViewModelList.Add(keywordViewModel);
			IsDirty = true;
			FocusProperty = "LastKeyword";
		}

		/// <summary>
		/// Checks whether an empty keyword line can be added to the (edited) keyword list.
		/// </summary>
		public bool CanAddEmptyKeyword
		{
			get
			{
				return IsExpanded   // editing is expanded
				       && m_keywordList != null;
			}
		}

		#endregion

		#region AddKeyword command

		/// <summary>
		/// Response routed command
		/// </summary>
		public ICommand AddKeywordCommand { get { return PresenterCommands.AddKeywordCommand; } }

		/// <summary>
		/// Responds to the command AddKeyword
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void AddKeyword_Execute(object sender, System.Windows.Input.ExecutedRoutedEventArgs e)
		{
			// This handler reads the sender rather than e.Parameter, unlike RemoveKeyword_Execute.
			AddKeyword(sender as Keyword);
			e.Handled = true;
		}

		/// <summary>
		/// Determines whether the command AddKeyword can execute
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void AddKeyword_CanExecute(object sender, System.Windows.Input.CanExecuteRoutedEventArgs e)
		{
			e.CanExecute = CanAddKeyword(sender as Keyword);
		}

		/// <summary>
		/// Adds a keyword to the (edited) keyword list.
		/// </summary>
		/// <param name="keyword"></param>
		public void AddKeyword(Keyword keyword)
		{
			// Only marks the view model dirty; the keyword argument is not added to any list.
			IsDirty = true;
		}

		/// <summary>
		/// Checks whether a keyword can be added to the (edited) keyword list.
		/// </summary>
		/// <param name="keyword">
		/// Keyword to add.
		/// </param>
		public bool CanAddKeyword(Keyword keyword)
		{
			return IsExpanded;
		}

		#endregion

		#region RemoveKeyword command

		/// <summary>
		/// Response routed command
		/// </summary>
		public ICommand RemoveKeywordCommand { get { return PresenterCommands.RemoveKeywordCommand; } }

		/// <summary>
		/// Responds to the command RemoveKeyword
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void RemoveKeyword_Execute(object sender, System.Windows.Input.ExecutedRoutedEventArgs e)
		{
			RemoveKeyword(e.Parameter as IKeywordManualEditViewModel);
			e.Handled = true;
		}

		/// <summary>
		/// Determines whether the command RemoveKeyword can execute
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void RemoveKeyword_CanExecute(object sender, System.Windows.Input.CanExecuteRoutedEventArgs e)
		{
			e.CanExecute = CanRemoveKeyword(e.Parameter as IKeywordManualEditViewModel);
		}

		/// <summary>
		/// Removes a keyword from the (edited) keyword list.
		/// </summary>
		/// <param name="keywordViewModel"></param>
		public void RemoveKeyword(IKeywordManualEditViewModel keywordViewModel)
		{
			// Detaching first keeps the removed row from raising IsDirty on this view model; a
			// null argument throws here.
			keywordViewModel.PropertyChanged -= keywordViewModel_PropertyChanged;
			m_keywordViewModelList.Remove(keywordViewModel);
			IsDirty = true;
		}

		/// <summary>
		/// Checks whether a keyword can be removed from the (edited) keyword list.
		/// </summary>
		/// <param name="keywordViewModel">
		/// Keyword view model to remove.
		/// </param>
		public bool CanRemoveKeyword(IKeywordManualEditViewModel keywordViewModel)
		{
			return IsExpanded && keywordViewModel != null;
		}

		#endregion


		/// <summary>
		/// Add command bindings
		/// </summary>
		private void InitCommandBindings()
		{
			AddLocalCommandBinding(PresenterCommands.AddEmptyKeywordCommand, AddEmptyKeyword_Execute, AddEmptyKeyword_CanExecute);
			AddLocalCommandBinding(PresenterCommands.AddKeywordCommand, AddKeyword_Execute, AddKeyword_CanExecute);
			AddLocalCommandBinding(PresenterCommands.RemoveKeywordCommand, RemoveKeyword_Execute, RemoveKeyword_CanExecute);
		}

		/// <summary>
		/// Updates the keyword view model list based on the keyword list
		/// </summary>
		private void UpdateKeywordViewModelList()
		{
            // Handlers of the old rows are detached before clearing so discarded rows stop
            // notifying this view model.
            foreach (IKeywordManualEditViewModel keywordViewModel in this.m_keywordViewModelList)
            {
                keywordViewModel.PropertyChanged -= keywordViewModel_PropertyChanged;
            }
			m_keywordViewModelList.Clear();
			if (m_keywordList != null)
			{
				foreach (Keyword keyword in m_keywordList)
				{
					// Rows wrap the list's own Keyword instances, so saving a row writes straight
					// into that keyword.
					KeywordManualEditViewModel keywordViewModel = new KeywordManualEditViewModel(keyword);
                    keywordViewModel.PropertyChanged += keywordViewModel_PropertyChanged;
					m_keywordViewModelList.Add(keywordViewModel);
				}
			}
		}


        private void keywordViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Relays a row's IsDirty change as this list's IsDirty, whose getter then checks all
            // rows again.
            if (BindableObject.IsProperty(sender, e, "IsDirty"))
            {
                RaisePropertyChanged("IsDirty");
            }
        }
	}
}
