/*
 * Adapts an HttpListenerRequest to IHttpRequest, forwarding the body, length, method, remote
 * endpoint and URL unchanged from the wrapped request.
 */
using System;
using System.IO;
using System.Net;

namespace VAST.HTTP
{
    class DefaultHttpRequest : IHttpRequest
    {
        HttpListenerRequest request;

        /// <summary>
        /// Only the reference is kept; every property reads from the listener request on each
        /// access.
        /// </summary>
        public DefaultHttpRequest(HttpListenerRequest request)
        {
            this.request = request;
        }

        public Stream Body
        {
            get
            {
                return request.InputStream;
            }
        }

        public long ContentLength
        {
            get
            {
                return request.ContentLength64;
            }
        }

        public string HttpMethod
        {
            get
            {
                return request.HttpMethod;
            }
        }

        public IPEndPoint RemoteEndPoint
        {
            get
            {
                return request.RemoteEndPoint;
            }
        }

        public Uri Url
        {
            get
            {
                return request.Url;
            }
        }
        /// <summary>
        /// User-Agent comes from the dedicated UserAgent property; any other name is looked up in
        /// the Headers collection, which yields null when the header is absent.
        /// </summary>
        public string GetHeader(string headerName)
        {
            if (headerName == "User-Agent")
            {
                return request.UserAgent;
            }
            else
            {
                return request.Headers[headerName];
            }
        }
    }
}
