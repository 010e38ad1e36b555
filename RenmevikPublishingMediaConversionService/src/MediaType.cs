namespace Renmevik.Publishing.MediaConversionService
{
    /// <summary>
    /// The kind of media a conversion job converts.
    /// </summary>
    public enum MediaType
    {
        Video,
        Image
    }
}
