/*
 * Adapts an HttpListenerResponse to IHttpResponse. Every property setter and AddHeader write
 * straight through to the wrapped response, so values take effect on the listener's reply.
 */
using System.IO;
using System.Net;

namespace VAST.HTTP
{
    class DefaultHttpResponse : IHttpResponse
    {
        HttpListenerResponse response;

        public DefaultHttpResponse(HttpListenerResponse response)
        {
            this.response = response;
        }

        public Stream Body
        {
            get
            {
                return response.OutputStream;
            }
        }

        /// <summary>
        /// DefaultHttpRequestContext.Release reads this value back: above zero it closes only the
        /// output stream, otherwise the whole response.
        /// </summary>
        public long ContentLength
        {
            get
            {
                return response.ContentLength64;
            }
            set
            {
                response.ContentLength64 = value;
            }
        }
        public string ContentType
        {
            get
            {
                return response.ContentType;
            }
            set
            {
                response.ContentType = value;
            }
        }
        public bool KeepAlive
        {
            get
            {
                return response.KeepAlive;
            }
            set
            {
                response.KeepAlive = value;
            }
        }
        /// <summary>
        /// Setting this fills the Location header of the reply; the status code has to be set
        /// separately for a redirect.
        /// </summary>
        public string RedirectLocation
        {
            get
            {
                return response.RedirectLocation;
            }
            set
            {
                response.RedirectLocation = value;
            }
        }
        /// <summary>
        /// Numeric status code; HttpListenerResponse rejects values outside 100 to 999 with an
        /// exception.
        /// </summary>
        public int StatusCode
        {
            get
            {
                return response.StatusCode;
            }
            set
            {
                response.StatusCode = value;
            }
        }

        public void AddHeader(string name, string value)
        {
            response.AddHeader(name, value);
        }
    }
}
