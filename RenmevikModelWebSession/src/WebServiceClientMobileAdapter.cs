namespace Renmevik.Model.WebSession
{
    /// <summary>
    /// Where the web service clients of the application go: the session sets it to its server.
    /// </summary>
    public static class WebServiceClientMobileAdapter
    {
        private static string s_serverBaseUrl = DefaultServer.ProductionUrl;

        public static string ServerBaseUrl
        {
            get { return s_serverBaseUrl; }
            set { s_serverBaseUrl = value; }
        }
    }
}
