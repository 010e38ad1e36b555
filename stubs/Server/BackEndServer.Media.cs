// Stand-in for the back-end's media storage: the background transfer service of the app PUTs a
// document's media files to "/media/{collection}/{document}/{file}" (with the session's security
// token in "X-Security-Token") and GETs them back from the same address.
using System.Collections.Concurrent;
using System.IO;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace BackEndServer
{
    public sealed partial class BackEndServer
    {
        private const string SecurityTokenHeader = "X-Security-Token";

        /// <summary>The stored media files by their path under "/media/".</summary>
        public ConcurrentDictionary<string, byte[]> MediaFiles { get; } = new ConcurrentDictionary<string, byte[]>();

        private void MapMedia()
        {
            m_app.MapPut("/media/{**path}", async (string path, HttpRequest request) =>
            {
                if (Store.FindBySecurityToken(request.Headers[SecurityTokenHeader]) == null)
                    return Results.Unauthorized();
                using (var buffer = new MemoryStream())
                {
                    await request.Body.CopyToAsync(buffer);
                    MediaFiles[path] = buffer.ToArray();
                }
                return Results.Ok();
            });
            m_app.MapGet("/media/{**path}", (string path) =>
            {
                byte[] content;
                return MediaFiles.TryGetValue(path, out content)
                    ? Results.Bytes(content, "application/octet-stream")
                    : Results.NotFound();
            });
        }
    }
}
