using System.ComponentModel;
using Renmevik.DCPSecurity.Base;

namespace Renmevik.ViewModel.Session
{
    /// <summary>
    /// A member of a shared seat (an account) that can be selected.
    /// </summary>
    public interface ISeatedMemberViewModel : INotifyPropertyChanged
    {
        UserInfo UserInfo { get; }
        bool IsSelected { get; set; }
    }
}
