namespace Renmevik.Model.SessionCommon
{
    /// <summary>
    /// The account of the user signed in to a session.
    /// </summary>
    public interface IAccountManager
    {
    }
}
