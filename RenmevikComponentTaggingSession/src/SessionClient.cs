namespace Renmevik.Component.TaggingSession
{
    /// <summary>
    /// A client of the joined tagging session, as the service lists it
    /// </summary>
    public class SessionClient : ISessionClient
    {
        public SessionClient(string id, string name, bool isSubscribed)
        {
            Id = id;
            Name = name;
            IsSubscribed = isSubscribed;
        }

        /// <summary> The public identifier of the client </summary>
        public string Id { get; }

        /// <summary> The name the client goes by </summary>
        public string Name { get; }

        /// <summary> Tells if the client receives the session notifications </summary>
        public bool IsSubscribed { get; }

        /// <summary> What the client last reported doing </summary>
        public ActivityReport Activity { get; set; }
    }
}
