namespace Renmevik.ViewModel.Publisher
{
  /// <summary>
  /// The personal channel that comes with a new account.
  /// </summary>
  public interface IPersonalChannelViewModel
  {
  }
}
