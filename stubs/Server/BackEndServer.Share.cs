// Stand-in for the back-end web service: the sharing call of WebServiceClient
// (GetLimitedSharingUrl: a link that opens a collection or match to people without access of
// their own, in the form the app's link parser reads: Dispatch?sh=li&aid=ACCESS&CR=pool/coll[/match]).
// Only a user who may read the content gets its link; each content keeps one access id.
using System;
using System.Collections.Generic;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace BackEndServer
{
    public sealed partial class BackEndServer
    {
        private readonly Dictionary<string, string> m_sharingAccessIds = new Dictionary<string, string>();

        private void MapShare()
        {
            m_app.MapPost("/api/GetLimitedSharingUrl", (ReferenceRequest r) =>
            {
                Collection collection = Content.FindCollection(r.ContentReference.PoolId, r.ContentReference.CollectionId);
                Match match = r.ContentReference.MatchId != 0 ? Content.FindMatch(r.ContentReference.MatchId) : null;
                if (collection == null || (r.ContentReference.MatchId != 0 && (match == null || match.CollectionId != collection.Id)))
                    return Results.NotFound();
                if (!Content.CanRead(Store.FindBySecurityToken(r.SecurityToken), collection))
                    return Results.StatusCode(403);

                string path = r.ContentReference.PoolId + "/" + collection.Id + (match != null ? "/" + match.Id : "");
                string accessId;
                lock (m_sharingAccessIds)
                {
                    if (!m_sharingAccessIds.TryGetValue(path, out accessId))
                        m_sharingAccessIds[path] = accessId = Guid.NewGuid().ToString("N");
                }
                return Results.Json(BaseUrl + "Dispatch?sh=li&aid=" + accessId + "&CR=" + Uri.EscapeDataString(path));
            });
        }
    }
}
