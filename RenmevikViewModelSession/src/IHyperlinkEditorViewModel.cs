/*
 * Contract for a hyperlink editor: Open receives an id and a text range, and the save and discard
 * commands or methods end editing, reported through the HyperlinkSaved and HyperlinkDiscarded
 * events, which carry the id.
 */
using System.Windows.Input;
using System.ComponentModel;

namespace Renmevik.ViewModel.Session
{
    public delegate void HyperlinkSavedHandler(string id, string newText, int endOfLinkIndex);
    public delegate void HyperlinkDiscardedHandler(string id);

    public interface IHyperlinkEditorViewModel : INotifyPropertyChanged
    {
        // Commands
        ICommand SaveHyperlinkCommand { get; }
        ICommand DiscardHyperlinkCommand { get; }

        // Public properties
        bool IsVisible { get; }
        bool CanSaveHyperlink { get; }
        bool CanDiscardHyperlink { get; }

        // Events
        event HyperlinkSavedHandler HyperlinkSaved;
        event HyperlinkDiscardedHandler HyperlinkDiscarded;

        // Methods
        bool Open(string id, string text, int startIndex, int length);
        bool Close();
        void SaveHyperlink();
        void DiscardHyperlink();
    }
}
