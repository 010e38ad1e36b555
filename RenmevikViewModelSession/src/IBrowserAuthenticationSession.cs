/*
 * Abstraction over a platform browser that opens a target URL and returns the callback's result as
 * key/value pairs.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
namespace Renmevik.ViewModel.Session
{
    public interface IBrowserAuthenticationSession
    {
        Task<IDictionary<string, string>> RunAuthenticationSession(Uri targetUri, Uri callbackUri, object clientdata);
    }
}
