using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Json;
using System.Threading.Tasks;
using Renmevik.Component.ReporterLib;
using Renmevik.Model.Session;
using Renmevik.Model.WebSession;
using Renmevik.ViewModel;
using Xunit;

namespace Renmevik.Tests.Session
{
    /// <summary>
    /// The session tests share one back-end: the web service clients go to the one server that
    /// the last session set (WebServiceClientMobileAdapter.ServerBaseUrl).
    /// </summary>
    [CollectionDefinition("BackEnd")]
    public class BackEndCollection : ICollectionFixture<BackEndFixture> { }

    /// <summary>Starts the back-end stand-in on a free port of 127.0.0.1 for the session tests.</summary>
    public sealed class BackEndFixture : IAsyncLifetime
    {
        public BackEndServer.BackEndServer Server { get; private set; }

        public async Task InitializeAsync()
        {
            Server = await BackEndServer.BackEndServer.StartAsync(0);
        }

        public async Task DisposeAsync()
        {
            await Server.DisposeAsync();
        }

        /// <summary>Registers a product on the server; gives its public key.</summary>
        public async Task<string> CreateProductAsync(Guid productId, int maxActivations)
        {
            using (var http = new HttpClient())
            {
                var response = await http.PostAsJsonAsync(Server.BaseUrl + "admin/products", new { ProductId = productId, MaxActivations = maxActivations, RefreshPeriodSeconds = 86400 });
                response.EnsureSuccessStatusCode();
                return (await response.Content.ReadFromJsonAsync<Dictionary<string, object>>())["publicKey"].ToString();
            }
        }

        /// <summary>Creates an account, licensed for the given products.</summary>
        public Task<long> CreateAccountAsync(string userName, string password, params Guid[] licensedProducts)
        {
            return CreateAccountAsync(userName, password, new object[0], licensedProducts);
        }

        /// <summary>Creates an account with outside sign-in links ({ Provider, UserId }).</summary>
        public async Task<long> CreateAccountAsync(string userName, string password, object[] externalLogins, params Guid[] licensedProducts)
        {
            var licenses = new List<object>();
            foreach (Guid productId in licensedProducts)
                licenses.Add(new { ProductId = productId });
            using (var http = new HttpClient())
            {
                var response = await http.PostAsJsonAsync(Server.BaseUrl + "admin/accounts", new { UserName = userName, Password = password, Licenses = licenses, ExternalLogins = externalLogins });
                response.EnsureSuccessStatusCode();
                return (await response.Content.ReadFromJsonAsync<Dictionary<string, long>>())["personalChannelId"];
            }
        }

        /// <summary>Posts an admin call of the server; gives the named number of its answer.</summary>
        public async Task<long> AdminAsync(string call, object request, string answer)
        {
            using (var http = new HttpClient())
            {
                var response = await http.PostAsJsonAsync(Server.BaseUrl + "admin/" + call, request);
                response.EnsureSuccessStatusCode();
                return answer == null ? 0 : (await response.Content.ReadFromJsonAsync<Dictionary<string, long>>())[answer];
            }
        }

        /// <summary>Runs a sign-in and waits until the session says how it ended.</summary>
        public static async Task<bool> SignInAsync(ISessionManager sessionManager, Action signIn)
        {
            var done = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
            EventHandler loggedIn = (s, e) => done.TrySetResult(true);
            LoginFailedHandler failed = (s, r, x) => done.TrySetResult(false);
            sessionManager.LoggedIn += loggedIn;
            sessionManager.LoginFailed += failed;
            signIn();
            bool result = await done.Task.WaitAsync(TimeSpan.FromSeconds(10));
            sessionManager.LoggedIn -= loggedIn;
            sessionManager.LoginFailed -= failed;
            return result;
        }

        /// <summary>Polls the condition until it holds or the time runs out; tells whether it holds.</summary>
        public static async Task<bool> WaitForAsync(Func<bool> condition, int timeoutMilliseconds = 5000)
        {
            var clock = System.Diagnostics.Stopwatch.StartNew();
            while (!condition() && clock.ElapsedMilliseconds < timeoutMilliseconds)
                await Task.Delay(20);
            return condition();
        }

        /// <summary>A session on the server, as the app's presenter data gives it.</summary>
        public TestSessionContext CreateSession()
        {
            return new TestSessionContext(new SessionManager(new FreezeManager()) { Server = Server.BaseUrl });
        }
    }

    public class TestSessionContext : ISessionContext
    {
        public TestSessionContext(ISessionManager sessionManager) { SessionManager = sessionManager; }
        public ISessionManager SessionManager { get; }
        public ILibrarySession LibrarySession { get { return null; } }
        public ILibraryDataRetrieverFactory LibraryDataRetrieverFactory { get; set; }
    }

    public class TestLoginSettings : ILoginSettings
    {
        public string Username { get; set; }
        public string Password { get; set; }
        public string AutomaticLoginId { get; set; }
        public string UniqueUserId { get; set; }
        public int AccountId { get; set; }
        public long PersonalChannelId { get; set; }
        public long DefaultChannel { get; set; }
        public long DefaultCollection { get; set; }
        public IComponentLogger ComponentLogger { get; set; }
        public void SetDefaultValueForChannelAndCollection() { }
    }
}
