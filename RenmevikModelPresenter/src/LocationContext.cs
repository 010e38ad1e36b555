namespace Renmevik.Model.Presenter
{
    /// <summary>
    /// A location in the content: a channel and a collection in it (0 for none).
    /// </summary>
    public class LocationContext
    {
        public LocationContext(long channelId, long collectionId)
        {
            ChannelId = channelId;
            CollectionId = collectionId;
        }

        public long ChannelId { get; private set; }

        public long CollectionId { get; private set; }
    }
}
