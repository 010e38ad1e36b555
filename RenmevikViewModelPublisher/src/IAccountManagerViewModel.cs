/*
 * Declares the view model that drives account creation. It exposes the form data, a personal
 * channel view model, progress and error state, and a command plus overloads that start creation.
 * Success and failure are reported through the two events whose handler types are declared here.
 */
using System;
using System.ComponentModel;
using System.Windows.Input;
using Renmevik.DCPSecurity.Base;
using Renmevik.Windows.Input;

namespace Renmevik.ViewModel.Publisher
{
  public delegate void AccountCreationSuccessEventHandler(object sender, AccountCreationSuccessEventArgs e);
  /// <summary>
  /// The failure handler receives the exception itself rather than an EventArgs object.
  /// </summary>
  public delegate void AccountCreationFailEventHandler(object sender, Exception error);

  public interface IAccountManagerViewModel : INotifyPropertyChanged, IViewModelBase, ICommandBinding, IDisposable
  {
    #region Properties

    IAccountInfoViewModel AccountInfoViewModel { get; }

    bool CanCreateAccount { get; }

    bool IsCreatingAccount { get; }

    IPersonalChannelViewModel PersonalChannelViewModel { get; }

    Exception Error { get; set; }
    #endregion

    #region Commands
    ICommand CreateAccountCommand { get; }
    void CreateAccount();
    void CreateAccount(ExternalLoginInfo externalLoginInfo);
    void CreateAccount(AutomaticLoginInfo automaticLoginInfo);
    #endregion

    #region Events

    /// <summary>
    /// Event launched when account creation has succeed.
    /// </summary>
    event AccountCreationSuccessEventHandler AccountCreated;

    /// <summary>
    /// Event launched when account creation has failed.
    /// </summary>
    event AccountCreationFailEventHandler AccountCreationFailed;
    #endregion
  }
}
