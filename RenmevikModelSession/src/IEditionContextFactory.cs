namespace Renmevik.Model.Session
{
    /// <summary>
    /// Makes the edition contexts that the web service's edition calls take: who edits, and which
    /// content. The presenter's factory extends it with the per-item contexts.
    /// </summary>
    public interface IEditionContextFactory
    {
    }
}
