using System;

namespace Renmevik.ViewModel.Publisher
{
  /// <summary>
  /// Raised by a view model that asks its view to close.
  /// </summary>
  public delegate void RequestCloseEventHandler(object sender, EventArgs e);
}
