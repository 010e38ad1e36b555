namespace Renmevik.ViewModel.Media
{
    /// <summary>Base class for viewmodels of media components that can be expanded.</summary>
    public class PlayerViewModelBase : DisposableViewModelBase, IExpandable
    {
        private bool m_isExpanded;

        /// <summary>Initializes a new PlayerViewModelBase.</summary>
        public PlayerViewModelBase()
        {
        }

        /// <summary>Gets or sets the expanded state of this player.</summary>
        public virtual bool IsExpanded
        {
            get
            {
                return m_isExpanded;
            }
            set
            {
                m_isExpanded = value;
                RaisePropertyChanged("IsExpanded");
            }
        }
    }
}
