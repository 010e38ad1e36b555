namespace Renmevik.Model.SessionCommon
{
    /// <summary>
    /// The subscriptions of the user signed in to a session.
    /// </summary>
    public interface IUserSubscriptions
    {
    }
}
