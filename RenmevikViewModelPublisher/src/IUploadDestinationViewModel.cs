namespace Renmevik.ViewModel.Publisher
{
  /// <summary>
  /// The choice of the channel and collection a document is published to.
  /// </summary>
  public interface IUploadDestinationViewModel
  {
    long ChannelId { get; set; }
    long CollectionId { get; set; }
  }
}
