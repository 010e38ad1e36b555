namespace Renmevik.Model.Presenter
{
    /// <summary>
    /// Retrieves the tagging templates of a presenter context (no screen lists them yet: it has no
    /// calls of its own).
    /// </summary>
    public interface IPresenterItemTaggingTemplateListDataRetriever
    {
    }
}
