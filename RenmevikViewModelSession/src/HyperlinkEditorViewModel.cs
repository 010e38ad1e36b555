using System;
using System.Windows.Input;
using Renmevik.Common;
using Renmevik.ViewModel;

namespace Renmevik.ViewModel.Session
{
    /// <summary>
    /// Implements IHyperlinkEditorViewModel
    /// </summary>
    public class HyperlinkEditorViewModel : ViewModelBase, IHyperlinkEditorViewModel
    {
        #region Private Fields

        /// <summary>
        /// Set by Open and passed back unchanged in both events, so the listener can tell which
        /// text the edit belongs to.
        /// </summary>
        private string m_id;
        /// <summary>
        /// The full source text and the replaced range (start index and length), kept so
        /// SaveHyperlink can rebuild the text around the inserted link.
        /// </summary>
        private string m_orgText;
        private int m_startIndex;
        private int m_orgLength;
        private bool m_isVisible;
        private string m_displayedText = string.Empty;
        private string m_url = string.Empty;
        /// <summary>
        /// Defaults to true, so SaveHyperlink uses the "_blank" target unless a caller clears this
        /// flag.
        /// </summary>
        private bool m_openNewBrowserWindow = true;

        #endregion Private Fields

        #region Constructors and Destructors

        /// <summary>
        /// Default constructor
        /// </summary>
        public HyperlinkEditorViewModel()
        {
            InitCommandBindings();
        }

        #endregion Constructors and Destructors

        #region Public Methods

        /// <see cref="IHyperlinkEditorViewModel.Open"/>
        public bool Open(string id, string text, int startIndex, int length)
        {
            // A second Open while the editor is visible returns false and keeps the text, range
            // and id from the first call.
            if (IsVisible)
            {
                // ignore request to open when we're already opened
                return false;
            }

            // initialize url
            Url = "http://";
            // Substring throws if the range falls outside text. It throws after Url is already
            // reset but before the editor is shown. Example: text "see docs here", startIndex 4,
            // length 4 gives "docs".
            DisplayedText = text.Substring(startIndex, length);

            IsVisible = true;

            m_id = id;
            m_orgText = text;
            m_startIndex = startIndex;
            m_orgLength = length;

            // Sets the base class's FocusProperty to the name of the displayed-text property.
            FocusProperty = "DisplayedText";

            return true;
        }

        /// <see cref="IHyperlinkEditorViewModel.Close" />
        public bool Close()
        {
            // Close only hides the editor. Unlike DiscardHyperlink it raises no event, and it
            // returns false when the editor is already hidden.
            if (!IsVisible)
            {
                return false;
            }

            IsVisible = false;

            return true;
        }

        #endregion Public Methods

        #region Public Events

        /// <summary>
        /// Event handler for HyperlinkSaved event
        /// </summary>
        public event HyperlinkSavedHandler HyperlinkSaved;

        /// <summary>
        /// Event handler for HyperlinkDiscarded event
        /// </summary>
        public event HyperlinkDiscardedHandler HyperlinkDiscarded;
        #endregion Public Events

        #region Pubcic Properties

        /// <see cref="IHyperlinkEditorViewModel.DisplayedText" />
        public string DisplayedText
        {
            get
            {
                return m_displayedText;
            }
            set
            {
                m_displayedText = value;
                RaisePropertyChanged("DisplayedText");
            }
        }

        /// <see cref="IHyperlinkEditorViewModel.Url" />
        public string Url
        {
            get
            {
                return m_url;
            }
            set
            {
                m_url = value;
                RaisePropertyChanged("Url");
                // CanSaveHyperlink depends on the URL, so each change asks bound controls to
                // re-check whether the save command can run.
                RaiseCanExecuteChanged(SaveHyperlinkCommand);
            }
        }

        /// <see cref="IHyperlinkEditorViewModel.OpenNewBrowserWindow" />
        public bool OpenNewBrowserWindow
        {
            get
            {
                return m_openNewBrowserWindow;
            }
            set
            {
                m_openNewBrowserWindow = value;
                RaisePropertyChanged("OpenNewBrowserWindow");
            }
        }

        /// <see cref="IHyperlinkEditorViewModel.IsVisible" />
        public bool IsVisible
        {
            get
            {
                return m_isVisible;
            }
            set
            {
                m_isVisible = value;
                RaisePropertyChanged("IsVisible");
            }
        }

        #endregion Pubcic Properties

        #region Private Methods

