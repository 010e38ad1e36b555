namespace Renmevik.Model.Presenter
{
    /// <summary>
    /// Kinds of status shown on a match (recording, current media, ...).
    /// </summary>
    public enum PresenterItemStatusInfoEnum
    {
        IsRecording,
        IsCurrentMedia,
        MatchHighlight,
        PresenterContentNeedsRefresh
    }
}
