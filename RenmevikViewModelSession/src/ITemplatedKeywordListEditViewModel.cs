using System.Collections.Generic;
using System.ComponentModel;
using Renmevik.Library.Base;
using Renmevik.LibraryCore.WebServices;

namespace Renmevik.ViewModel.Session
{
    /// <summary>
    /// Edits a list of keywords laid out by a keyword template.
    /// </summary>
    public interface ITemplatedKeywordListEditViewModel : INotifyPropertyChanged
    {
        KeywordTemplates KeywordTemplates { set; }
        List<ITemplatedKeywordEditViewModel> TemplatedKeywordEditViewModels { get; }
        bool HasTemplates { get; }
        KeywordList Keywords { get; }
        bool IsValid { get; }
        void SetRestorePoint();
        void Restore();
    }
}