        #region SaveHyperlink-Command

        /// <see cref="IHyperlinkEditorViewModel.SaveHyperlinkCommand"/>
        public ICommand SaveHyperlinkCommand
        {
            get
            {
                return PresenterCommands.SaveHyperlinkCommand;
            }
        }

        private void SaveHyperlink_Execute(object sender, ExecutedRoutedEventArgs e)
        {
            SaveHyperlink();
            // Marks the routed command as handled after saving.
            e.Handled = true;
        }

        private void SaveHyperlink_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = CanSaveHyperlink;
        }

        /// <see cref="IHyperlinkEditorViewModel.SaveHyperlink" />
        public void SaveHyperlink()
        {
            string message = DisplayedText;
            string url = Url;

            if ((message.Length > 0) || (!m_openNewBrowserWindow))
            {
                string target = m_openNewBrowserWindow ? "_blank" : "_self";
                // With empty text and the same window, the URL also serves as the link text:
                // CreateHyperlinkCode gets (url, url, "_self").
                if (message.Length == 0)
                {
                    message = url;
                }
                url = DataFormatter.CreateHyperlinkCode(url, message, target);
            }

            // Replaces the recorded range with the result. Example: "see docs here", start 4,
            // length 4, inserted "X" gives "see X here". This needs a prior Open, because
            // m_orgText must be set.
            string start = m_orgText.Substring(0, m_startIndex);
            string end = m_orgText.Substring(m_startIndex + m_orgLength);
            string text = start + url + end;

            // The index just after the inserted text. Example: start 4 and an inserted string of
            // 10 characters give 14.
            int pos = m_startIndex + url.Length;

            // The editor is hidden before listeners are notified, so a handler sees it closed.
            IsVisible = false;

            // If no listener is attached, the rebuilt text is dropped.
            if (HyperlinkSaved != null)
                HyperlinkSaved(m_id, text, pos);
        }

        /// <see cref="IHyperlinkEditorViewModel.CanSaveHyperlink" />
        public bool CanSaveHyperlink
        {
            get
            {
                Uri tmp;
                // Only absolute URIs pass. A relative string such as "docs/page" or an empty
                // string disables saving. SaveHyperlink does not check this property itself; only
                // the command path is gated by it.
                bool result = System.Uri.TryCreate(m_url, UriKind.Absolute, out tmp);

                return result;
            }
        }

        #endregion SaveHyperlink-Command

        #region DiscardHyperlink-Command

        /// <see cref="IHyperlinkEditorViewModel.DiscardHyperlinkCommand"/>
        public ICommand DiscardHyperlinkCommand
        {
            get
            {
                return PresenterCommands.DiscardHyperlinkCommand;
            }
        }

        private void DiscardHyperlink_Execute(object sender, ExecutedRoutedEventArgs e)
        {
            DiscardHyperlink();
            e.Handled = true;
        }

        private void DiscardHyperlink_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = CanDiscardHyperlink;
        }

        /// <see cref="IHyperlinkEditorViewModel.DiscardHyperlink" />
        public void DiscardHyperlink()
        {
            // Discarding reports only the id; the recorded text is not touched.
            IsVisible = false;

            if (HyperlinkDiscarded != null)
                HyperlinkDiscarded(m_id);
        }

        /// <see cref="IHyperlinkEditorViewModel.CanDiscardHyperlink" />
        public bool CanDiscardHyperlink
        {
            get
            {
                // Discarding is always allowed, even when the editor is already hidden.
                return true;
            }
        }

        #endregion DiscardHyperlink-Command

        /// <summary>
        /// Runs once from the constructor, tying both shared presenter commands to this instance's
        /// handlers.
        /// </summary>
        private void InitCommandBindings()
        {
            // init SaveHyperlink-command
            AddLocalCommandBinding(
                PresenterCommands.SaveHyperlinkCommand,
                new EventHandler<ExecutedRoutedEventArgs>(SaveHyperlink_Execute),
                new EventHandler<CanExecuteRoutedEventArgs>(SaveHyperlink_CanExecute)
                );

            // init DiscardHyperlink-command
            AddLocalCommandBinding(
                PresenterCommands.DiscardHyperlinkCommand,
                new EventHandler<ExecutedRoutedEventArgs>(DiscardHyperlink_Execute),
                new EventHandler<CanExecuteRoutedEventArgs>(DiscardHyperlink_CanExecute)
                );
        }
        #endregion Private Methods
    }
}
