namespace Renmevik.ViewModel.Publisher
{
  /// <summary>
  /// A collection a document can be published to, shown by its name.
  /// </summary>
  public interface IUploadableCollectionViewModel
  {
    string Name { get; }
  }
}
