// Stand-in for the back-end web service: the list, search, match and playlist calls that the
// web presenter makes (WebServiceClient.Lists.cs), answered from the ContentStore.
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace BackEndServer
{
    public record EditionContextRequest(EditionContextData EditionContext);

    public sealed partial class BackEndServer
    {
        private void MapLists()
        {
            m_app.MapPost("/api/GetChannelExtendedInfo", (ChannelRequest r) =>
            {
                Channel channel = Content.FindChannel(r.ChannelId);
                if (channel == null)
                    return Results.NotFound();
                Account account = Store.FindBySecurityToken(r.SecurityToken);
                if (!Content.IsOwner(account, channel.Id) && !Content.CollectionsOf(channel.Id).Any(c => c.IsPublic))
                    return Results.StatusCode(403);
                return Results.Json(new { });
            });
            m_app.MapPost("/api/GetSegmentKeywordManager", (EditionContextRequest r) =>
            {
                if (r.EditionContext == null || Content.FindChannel(r.EditionContext.ChannelId) == null)
                    return Results.NotFound();
                Account account = Store.FindBySecurityToken(r.EditionContext.SecurityToken);
                var keywords = Content.CollectionsOf(r.EditionContext.ChannelId)
                    .Where(c => Content.CanRead(account, c))
                    .SelectMany(c => Content.MatchesOf(c.Id))
                    .SelectMany(m => m.Scenes).SelectMany(s => s.Segments).SelectMany(s => s.Keywords)
                    .GroupBy(k => string.Join("\u001f", k))
                    .Select(g => new { Keyword = g.First(), UseCount = g.Count() })
                    .ToArray();
                return Results.Json(keywords);
            });
        }
    }
}
