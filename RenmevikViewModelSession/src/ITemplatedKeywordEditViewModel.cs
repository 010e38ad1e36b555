/*
 * Declares the editor for the values of one templated keyword, with its category, its template and
 * suggested values. Values change through AddValue and RemoveValue, HasValue and IsValid describe
 * the current values, and SetRestorePoint pairs with Restore.
 */
using System.ComponentModel;
using Renmevik.Library.Base;

namespace Renmevik.ViewModel.Session
{
    /// <summary>
    /// Edits the values of one templated keyword.
    /// </summary>
    public interface ITemplatedKeywordEditViewModel : INotifyPropertyChanged
    {
        string Category { get; }
        IKeywordTemplateViewModel Template { get; }
        KeywordList Keyword { get; }
        bool HasValue { get; }
        bool IsValid { get; }
        string[] Values { get; }
        void AddValue(string value);
        void RemoveValue(string value);
        string[] SuggestedValues { get; }
        void SetRestorePoint();
        void Restore();
    }
}
