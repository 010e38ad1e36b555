using System;

namespace Renmevik.ViewModel.Publisher
{
  /// <summary>
  /// Success passes the id of the new collection.
  /// </summary>
  public delegate void CollectionCreationFailEventHandler(object sender, System.Exception error);
  public delegate void CollectionCreationSuccessEventHandler(object sender, long collectionId);

  /// <summary>
  /// Collection access type
  /// </summary>
  public enum CollectionAccessType
  {
    /// <summary>
    /// Public collection, everyone has full access
    /// </summary>
    Public,
    /// <summary>
    /// Limited collection: 
    /// 1) Anonymous user access to the collections in a Web browser, access to the published documents
    /// 2) Authenticated users get full access to the contents
    /// </summary>
    Limited,
    /// <summary>
    /// Private collection.
    /// 1) Only authenticated users will be able to access the collection and its published documents.
    /// 2) Access credentials can also be created for specific users.
    /// </summary>
    Private,
  };

  /// <summary>
  /// Channel type
  /// </summary>
  public enum ChannelType
  {
    /// <summary>
    /// Undefined channel
    /// </summary>
    Undefined,
    /// <summary>
    /// Free channel
    /// </summary>
    FreeChannel,
    /// <summary>
    /// Standard channel, this has cost.
    /// </summary>
    StandardChannel,
    /// <summary>
    /// Premium channel, Commenting module is available on this type of channel
    /// </summary>
    PremiumChannel,
  };

  /// <summary>
  /// View model that holds information for collection creation
  /// </summary>
  public interface ICollectionCreationInfoViewModel
  {
    #region Properties

    /// <summary>
    /// The new collection's settings; IsValid must hold before creation.
    /// </summary>
    string CollectionName { get; set; }

    CollectionAccessType AccessType { get; set; }

    string Description { get; set; }

    /// <summary>
    /// Commenting is only available on premium channels, according to the channel type description.
    /// </summary>
    bool IsCommentable { get; set; }

    bool IsValid { get; }
    #endregion
  }
}
