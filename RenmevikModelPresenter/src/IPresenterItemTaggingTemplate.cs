namespace Renmevik.Model.Presenter
{
    /// <summary>
    /// A tagging template (the panel of buttons used to tag a match) as a presenter item.
    /// </summary>
    public interface IPresenterItemTaggingTemplate : IPresenterItem
    {
        /// <summary>
        /// The template's panel in its XML form.
        /// </summary>
        string SerializedForm { get; set; }
    }
}
