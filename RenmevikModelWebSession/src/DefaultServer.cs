using System;

namespace Renmevik.Model.WebSession
{
    /// <summary>
    /// The back-end's address. It is a setting: the RENMEVIK_SERVER_URL environment variable,
    /// else the local server on 127.0.0.1 (see stubs/Server).
    /// </summary>
    public static class DefaultServer
    {
        public const string ServerUrlVariable = "RENMEVIK_SERVER_URL";
        public const string LocalUrl = "http://127.0.0.1:5080/";

        public static string ProductionUrl
        {
            get
            {
                string url = Environment.GetEnvironmentVariable(ServerUrlVariable);
                return string.IsNullOrEmpty(url) ? LocalUrl : url;
            }
        }

        /// <summary>True for a development server (its host names "dcpdev").</summary>
        public static bool IsDevelopmentUrl(string url)
        {
            return url != null && url.Contains("dcpdev");
        }
    }
}
