/*
 * Background publishing job contract exposing automatic login info and a security token, both
 * read-only.
 */
using Renmevik.DCPSecurity.Base;
using Renmevik.Common;

namespace Renmevik.Library.Publishing
{
    public interface ILoginJob : IPublishingJob, IBackgroundWorker
    {
        AutomaticLoginInfo AutomaticLoginInfo { get; }
        string SecurityToken { get; }
    }
}
