using System;
using System.Net;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using VAST.Common;

namespace VAST.HTTP
{
    /// <summary>
    ///  Простой HTTP сервер для локальной обработки запросов
    /// </summary>
    public class HttpServer
    {
        /// <summary>
        /// Обработчик HTTP запроса
        /// </summary>
        /// <param name="sender">Ссылка на HTTP сервер, отправить ответ на запрос через context.Response</param>
        /// <param name="context">Контекст HTTP запроса</param>
        public delegate void RequestHandler(HttpServer sender, IHttpRequestContext context);

        /// <summary>
        /// Таблица обработчиков HTTP запросов
        /// </summary>
        private SortedList<string, RequestHandler> handlers = new SortedList<string, RequestHandler>();

        /// <summary>
        /// Тип сервера
        /// </summary>
        public enum Type
        {
            /// <summary>
            /// HttpListener
            /// </summary>
            HttpListener,
            /// <summary>
            /// ASP.Net Core
            /// </summary>
            AspNetCore
        }
        /// <summary>
        /// Тип сервера
        /// </summary>
        private Type serverType;
        /// <summary>
        /// HTTP порт сервера
        /// </summary>
        private int httpPort;
        /// <summary>
        /// HTTPS порт сервера
        /// </summary>
        private int httpsPort;
        /// <summary>
        /// Экземпляр объекта HttpListener, нужен только для Type.HttpListener
        /// </summary>
        private HttpListener listener;
        /// <summary>
        /// Таск обработки входящих запросов, нужен только для Type.HttpListener
        /// </summary>
        private Task processingTask;
        /// <summary>
        /// Флаг работы, нужен только для Type.HttpListener
        /// </summary>
        private volatile bool running;
        /// <summary>
        /// Флаг завершения работы, нужен только для Type.HttpListener
        /// </summary>
        private volatile bool finished;

        /// <summary>
        /// Конструктор сервера
        /// </summary>
        /// <param name="serverType">Тип сервера</param>
        /// <param name="httpListener">Экземпляр объекта HttpListener, только для Type.HttpListener, в других случаях нужно передать нул</param>
        /// <param name="httpPort">HTTP порт, сервер будет слушать. Только для Type.HttpListener, для всех остальных типов должен быть равен 0</param>
        /// <param name="httpsPort">HTTPS порт, сервер будет слушать. В случае Type.AspNetCore может быть равен нулю, в таком случае механизмы ASP.Net Core должны определить порт сами</param>
        public HttpServer(Type serverType, HttpListener httpListener = null, int httpPort = 80, int httpsPort = 443)
        {
            // Construction fails unless the "Network" license feature is available.
            if (!Common.License.Check("Network", new Common.License.Functions[1]))
            {
                throw new System.UnauthorizedAccessException("Invalid license");
            }
            // An external listener only makes sense for the HttpListener server type.
            if (serverType != Type.HttpListener && httpListener != null)
            {
                throw new System.ArgumentException("HttpListener can't be specified for this server type");
            }
            // A server with neither port would have no prefix to listen on.
            if (httpPort == 0 && httpsPort == 0)
            {
                throw new System.ArgumentException("At least one port must be non-zero");
            }

            this.serverType = serverType;
            this.listener = httpListener;
            this.httpPort = httpPort;
            this.httpsPort = httpsPort;
        }

        /// <summary>
        /// Запуск сервера
        /// </summary>
        public void Start()
        {
            // Locking on this also serialises Start with Stop and with the handler registration
            // and dispatch, which all take the same monitor.
            lock (this)
            {
                if (running)
                    return;
                if(serverType == Type.HttpListener)
                {
                    if (listener == null)
                    {
                        // A listener is created only when none was passed in; prefixes are added
                        // to either one.
                        listener = new HttpListener();
                    }
                    if (httpPort != 0)
                    {
                        // The * host makes the listener accept requests for any host name on that
                        // port.
                        listener.Prefixes.Add(string.Format("http://*:{0}/", httpPort));
                    }
                    if (httpsPort != 0)
                    {
                        listener.Prefixes.Add(string.Format("https://*:{0}/", httpsPort));
                    }
                    listener.Start();
                }
                running = true;
                finished = false;
                if (serverType == Type.HttpListener)
                {
                    // The accept loop runs only for HttpListener; for ASP.Net Core requests arrive
                    // through DispatchRequest directly.
                    processingTask = Task.Run(() => processingThread());
                }
            }
        }

        /// <summary>
        /// Остановка сервера
        /// </summary>
        public void Stop()
        {
            lock (this)
            {
                // Clearing running first makes the accept loop exit and lets waiters in
                // RegisterHandler and DispatchRequest give up.
                running = false;
                if (processingTask != null)
                {
                    // Waits for the loop to set finished so the listener is not stopped while it
                    // is still in use.
                    while (!finished)
                    {
                        Task.Delay(1).Wait();
                    }
                    processingTask = null;
                }
                // All handlers are dropped, so they must be registered again after the next Start.
                handlers.Clear();
                if (listener != null)
                {
                    listener.Stop();
                    listener = null;
                }
            }
        }

