/*
 * Holds the state of an error display for data binding: a message, a visibility flag and the
 * ShowRenmevikTVLink flag. Each property is a plain backing field. Its setter stores the value and
 * then raises a change notification under the property's own name. Nothing here checks or resets
 * the values, so callers may set them in any order.
 */
using Renmevik.ViewModel;

namespace Renmevik.ViewModel.Session
{
    /// <summary>
    /// Implements IErrorViewModel
    /// </summary>
    public class ErrorViewModel : ViewModelBase, IErrorViewModel
    {
        #region Private Fields

        private bool m_isVisible;

        private string m_message;

        private bool m_showRenmevikTVLink;

        #endregion Private Fields

        #region Constructors and Destructors

        /// <summary>
        /// Default constructor
        /// </summary>
        public ErrorViewModel()
        {
        }

        #endregion Constructors and Destructors

        #region Public Properties

        /// <see cref="IErrorViewModel.Message"/>
        public string Message
        {
            get
            {
                return m_message;
            }
            set
            {
                m_message = value;
                // The notification fires on every assignment, even when the new message equals the
                // old one, so bindings refresh each time Message is set.
                RaisePropertyChanged("Message");
            }
        }

        /// <see cref="IErrorViewModel.IsVisible"/>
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

        ///<see cref="IErrorViewModel.ShowRenmevikTVLink"/>
        public bool ShowRenmevikTVLink
        {
            get
            {
                return m_showRenmevikTVLink;
            }
            set
            {
                m_showRenmevikTVLink = value;
                RaisePropertyChanged("ShowRenmevikTVLink");
            }
        }

        #endregion Public Properties
    }
}
