using System.Threading.Tasks;
using Renmevik.Library.Web;
using Renmevik.Model.Session;
using Renmevik.Model.WebSession;

namespace Renmevik.Application.EasyCapture
{
    /// <summary>
    /// Tells whether a link met in the web navigator opens in the app's own screens: it must
    /// carry an application context, point to a page the apps show, and its content must be
    /// readable by the signed-in user.
    /// </summary>
    public class MobileApplicationContextRetriever : ApplicationContextRetriever
    {
        public MobileApplicationContextRetriever(ISessionManager sessionManager, string url)
            : base(sessionManager, url)
        {
            LongUrl = url;
        }

        /// <summary>
        /// Gets the link the context is read from.
        /// </summary>
        public string LongUrl { get; private set; }

        /// <summary>
        /// Reads the link's context and checks it; ApplicationContext holds it afterwards.
        /// </summary>
        public async Task<ContextRetrieverCode> CanAppHandleUrl()
        {
            if (await TryRetrieveApplicationContextAsync() == null)
            {
                return ContextRetrieverCode.NoContext;
            }

            if (!IsSupportedByApps)
            {
                return ContextRetrieverCode.NotSupportedByApps;
            }

            ContentAccessFlags access = await RetrieveContextAccesRightsAsync();
            if ((access & ContentAccessFlags.Read) != ContentAccessFlags.Read)
            {
                return ContextRetrieverCode.NoReadAccess;
            }

            return ContextRetrieverCode.NoError;
        }
    }
}
