namespace Renmevik.Model.SessionCommon
{
    /// <summary>
    /// The filters of a presenter context's content (not served by the web context).
    /// </summary>
    public interface IFilterManager
    {
    }
}
