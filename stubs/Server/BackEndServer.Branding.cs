// Stand-in for the back-end web service: the branding call of WebServiceClient
// (GetProductChannelList: the channels a branded product shows) and the admin call that binds a
// product id to its channels. A product that no admin call named has no channels.
using System.Collections.Generic;
using System.Linq;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace BackEndServer
{
    public record ProductChannelListRequest(string ProductId, string SecurityToken);
    public record CreateBrandRequest(string ProductId, long[] ChannelIds);

    public sealed partial class BackEndServer
    {
        private readonly Dictionary<string, long[]> m_brandChannels = new Dictionary<string, long[]>();

        private void MapBranding()
        {
            m_app.MapPost("/api/GetProductChannelList", (ProductChannelListRequest r) =>
            {
                long[] channelIds;
                lock (m_brandChannels)
                {
                    if (r.ProductId == null || !m_brandChannels.TryGetValue(r.ProductId, out channelIds))
                        channelIds = new long[0];
                }
                return channelIds.Select(id => Content.FindChannel(id)).Where(c => c != null)
                    .Select(c => new { Id = c.Id, Name = c.Name, Description = c.Description }).ToArray();
            });
            m_app.MapPost("/admin/brands", (CreateBrandRequest r) =>
            {
                if (string.IsNullOrEmpty(r.ProductId) || r.ChannelIds == null || r.ChannelIds.Any(id => Content.FindChannel(id) == null))
                    return Results.NotFound();
                lock (m_brandChannels)
                {
                    m_brandChannels[r.ProductId] = r.ChannelIds.ToArray();
                }
                return Results.Json(new { ProductId = r.ProductId });
            });
        }
    }
}
