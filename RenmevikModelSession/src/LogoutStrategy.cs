namespace Renmevik.Model.Session
{
    /// <summary>
    /// What a session does when the user logs out: stay in the application (anonymous use is
    /// allowed) or quit it.
    /// </summary>
    public enum LogoutStrategy
    {
        Stay,
        Quit,
    }
}
