using System;

namespace Renmevik.ViewModel.Publisher
{
  /// <summary>
  /// What is entered to create a collection: valid once it has a name.
  /// </summary>
  public class CollectionCreationInfoViewModel : ICollectionCreationInfoViewModel
  {
    #region Properties

    public string CollectionName { get; set; }

    public CollectionAccessType AccessType { get; set; }

    public string Description { get; set; }

    public bool IsCommentable { get; set; }

    public bool IsValid
    {
      get { return !string.IsNullOrWhiteSpace(CollectionName); }
    }

    #endregion
  }
}
