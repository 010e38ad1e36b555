using System;
using System.ComponentModel;
using System.Windows.Input;
using Renmevik.Windows.Input;

namespace Renmevik.ViewModel.Publisher
{
  /// <summary>
  /// Wizard that shows a sequence of pages for account creation; CurrentPage and CurrentTitle
  /// follow the page being shown.
  /// </summary>
  public interface IAccountCreationWizardViewModel : INotifyPropertyChanged, ICommandBinding, IMainViewModel, IDisposable
  {
    #region Properties
    IAccountManagerViewModel AccountManagerViewModel { get; set; }
    event RequestCloseEventHandler RequestClose;

    /// <summary>
    /// The current view
    /// </summary>
    IViewModelBase CurrentPage { get; }
    /// <summary>
    /// The title of the current view
    /// </summary>
    string CurrentTitle { get; }
    /// <summary>
    /// Indicates whether the current view is the last one.
    /// </summary>
    bool IsLastPage { get; }
    #endregion

    #region Commands
    /// <summary>
    /// Move to next view
    /// </summary>
    void MoveNext();
    /// <summary>
    /// Cancel account creation and close wizard
    /// </summary>
    void Cancel();
    /// <summary>
    /// These flags gate MoveNextCommand and CancelCommand.
    /// </summary>
    bool CanCancel { get; }
    bool CanMoveNext { get; }
    ICommand MoveNextCommand { get; }
    ICommand CancelCommand { get; }
    #endregion
  }
}
