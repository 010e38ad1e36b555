/*
 * Declares editing of a keyword list as one row view model per keyword, listed in
 * KeywordViewModelList. A row can be added empty or from a given Keyword, and removal takes a row
 * view model. Each action pairs a command with a method and a Can test, and IsDirty sits beside
 * SaveEditedContent.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Input;
using Renmevik.Library.Base;

namespace Renmevik.ViewModel.Session
{
    /// <summary>
    /// Edits a keyword list by typing keywords.
    /// </summary>
    public interface IKeywordListManualEditViewModel : INotifyPropertyChanged
    {
        bool IsExpanded { get; set; }
        KeywordList KeywordList { get; set; }
        ObservableCollection<IKeywordManualEditViewModel> KeywordViewModelList { get; }
        bool IsDirty { get; }
        void SaveEditedContent();
        ICommand AddEmptyKeywordCommand { get; }
        void AddEmptyKeyword();
        bool CanAddEmptyKeyword { get; }
        ICommand AddKeywordCommand { get; }
        void AddKeyword(Keyword keyword);
        bool CanAddKeyword(Keyword keyword);
        ICommand RemoveKeywordCommand { get; }
        void RemoveKeyword(IKeywordManualEditViewModel keywordViewModel);
        bool CanRemoveKeyword(IKeywordManualEditViewModel keywordViewModel);
    }
}
