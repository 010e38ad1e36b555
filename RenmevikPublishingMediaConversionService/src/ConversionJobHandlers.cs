namespace Renmevik.Publishing.MediaConversionService
{
    /// <summary>Raised when a conversion job's progress or state changed.</summary>
    public delegate void JobModifiedHandler(IMediaConversionJob job);

    /// <summary>Raised when a conversion job failed; its Error tells why.</summary>
    public delegate void JobFailedHandler(IMediaConversionJob job);

    /// <summary>Raised when a conversion job has written its target.</summary>
    public delegate void JobCompletedHandler(IMediaConversionJob job);
}
