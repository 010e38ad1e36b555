using System.Windows.Input;
using Renmevik.ViewModel.Organizer.Resources;

namespace Renmevik.ViewModel.Organizer
{
    /// <summary>
    /// ViewModel used to display the root node of the NavigationTreeDefinition list
    /// </summary>
    internal class NavigationTreeDefinitionRootViewModel : NavigationTreeDefinitionViewModel
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="label">label to be displayed on the UI</param>
        /// <param name="navigateRootCommand">The navigation command</param>
        public NavigationTreeDefinitionRootViewModel(string label, ICommand navigateRootCommand)
            : base(null, navigateRootCommand)
        {
            Label = label;
        }

        /// <summary>
        /// Indicates whether this viewmodel represents the root item "All videos"
        /// </summary>
        public override bool IsRoot
        {
            get
            {
                return true;
            }
        }
    }
}
