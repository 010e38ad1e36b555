using System.ComponentModel;

namespace Renmevik.Application.EasyCaptureBase
{
    /// <summary>
    /// Navigation inside a navigation root (the branded channel's navigation tree): the back
    /// button walks back through it before the screen closes.
    /// </summary>
    public interface IInnerNavigation : INotifyPropertyChanged
    {
        bool CanNavigateBack();
        void NavigateBack();
    }
}
