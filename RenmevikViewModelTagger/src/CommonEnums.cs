namespace Renmevik.ViewModel.Tagger
{
    /// <summary>
    /// Destination property of a created image
    /// </summary>
    public enum CreateImageDestPropertyEnum
    {
        /// <summary>
        /// Explicit values keep the stored numbers stable.
        /// </summary>
        Thumbnail = 0,
        DrawingImage = 1,
    }

    /// <summary>
    /// Display size
    /// </summary>
    public enum DisplaySize
    {
        /// <summary>
        /// Explicit values keep the stored numbers stable.
        /// </summary>
        Small = 0,
        Large = 1,
    }

    /// <summary>
    /// Target of an edition
    /// </summary>
    public enum EditTarget
    {
        /// <summary>
        /// None (0) means no edition target.
        /// </summary>
        None = 0,
        CurrentSection = 1,
        CurrentSector = 2,
    }
}
