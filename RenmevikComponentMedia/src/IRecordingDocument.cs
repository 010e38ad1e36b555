using System.Collections.Generic;

namespace Renmevik.Component.Media
{
    /// <summary>
    /// Where and how long a recorder records: one destination file per output node id.
    /// </summary>
    public interface IRecordingDocument
    {
        long MaxRecordingDuration { get; set; }
        IDictionary<int, RecordingDestFileDescriptor> DestFileDescriptorMap { get; }
        ThumbnailDescriptor ThumbnailDescriptor { get; set; }
    }
}
