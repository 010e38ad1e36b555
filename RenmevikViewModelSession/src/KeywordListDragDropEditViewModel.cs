using System.Windows.Input;
using Renmevik.Common;
using Renmevik.Library.Base;
using Renmevik.ViewModel.Session;

namespace Renmevik.ViewModel.Session
{
	/// <summary>
	/// View model of a list of keywords that allows
	/// editing the content via drag-and-drop.
	/// </summary>
	public class KeywordListDragDropEditViewModel: ViewModelBase, IKeywordListDragDropEditViewModel, IExpandable
	{
		/// <summary>
		/// View model for the keywords
		/// </summary>
		private KeywordList m_keywordViewModelList = new KeywordList();

		/// <summary>
		/// Keyword list associated with this view model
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
		/// Backing property for IsDropTargetVisible
		/// </summary>
		private bool m_isDropTargetVisible;

		/// <summary>
		/// Backing property for CanDefineKeywords
		/// </summary>
		private bool m_canDefineKeywords;

		/// <summary>
		/// Keyword that can be added using the keyword text box.
		/// </summary>
		private Keyword m_manualKeyword;

		/// <summary>
		/// Backing property for ManualKeywordText
		/// </summary>
		private string m_manualKeywordText;

		/// <summary>
		/// Backing property for IsManualKeywordTextBoxFocused
		/// </summary>
		private bool m_isManualKeywordTextBoxFocused;

		/// <summary>
		/// Constructor
		/// </summary>
		public KeywordListDragDropEditViewModel()
		{
			m_manualKeywordText = string.Empty;
			// ManualKeyword is this one instance for the whole lifetime; ManualKeywordText clears
			// and refills it instead of replacing it.
			m_manualKeyword = new Keyword();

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
				// A new list discards any unsaved edits of the previous one, so dirty state is
				// reset before the working copy is rebuilt.
				IsDirty = false;
				UpdateKeywordViewModelList();

				RaisePropertyChanged("KeywordList");
				RaisePropertyChanged("KeywordViewModelList");
				RaiseCanExecuteChanged(AddKeywordCommand);
				RaiseCanExecuteChanged(RemoveKeywordCommand);
				// The filter command is refreshed here too because its availability depends on the
				// assigned list.
				RaiseCanExecuteChanged(PresenterCommands.FilterKeywordCommand);
			}
		}

		/// <summary>
		/// Keyword view models
		/// </summary>
		public KeywordList KeywordViewModelList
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
				// With no list assigned nothing can be saved, so the view model reports clean even
				// after edits set m_isDirty.
				if (m_keywordList == null)
				{
					return false;
				}

