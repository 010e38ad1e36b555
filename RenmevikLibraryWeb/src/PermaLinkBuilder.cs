/*
 * Builds https permalinks to a fixed redirect page, with a query that names a PermaLinkTarget and
 * can carry one more parameter. Each overload starts from the single-argument BuildPermaLink,
 * which sets the target. The others then append a pair given by the caller, a serialized tracking
 * object, or a content reference in path form.
 */
using System;
using Renmevik.Library.Base;
using Renmevik.Common.Statistics;

namespace Renmevik.Library.Web
{
    /// <summary>
    /// Construct permalinks to the My Renmevik immersive area
    /// CR – Content reference value
    /// permaLinkTarget - pre-set value
    /// </summary>
    public class PermaLinkBuilder
    {
        private const string PERMA_SCHEME = "https";
        private const string PERMA_HOST = "www.videoportal.example";
        private const string PERMA_HOST_DEV = "dcpdev.videoportal.example";

        /// <summary>
        /// True picks the production host and false the development host; both then go through the
        /// string constructor.
        /// </summary>
        public PermaLinkBuilder(bool isProduction) :
            this((isProduction ? PERMA_HOST : PERMA_HOST_DEV))
        {
        }

        public PermaLinkBuilder(string hostName)
        {
            // A null or empty name falls back to the production host; any other name is used
            // exactly as given.
            if (string.IsNullOrEmpty(hostName))
            {
                this.HostName = PERMA_HOST;
            }
            else
            {
                this.HostName = hostName;
            }
        }

        public string HostName { get; private set; }

        private string ServerRootPath
        {
            get
            {
                UriBuilder bldr = new UriBuilder(PERMA_SCHEME, this.HostName, -1); // -1 means the default port for the scheme
                string baseUriString = bldr.ToString();

                return baseUriString;
            }
        }

        public string BuildPermaLink(PermaLinkTarget target)
        {
            WebLinkBuilder b = new WebLinkBuilder(this.ServerRootPath);
            string output = b.BuildServerAndPageUrl("Links/PermaLinkRedirect");
            output = b.AppendUrlQuery(output, b.BuildQueryParam("permaLinkTarget", target.ToString()));

            return output;
        }

        public string BuildPermaLink(PermaLinkTarget target, string paramName, string paramValue)
        {
            string output = this.BuildPermaLink(target);
            // The extra pair is appended only when both name and value are non-empty; otherwise
            // the plain target link is returned.
            if (!string.IsNullOrEmpty(paramName) && !string.IsNullOrEmpty(paramValue))
            {
                WebLinkBuilder b = new WebLinkBuilder(this.ServerRootPath);
                output = b.AppendUrlQuery(output, b.BuildQueryParam(paramName, paramValue));
            }

            return output;
        }

        public string BuildPermaLink(PermaLinkTarget target, AppTrackingInfoBase appTrackingInfo)
        {
            string output = this.BuildPermaLink(target);
            if (appTrackingInfo != null)
            {
                WebLinkBuilder b = new WebLinkBuilder(this.ServerRootPath);
                // A null tracking object leaves out permaLinkSource and returns the plain target
                // link.
                output = b.AppendUrlQuery(output, b.BuildQueryParam("permaLinkSource", appTrackingInfo.Serialize()));
            }

            return output;
        }

        public string BuildPermaLink(DCPReference contentRef)
        {
            // Content links always target DisplayContent; a null reference gives that link without
            // permaLinkContentRef.
            string output = this.BuildPermaLink(PermaLinkTarget.DisplayContent);
            if (contentRef != null)
            {
                WebLinkBuilder b = new WebLinkBuilder(this.ServerRootPath);
                output = b.AppendUrlQuery(output, b.BuildQueryParam("permaLinkContentRef", contentRef.ToPathStringForm()));
            }

            return output;
        }
    }
}
