namespace Renmevik.Model.Presenter
{
    /// <summary>
    /// Where new sections land when a playlist grows.
    /// </summary>
    public enum PlaylistGrowPosition
    {
        Unknown,
        Start,
        End,
        Current,
        RefreshAll,
        AppendCategorie,
        AppendCustom
    }
}
