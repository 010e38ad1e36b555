using System.Collections.Generic;
using System.Linq;

namespace Renmevik.Publishing.MediaConversionService
{
    /// <summary>
    /// A snapshot of the jobs of one conversion session.
    /// </summary>
    public class ConversionJobSession : List<IMediaConversionJob>, IConversionJobSession
    {
        public ConversionJobSession(IEnumerable<IMediaConversionJob> jobs)
            : base(jobs)
        {
        }

        public double SessionProgress
        {
            get { return Count == 0 ? 1 : this.Average(job => job.Progress); }
        }
    }
}
