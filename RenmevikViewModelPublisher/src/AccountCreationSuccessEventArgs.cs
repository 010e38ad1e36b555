using System;

namespace Renmevik.ViewModel.Publisher
{
  /// <summary>
  /// Tells that an account was created.
  /// </summary>
  public class AccountCreationSuccessEventArgs : EventArgs
  {
  }
}
