namespace Renmevik.ViewModel.Tagger
{
    /// <summary>
    /// A drawing tool that places and edits texts: it keeps the text node being edited, and while
    /// it is the current tool the tagger leaves its full view alone (keys go to the text).
    /// </summary>
    public interface ITextDrawingTool : IDrawingTool, IBaseTextDrawingTool, IEditedTextNodeProvider
    {
    }
}
