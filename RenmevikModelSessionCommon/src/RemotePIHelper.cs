namespace Renmevik.Model.SessionCommon
{
    /// <summary>
    /// The presenter item helper of a context of the back-end's (remote) content.
    /// </summary>
    public class RemotePIHelper : IPIHelperInternal
    {
    }
}
