using System.ComponentModel;
using Renmevik.Library.Base;

namespace Renmevik.ViewModel.Session
{
    /// <summary>
    /// Edits one keyword typed by hand (its head and tail).
    /// </summary>
    public interface IKeywordManualEditViewModel : INotifyPropertyChanged
    {
        Keyword Keyword { get; }
        string Head { get; set; }
        string Tail { get; set; }
        bool IsDirty { get; }
        void SaveEditedContent();
    }
}