				return m_isDirty;
			}
			private set
			{
				m_isDirty = value;
				RaisePropertyChanged("IsDirty");
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether the 
		/// drop target (add keyword via drag and drop) is visible.
		/// </summary>
		public bool IsDropTargetVisible
		{
			get { return m_isDropTargetVisible; }
			set
			{
				m_isDropTargetVisible = value;
				RaisePropertyChanged("IsDropTargetVisible");
				RaisePropertyChanged("IsDropTargetOrAddKeywordLinkVisible");
				RaisePropertyChanged("IsManualKeywordTextBoxVisible");
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether the 
		/// manual keyword text box is visible.
		/// </summary>
		public bool CanDefineKeywords
		{
			get { return m_canDefineKeywords; }
			set
			{
				m_canDefineKeywords = value;
				RaisePropertyChanged("CanDefineKeywords"); // required for XAML
				RaisePropertyChanged("IsDropTargetOrAddKeywordLinkVisible");
				RaisePropertyChanged("IsManualKeywordTextBoxVisible");
			}
		}

		/// <summary>
		/// Special setting used for the Open Filter dialog. The link is greyed out when
		/// it is shown. It is always visible then.
		/// </summary>
		public bool IsDropTargetOrAddKeywordLinkVisible
		{
			// Visible when the drop target is shown or when keywords cannot be defined at all; it
			// is the complement of IsManualKeywordTextBoxVisible.
			get { return IsDropTargetVisible || !CanDefineKeywords; }
		}

		/// <summary>
		/// Indicates whether the manual keyword text box is visible.
		/// </summary>
		public bool IsManualKeywordTextBoxVisible
		{
			get { return !IsDropTargetVisible && CanDefineKeywords; }
		}

		/// <summary>
		/// Gets the keyword that can be added using the keyword text box.
		/// </summary>
		public Keyword ManualKeyword
		{
			get { return m_manualKeyword; }
		}

		/// <summary>
		/// Text from the manual keyword text box.
		/// </summary>
		public string ManualKeywordText
		{
			get { return m_manualKeywordText; }
			set
			{
				m_manualKeywordText = value;

				// Empty or null text leaves ManualKeyword with no entries, which CanAddKeyword
				// rejects.
				m_manualKeyword.Clear();
				if (!string.IsNullOrEmpty(m_manualKeywordText))
				{
					m_manualKeyword.Add(m_manualKeywordText);
				}

				RaisePropertyChanged("ManualKeywordText");
				RaisePropertyChanged("ManualKeyword");
				RaisePropertyChanged("HasManualKeywordTextHint");
				RaiseCanExecuteChanged(AddKeywordCommand);
			}
		}

		/// <summary>
		/// Indicates whether the manual keyword text box has the
		/// text hint (Keyword...").
		/// </summary>
		public bool HasManualKeywordTextHint
		{
			get { return !IsManualKeywordTextBoxFocused && string.IsNullOrEmpty(ManualKeywordText); }
		}

		/// <summary>
		/// Indicates whether the manual keyword text box has focus.
		/// </summary>
		public bool IsManualKeywordTextBoxFocused
		{
			get { return m_isManualKeywordTextBoxFocused; }
			set
			{
				m_isManualKeywordTextBoxFocused = value;
				RaisePropertyChanged("HasManualKeywordTextHint");
			}
		}

		/// <summary>
		/// Tells the view model to save the edited content to the corresponding keyword list.
		/// </summary>
		public void SaveEditedContent()
		{
			// Requires KeywordList to be non-null; the edited copy is written into the original
			// list only here.
			m_keywordViewModelList.DeepCopyTo(m_keywordList);
			IsDirty = false;
		}

		#region AddKeyword command

		/// <summary>
		/// Response routed command
		/// </summary>
		public ICommand AddKeywordCommand { get { return PresenterCommands.AddKeywordCommand; } }

		/// <summary>
		/// Responds to the command InsertKeyword
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void AddKeyword_Execute(object sender, System.Windows.Input.ExecutedRoutedEventArgs e)
		{
			// A parameter that is not a Keyword becomes null and is ignored by the CanAddKeyword
			// check.
			AddKeyword(e.Parameter as Keyword);
			e.Handled = true;
		}

		/// <summary>
		/// Determines whether the command InsertKeyword can execute
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void AddKeyword_CanExecute(object sender, System.Windows.Input.CanExecuteRoutedEventArgs e)
		{
			e.CanExecute = CanAddKeyword(e.Parameter as Keyword);
		}

		/// <summary>
		/// Adds a copy of the given keyword to the (edited) keyword list.
		/// </summary>
		/// <param name="keyword">
		/// Keyword to add
		/// </param>
		public void AddKeyword(Keyword keyword)
		{
			if (CanAddKeyword(keyword))
			{
				Keyword copyKeyword = new Keyword();
				// A deep copy is stored, so later edits to the source keyword, for example
				// ManualKeyword being cleared on the next line, do not change the list entry.
				keyword.DeepCopyTo(copyKeyword);
				m_keywordViewModelList.Add(copyKeyword);
				// Clearing the text empties ManualKeyword, which is the keyword just copied when
				// it came from the text box.
				ManualKeywordText = string.Empty;
				IsDirty = true;
				FocusProperty = "LastKeyword";
			}
		}

		/// <summary>
		/// Checks whether a keyword can be added to the (edited) keyword list.
		/// </summary>
		/// <param name="keyword">
		/// Keyword to add
		/// </param>
		public bool CanAddKeyword(Keyword keyword)
		{
			return IsExpanded	// editing is expanded
				&& keyword != null
				&& keyword.Count > 0	// keyword has content
				&& !m_keywordViewModelList.ContainsSameValue(keyword); // keyword not already in list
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
			RemoveKeyword(e.Parameter as Keyword);
			e.Handled = true;
		}

		/// <summary>
		/// Determines whether the command RemoveKeyword can execute
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void RemoveKeyword_CanExecute(object sender, System.Windows.Input.CanExecuteRoutedEventArgs e)
		{
			e.CanExecute = CanRemoveKeyword(e.Parameter as Keyword);
		}

		/// <summary>
		/// Removes a keyword from the (edited) keyword list.
		/// </summary>
		/// <param name="keyword"></param>
		public void RemoveKeyword(Keyword keyword)
		{
			// Removing is allowed whenever editing is expanded; a keyword not in the list still
			// marks the view model dirty.
			m_keywordViewModelList.Remove(keyword);

			IsDirty = true;
			RaiseCanExecuteChanged(AddKeywordCommand);
		}

		/// <summary>
		/// Checks whether a keyword can be removed from the (edited) keyword list.
		/// </summary>
		/// <param name="keyword">
		/// Keyword to remove
		/// </param>
		public bool CanRemoveKeyword(Keyword keyword)
		{
			return IsExpanded;
		}

		#endregion

		/// <summary>
		/// Add command bindings
		/// </summary>
		private void InitCommandBindings()
		{
			AddLocalCommandBinding(PresenterCommands.AddKeywordCommand, AddKeyword_Execute, AddKeyword_CanExecute);
			AddLocalCommandBinding(PresenterCommands.RemoveKeywordCommand, RemoveKeyword_Execute, RemoveKeyword_CanExecute);
		}

		/// <summary>
		/// Updates the keyword view model list based on the keyword list
		/// </summary>
		private void UpdateKeywordViewModelList()
		{
			m_keywordViewModelList.Clear();
			if (m_keywordList != null)
			{
				// The working list holds deep copies, so edits stay out of the original list until
				// SaveEditedContent.
				m_keywordList.DeepCopyTo(m_keywordViewModelList);
			}
		}
	}
}
