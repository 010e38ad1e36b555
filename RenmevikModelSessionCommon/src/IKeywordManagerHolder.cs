namespace Renmevik.Model.SessionCommon
{
    /// <summary>
    /// Holds the keyword manager of a presenter context.
    /// </summary>
    public interface IKeywordManagerHolder
    {
    }
}
