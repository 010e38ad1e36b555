/*
 * Declares editing of a keyword list fed by drag and drop or by a single typed keyword. Each edit
 * action comes as a command, a method and a Can test taking the same Keyword, so a view can bind
 * the command while code calls the method. The typed keyword is given as ManualKeywordText and
 * exposed as ManualKeyword, with visibility and focus flags for its text box.
 */
using System.ComponentModel;
using System.Windows.Input;
using Renmevik.Library.Base;

namespace Renmevik.ViewModel.Session
{
    /// <summary>
    /// Edits a keyword list by dropping keywords on it or typing one.
    /// </summary>
    public interface IKeywordListDragDropEditViewModel : INotifyPropertyChanged
    {
        bool IsExpanded { get; set; }
        KeywordList KeywordList { get; set; }
        KeywordList KeywordViewModelList { get; }
        bool IsDirty { get; }
        bool IsDropTargetVisible { get; }
        bool CanDefineKeywords { get; set; }
        bool IsDropTargetOrAddKeywordLinkVisible { get; }
        bool IsManualKeywordTextBoxVisible { get; }
        Keyword ManualKeyword { get; }
        string ManualKeywordText { get; set; }
        bool HasManualKeywordTextHint { get; }
        bool IsManualKeywordTextBoxFocused { get; set; }
        void SaveEditedContent();
        ICommand AddKeywordCommand { get; }
        void AddKeyword(Keyword keyword);
        bool CanAddKeyword(Keyword keyword);
        ICommand RemoveKeywordCommand { get; }
        void RemoveKeyword(Keyword keyword);
        bool CanRemoveKeyword(Keyword keyword);
    }
}
