namespace Renmevik.Model.Presenter
{
    /// <summary>
    /// A section of a storyboard: one item played after another, with its own cues.
    /// </summary>
    public interface IStoryboardItem : IPresenterItemSection
    {
    }
}
