namespace Renmevik.Model.SessionCommon
{
    /// <summary>
    /// The internal helper of the presenter items of a context.
    /// </summary>
    public interface IPIHelperInternal
    {
    }
}