        /// <summary>
        /// Регистрация обработчика URL
        /// </summary>
        /// <param name="path">URL</param>
        /// <param name="handler">Обработчик HTTP запросов по заданному URL</param>
        public void RegisterHandler(string path, RequestHandler handler)
        {
            // Retries the monitor in 10 ms steps and gives up silently once the server stops, so
            // callers are not blocked behind a Stop.
            while (!Monitor.TryEnter(this, 10))
            {
                if (!running)
                    return;
            }
            try
            {
                // Handlers can only be registered while the server runs; a call before Start is
                // ignored.
                if (!running)
                    return;
                // Paths are kept in lower case and matched case-insensitively against the
                // lower-cased request path.
                path = path.ToLower();
                // A new path may neither be a prefix of nor start with an existing one; e.g. with
                // "/media" registered, both "/med" and "/media/live" are rejected, as is a
                // duplicate.
                foreach (var key in handlers.Keys)
                {
                    if (key.StartsWith(path))
                    {
                        Log.ErrorFormat("Handler for the same or more general path {0} already registered", key);
                        throw new ArgumentException("Wrong path");
                    }
                    if (path.StartsWith(key))
                    {
                        Log.ErrorFormat("Handler for less general path {0} already registered", key);
                        throw new ArgumentException("Wrong path");
                    }
                }
                handlers.Add(path, handler);
                Log.DebugFormat("Handler {0} registered", path);
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Отменяет регистрацию обработчика HTTP запросов
        /// </summary>
        /// <param name="path">URL обработчика</param>
        public void UnregisterHandler(string path)
        {
            while (!Monitor.TryEnter(this, 10))
            {
                if (!running)
                    return;
            }
            try
            {
                // The path is lower-cased to match the form used when it was registered.
                if (handlers.ContainsKey(path.ToLower()))
                {
                    handlers.Remove(path.ToLower());
                    Log.DebugFormat("Handler {0} unregistered", path.ToLower());
                }
                else
                {
                    Log.WarnFormat("Handler {0} not found", path.ToLower());
                }
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Диспатч обработки запроса
        /// </summary>
        /// <param name="context">Контекст HTTP запроса</param>
        public async Task DispatchRequest(IHttpRequestContext context)
        {
            // Returns without handling the request when the server stops before the monitor is
            // acquired.
            while (!Monitor.TryEnter(this, 10))
            {
                if (!running)
                    return;
            }
            bool wait = false;
            try
            {
                var path = context.Request.Url.LocalPath.ToLower();
                if(string.IsNullOrEmpty(path))
                {
                    path = "/";
                }
                var pos = -1;
                // Tries each prefix ending before a '/' from the shortest up, then the whole path;
                // e.g. "/a/b" tries "/", "/a", then "/a/b", and the first registered one wins.
                do
                {
                    pos = path.IndexOf('/', pos + 1);
                    string url = null;
                    if(pos==0)
                    {
                        url = "/";
                    }
                    else if(pos>0)
                    {
                        url = path.Substring(0, pos);
                    }
                    else
                    {
                        url = path;
                    }
                    RequestHandler h = null;
                    if(handlers.TryGetValue(url, out h))
                    {
                        // The handler runs under the monitor, so a slow handler blocks
                        // registration and other dispatches.
                        h(this, context);
                        wait = true;
                        break;
                    }
                } while (pos >= 0);
            }
            catch(Exception e)
            {
                Log.ErrorFormat("Dispath exception: {0}", e.ToString());
            }
            finally
            {
                Monitor.Exit(this);
            }
            // Awaited outside the lock so that waiting for the response does not hold up other
            // requests.
            if (wait)
                await context.WaitAsync();
        }

        /// <summary>
        /// Executes in background task and processes http listener queue
        /// </summary>
        private async void processingThread()
        {
            Log.DebugFormat("HTTP server port {0}/{1} thread started", httpPort, httpsPort);
            try
            {
                // One accept is always pending; it is replaced as soon as it completes so the next
                // request can be queued.
                var contextTask = listener.GetContextAsync();
                // Пока работает..
                while (running)
                {
                    bool wait = true;
                    if (contextTask.Status == TaskStatus.RanToCompletion)
                    {
                        var context = contextTask.Result;
                        contextTask = listener.GetContextAsync();
                        // The dispatch task is not awaited, so requests are handled concurrently
                        // with the accept loop.
                        var t = DispatchRequest(new DefaultHttpRequestContext(context));
                        wait = false;
                    }
                    else if(contextTask.IsCanceled || contextTask.IsFaulted)
                    {
                        // A failed accept is simply reissued; the loop keeps running until Stop.
                        contextTask = listener.GetContextAsync();
                        wait = false;
                    }
                    if(wait)
                        await Task.Delay(1);
                }
            }
            catch(Exception e)
            {
                Log.ErrorFormat("Unexpected thread exception: {0}\n{1}", e.Message, e.StackTrace);
            }
            finally
            {
                // Always set, even after an exception, so that Stop does not wait forever.
                finished = true;
                Log.DebugFormat("HTTP server port {0}/{1} thread finished", httpPort, httpsPort);
            }
        }
    }
}
