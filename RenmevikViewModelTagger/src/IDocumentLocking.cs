/*
 * Declares a document lock that callers try to acquire and later release.
 */
using System.Dynamic;

namespace Renmevik.ViewModel.Tagger
{
    public interface IDocumentLocking
    {
        bool TryAcquireLock();
        bool ReleaseLock();
    }
}
