using System;
using System.Net;
using System.Threading;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Server.Kestrel.Core;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using TaggingSessionService;

namespace Renmevik.TaggingSessionHost
{
    /// <summary>
    /// Serves one TaggingSessionServiceImp on 127.0.0.1 at the given port (by default its
    /// RecommendedPort), over HTTP/2 without TLS.
    /// </summary>
    public static class TaggingSessionHost
    {
        /// <summary>
        /// Usage: Renmevik.TaggingSessionHost [port]
        /// </summary>
        public static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : TaggingSessionServiceImp.RecommendedPort;
            WebApplication app = Create(port);
            Console.WriteLine($"Tagging session service {TaggingSessionServiceImp.Version} listening on 127.0.0.1:{port}");
            app.Run();
        }

        /// <summary>
        /// Builds the host of one service instance; the caller starts it
        /// </summary>
        /// <param name="port">The port on 127.0.0.1 (0 picks a free one)</param>
        public static WebApplication Create(int port)
        {
            // Each subscription (to the service or a session) holds its call's thread until it
            // ends, so the pool must not wait to add threads for more.
            ThreadPool.GetMinThreads(out int workerThreads, out int completionPortThreads);
            ThreadPool.SetMinThreads(System.Math.Max(workerThreads, 100), completionPortThreads);

            WebApplicationBuilder builder = WebApplication.CreateSlimBuilder();
            builder.Logging.SetMinimumLevel(LogLevel.Warning);
            builder.WebHost.ConfigureKestrel(options =>
                options.Listen(IPAddress.Loopback, port, listen => listen.Protocols = HttpProtocols.Http2));
            builder.Services.AddGrpc();
            // One instance for every call: it holds the sessions
            builder.Services.AddSingleton<TaggingSessionServiceImp>();

            WebApplication app = builder.Build();
            app.MapGrpcService<TaggingSessionServiceImp>();
            TaggingSessionServiceImp service = app.Services.GetRequiredService<TaggingSessionServiceImp>();
            // Releases the subscribed clients, whose calls would otherwise keep the host from stopping
            app.Lifetime.ApplicationStopping.Register(service.PrepareForShutdown);
            return app;
        }
    }
}
