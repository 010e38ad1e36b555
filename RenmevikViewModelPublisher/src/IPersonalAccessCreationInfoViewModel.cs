namespace Renmevik.ViewModel.Publisher
{
  /// <summary>
  /// What is entered to create a personal access to a channel.
  /// </summary>
  public interface IPersonalAccessCreationInfoViewModel
  {
  }
}
