/*
 * Every call goes through Invoke, which captures the caller's synchronization context, runs
 * PostAsync on the thread pool and posts the completion back to raise the call's event. PostAsync
 * turns the request object into a JSON body, posts it with one HttpClient shared by all instances,
 * and reads the answer back into the call's result type. A non-success status becomes a
 * WebServiceClientResultException carrying the status code and the server's text. An instance
 * holds only its normalized base address; the JSON options and the completion lock are shared by
 * all.
 */
using System;
using System.ComponentModel;
using System.Net.Http;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;
using Renmevik.DCPSecurity.Base;

namespace Renmevik.Model.WebSession
{
    /// <summary>
    /// The back-end's web service. Each call XxxAsync posts its arguments as a JSON object to
    /// "{server}api/Xxx" and raises XxxCompleted with the JSON answer (or the error) on the
    /// caller's synchronization context. The server is WebServiceClientMobileAdapter.ServerBaseUrl
    /// unless given.
    /// </summary>
    public partial class WebServiceClient
    {
        public static WebServiceClient Create()
        {
            // The adapter's address is read when Create is called, so a client made before the
            // session changes it keeps the old server.
            return new WebServiceClient(WebServiceClientMobileAdapter.ServerBaseUrl);
        }

        public WebServiceClient(string serverBaseUrl)
        {
            if (string.IsNullOrEmpty(serverBaseUrl))
                throw new ArgumentException("No server address.", "serverBaseUrl");
            // A trailing slash is added so that "api/" can be appended directly: a base of "x"
            // becomes "x/", and a base already ending in "/" is kept.
            m_serverBaseUrl = serverBaseUrl.EndsWith("/") ? serverBaseUrl : serverBaseUrl + "/";
        }

        public string ServerBaseUrl
        {
            get { return m_serverBaseUrl; }
        }

        #region Sign-in

        /// <summary>Signs in with a user name and password.</summary>
        public void CreateSecurityTokenAsync(string userName, string password, ClientAppInfo clientAppInfo, object userState = null)
        {
            Invoke<CreateSecurityTokenResult>("CreateSecurityToken", new { UserName = userName, Password = password, ClientAppInfo = clientAppInfo },
                   userState, e => CreateSecurityTokenCompleted?.Invoke(this, e));
        }

        public event EventHandler<AsyncCompletedEventArgs<CreateSecurityTokenResult>> CreateSecurityTokenCompleted;

        /// <summary>Signs in with the automatic login id of an earlier sign-in.</summary>
        public void CreateSecurityTokenFromAutomaticLoginAsync(AutomaticLoginInfo automaticLoginInfo, object userState = null)
        {
            // The info object itself is the request, so its own properties become the JSON fields,
            // unlike the anonymous wrappers the other calls post.
            Invoke<CreateSecurityTokenResult>("CreateSecurityTokenFromAutomaticLogin", automaticLoginInfo,
                   userState, e => CreateSecurityTokenFromAutomaticLoginCompleted?.Invoke(this, e));
        }

        public event EventHandler<AsyncCompletedEventArgs<CreateSecurityTokenResult>> CreateSecurityTokenFromAutomaticLoginCompleted;

        /// <summary>Signs in with an account vouched for by an outside sign-in service.</summary>
        public void CreateSecurityTokenFromExternalLoginAsync(ExternalLoginInfo externalLoginInfo, object userState = null)
        {
            Invoke<CreateSecurityTokenResult>("CreateSecurityTokenFromExternalLogin", externalLoginInfo,
                   userState, e => CreateSecurityTokenFromExternalLoginCompleted?.Invoke(this, e));
        }

        public event EventHandler<AsyncCompletedEventArgs<CreateSecurityTokenResult>> CreateSecurityTokenFromExternalLoginCompleted;

        /// <summary>Ends the session of a security token.</summary>
        public void DeleteSecurityTokenAsync(string securityToken, object userState = null)
        {
            Invoke<bool>("DeleteSecurityToken", new { SecurityToken = securityToken },
                   userState, e => DeleteSecurityTokenCompleted?.Invoke(this, e));
        }

        public event EventHandler<AsyncCompletedEventArgs<bool>> DeleteSecurityTokenCompleted;

        #endregion

        #region Activation

        /// <summary>Activates a device for the signed-in account's licence of the product.</summary>
        public void CreateActivationAsync(string deviceId, string deviceName, Guid productId, string securityToken, object userState = null)
        {
            Invoke<CreateActivationResult>("CreateActivation", new { DeviceId = deviceId, DeviceName = deviceName, ProductId = productId, SecurityToken = securityToken },
                   userState, e => CreateActivationCompleted?.Invoke(this, e));
        }

        public event EventHandler<AsyncCompletedEventArgs<CreateActivationResult>> CreateActivationCompleted;

        #endregion

        #region implementation details

        private void Invoke<T>(string operation, object request, object userState, Action<AsyncCompletedEventArgs<T>> raise)
        {
            // The operation must be created here, on the calling thread, before Task.Run: it
            // captures that thread's synchronization context, which the pool thread does not have.
            AsyncOperation asyncOperation = AsyncOperationManager.CreateOperation(userState);
            Task.Run(async () =>
            {
                T result = default(T);
                Exception error = null;
                try
                {
                    // Any failure (network, error status or unreadable JSON) is kept in error
                    // instead of escaping the task, and result stays default(T).
                    result = await PostAsync<T>(operation, request).ConfigureAwait(false);
                }
                catch (Exception e)
                {
                    error = e;
                }
                // Cancelled is passed as false: nothing here cancels a call.
                var args = new AsyncCompletedEventArgs<T>(result, error, false, userState);
                asyncOperation.PostOperationCompleted(state =>
                {
                    // Without a UI context, completions are still raised one at a time, as on the
                    // UI thread: handlers that join two replies (SceneListRetriever) rely on it.
                    lock (s_completionLock)
                    {
                        raise((AsyncCompletedEventArgs<T>)state);
                    }
                }, args);
            });
        }

        private async Task<T> PostAsync<T>(string operation, object request)
        {
            // PropertyNameCaseInsensitive only affects reading; the request's property names are
            // written as declared, for example SecurityToken.
            string body = JsonSerializer.Serialize(request, s_jsonOptions);
            using (var content = new StringContent(body, Encoding.UTF8, "application/json"))
            using (HttpResponseMessage response = await s_httpClient.PostAsync(m_serverBaseUrl + "api/" + operation, content).ConfigureAwait(false))
            {
                // The body is read before the status is checked so that an error's message can
                // include the server's text.
                string answer = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                if (!response.IsSuccessStatusCode)
                    throw new WebServiceClientResultException(string.Format("{0} failed: {1} {2}", operation, (int)response.StatusCode, answer));
                // An empty or malformed answer throws a JsonException here, which Invoke reports
                // as the call's error.
                return JsonSerializer.Deserialize<T>(answer, s_jsonOptions);
            }
        }

        /// <summary>
        /// One client serves every call of every instance, so connections are reused; its default
        /// timeout applies to each post.
        /// </summary>
        private static readonly HttpClient s_httpClient = new HttpClient();
        /// <summary>
        /// Static, so completions of all clients are serialized against each other, not only those
        /// of one instance.
        /// </summary>
        private static readonly object s_completionLock = new object();
        /// <summary>
        /// The same options serve both directions; case-insensitivity lets camelCase answers fill
        /// PascalCase properties.
        /// </summary>
        private static readonly JsonSerializerOptions s_jsonOptions = new JsonSerializerOptions { PropertyNameCaseInsensitive = true };

        private readonly string m_serverBaseUrl;

        #endregion
    }
}
