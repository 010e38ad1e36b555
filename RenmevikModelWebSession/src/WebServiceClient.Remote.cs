using System;
using Renmevik.LibraryCore.WebServices;

namespace Renmevik.Model.WebSession
{
    /// <summary>
    /// Synchronous forms of the document calls that the remote presenter (its matches and its
    /// document uploader) makes on its own worker or UI thread: each posts what its XxxAsync form
    /// posts and returns the answer, or throws the error.
    /// </summary>
    public partial class WebServiceClient
    {
        /// <summary>The document of the id, in its XML form.</summary>
        public string GetDocumentForSynchronization(long documentId, string securityToken)
        {
            return Call<string>("GetDocumentForSynchronization", new { DocumentId = documentId, SecurityToken = securityToken });
        }

        /// <summary>Creates or updates a document from its XML form.</summary>
        public DocUploadUpdateSynchData SynchronizeDocument(string serializedDocument, string securityToken, bool directMediaUpload)
        {
            return Call<DocUploadUpdateSynchData>("SynchronizeDocument", new { SerializedDocument = serializedDocument, SecurityToken = securityToken, DirectMediaUpload = directMediaUpload });
        }

        /// <summary>Deletes a document of the pool at the given time (now when none is given).</summary>
        public void DeleteDocumentInPool(long documentId, string securityToken, DateTime? modifiedUtc)
        {
            Call<bool>("DeleteDocumentInPool", new { DocumentId = documentId, SecurityToken = securityToken, ModifiedUtc = modifiedUtc ?? DateTime.UtcNow });
        }

        private T Call<T>(string operation, object request)
        {
            return PostAsync<T>(operation, request).GetAwaiter().GetResult();
        }
    }
}
