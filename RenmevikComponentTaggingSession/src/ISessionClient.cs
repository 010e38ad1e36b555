namespace Renmevik.Component.TaggingSession
{
    /// <summary>
    /// A client of the joined tagging session, as the service lists it
    /// </summary>
    public interface ISessionClient
    {
        /// <summary> The public identifier of the client </summary>
        string Id { get; }

        /// <summary> The name the client goes by </summary>
        string Name { get; }

        /// <summary> Tells if the client receives the session notifications </summary>
        bool IsSubscribed { get; }

        /// <summary> What the client last reported doing </summary>
        ActivityReport Activity { get; }
    }
}
