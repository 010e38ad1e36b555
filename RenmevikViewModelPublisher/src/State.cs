namespace Renmevik.ViewModel.Publisher
{
  /// <summary>
  /// The steps of a <see cref="ILocalShareItem"/>'s share code: NotReady (no item), Permitted (the
  /// item can be shared), Committed (the code is asked for), HasShareCode; NotPermitted and Failed
  /// end it without a code.
  /// </summary>
  public enum State
  {
    NotReady,
    Permitted,
    Committed,
    HasShareCode,
    NotPermitted,
    Failed
  }
}
