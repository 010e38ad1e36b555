/*
 * Wraps one HttpListenerContext, exposing its request and response through the default adapters
 * and noting the local time the wrapper was created.
 */
using System;
using System.Net;
using System.Threading.Tasks;

namespace VAST.HTTP
{
    class DefaultHttpRequestContext : IHttpRequestContext
    {
        public DateTime Received { get; private set; } = DateTime.Now;

        /// <summary>
        /// HttpListenerContext which received the request
        /// </summary>
        HttpListenerContext context;

        public DefaultHttpRequestContext(HttpListenerContext context)
        {
            this.context = context;
            this.Request = new DefaultHttpRequest(context.Request);
            this.Response = new DefaultHttpResponse(context.Response);
        }

        public IHttpRequest Request
        {
            get;
            set;
        }

        public IHttpResponse Response
        {
            get;
            set;
        }

        public void Release()
        {
            // With a positive declared length and an output stream, only the body stream is
            // closed; otherwise the whole response is closed.
            if (context.Response.ContentLength64 > 0 && context.Response.OutputStream != null)
            {
                context.Response.OutputStream.Close();
            }
            else
            {
                context.Response.Close();
            }
        }

        public Task WaitAsync()
        {
            // Runs an empty action, so awaiting the result finishes almost at once; nothing
            // pending is waited for.
            return Task.Run(() =>
            {
            });
        }
    }
}
