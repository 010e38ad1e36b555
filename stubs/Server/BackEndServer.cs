// Stand-in for the back-end web service: answers the sign-in and activation calls of
// Renmevik.Model.WebSession.WebServiceClient ("POST /api/{Operation}", JSON in and out) from a
// BackEndStore, on 127.0.0.1. The "/admin/..." calls set up products and accounts (with their
// licences); the app never makes them, a test or the operator does.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Hosting.Server;
using Microsoft.AspNetCore.Hosting.Server.Features;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;

namespace BackEndServer
{
    public record ClientAppInfoData(Guid ProductCode, string ProductUniqueId, string ProductVersion, string DeviceId);
    public record CreateSecurityTokenRequest(string UserName, string Password, ClientAppInfoData ClientAppInfo);
    public record AutomaticLoginRequest(string AutomaticLoginId, ClientAppInfoData ClientAppInfo);
    public record ExternalLoginRequest(int ProviderName, string UserId, string UserEmail, ClientAppInfoData ClientAppInfo);
    public record SecurityTokenRequest(string SecurityToken);
    public record CreateActivationRequest(string DeviceId, string DeviceName, Guid ProductId, string SecurityToken);
    public record LicenseData(Guid ProductId, DateTime? ExpiresUtc);
    public record ExternalLoginData(int Provider, string UserId);
    public record CreateAccountRequest(string UserName, string Password, string Email, List<LicenseData> Licenses, List<ExternalLoginData> ExternalLogins);
    public record CreateProductRequest(Guid ProductId, int MaxActivations, long RefreshPeriodSeconds);

    public sealed partial class BackEndServer : IAsyncDisposable
    {
        // The status numbers of Renmevik.DCPSecurity.Base.CreateSecurityTokenOperationStatusEnum
        // and CreateActivationOperationStatusEnum.
        private const int LoginSuccess = 0, InvalidCredentials = 1, InvalidAutomaticLoginId = 3, UnknownExternalLogin = 4;
        private const int ActivationSuccess = 0, LicenseMissing = 1, ActivationQuotaReached = 2, SubscriptionExpired = 3,
                          ProductNotAllowed = 5, InvalidSecurityToken = 7;

        private BackEndServer(WebApplication app, BackEndStore store)
        {
            m_app = app;
            Store = store;
            IdentityProvider = new IdentityProvider(() => BaseUrl);
        }

        public BackEndStore Store { get; }

        public ContentStore Content { get; } = new ContentStore();

        /// <summary>The outside sign-in service that the server also plays.</summary>
        public IdentityProvider IdentityProvider { get; private set; }

        /// <summary>The server's base address, "http://127.0.0.1:PORT/".</summary>
        public string BaseUrl { get; private set; }

        /// <summary>Starts the server on 127.0.0.1 at the port (0: a free one).</summary>
        public static async Task<BackEndServer> StartAsync(int port, BackEndStore store = null)
        {
            WebApplicationBuilder builder = WebApplication.CreateBuilder();
            builder.Logging.ClearProviders();
            builder.WebHost.UseUrls(string.Format("http://127.0.0.1:{0}", port));
            WebApplication app = builder.Build();
            var server = new BackEndServer(app, store ?? new BackEndStore());
            server.Map();
            await app.StartAsync();
            string address = app.Services.GetRequiredService<IServer>().Features.Get<IServerAddressesFeature>().Addresses.First();
            server.BaseUrl = address.TrimEnd('/') + "/";
            return server;
        }

        public async ValueTask DisposeAsync()
        {
            await m_app.StopAsync();
            await m_app.DisposeAsync();
        }

        private void Map()
        {
            m_app.MapPost("/api/CreateSecurityToken", (CreateSecurityTokenRequest r) =>
                SignIn(Store.CheckCredentials(r.UserName, r.Password), InvalidCredentials, null));
            m_app.MapPost("/api/CreateSecurityTokenFromAutomaticLogin", (AutomaticLoginRequest r) =>
                SignIn(Store.FindByAutomaticLoginId(r.AutomaticLoginId), InvalidAutomaticLoginId, r.AutomaticLoginId));
            m_app.MapPost("/api/CreateSecurityTokenFromExternalLogin", (ExternalLoginRequest r) =>
                SignIn(Store.FindByExternalLogin(r.ProviderName, r.UserId), UnknownExternalLogin, null));
            m_app.MapPost("/api/DeleteSecurityToken", (SecurityTokenRequest r) => Store.CloseSession(r.SecurityToken));
            m_app.MapPost("/api/CreateActivation", (CreateActivationRequest r) => CreateActivation(r));
            MapMedia();

            m_app.MapPost("/admin/products", (CreateProductRequest r) =>
            {
                Product product = Store.CreateProduct(r.ProductId, r.MaxActivations, r.RefreshPeriodSeconds);
                return new { PublicKey = Convert.ToBase64String(product.SigningKey.ExportSubjectPublicKeyInfo()) };
            });
            m_app.MapPost("/admin/accounts", (CreateAccountRequest r) =>
            {
                Account account = Store.CreateAccount(r.UserName, r.Password);
                account.Email = r.Email ?? (r.UserName != null && r.UserName.Contains('@') ? r.UserName : null);
                account.PersonalChannelId = Content.AddChannel(new Channel { OwnerAccountId = account.AccountId, Name = r.UserName }).Id;
                foreach (LicenseData license in r.Licenses ?? new List<LicenseData>())
                    account.Licenses[license.ProductId] = license.ExpiresUtc;
                foreach (ExternalLoginData login in r.ExternalLogins ?? new List<ExternalLoginData>())
                    account.ExternalLogins.Add(login.Provider + "/" + login.UserId);
                return new { AccountId = account.AccountId, PersonalChannelId = account.PersonalChannelId };
            });
            MapContent();
            MapLists();
            MapSearch();
            MapSynch();
            MapBranding();
            MapNavigation();
            MapShare();
            IdentityProvider.Map(m_app);
        }

        /// <summary>Signs the account in; a device that signed in by its automatic login id keeps it.</summary>
        private object SignIn(Account account, int refusal, string automaticLoginId)
        {
            if (account == null)
                return new { OperationStatusAsInt = refusal };

            var session = Store.OpenSession(account, automaticLoginId);
            return new
            {
                OperationStatusAsInt = LoginSuccess,
                SecurityToken = session.Token,
                AutomaticLoginId = session.AutomaticLoginId,
                UserInfo = new
                {
                    AccountId = account.AccountId,
                    UserName = account.UserName,
                    Email = account.Email,
                    AvatarUrl = account.AvatarUrl,
                    AvatarBackgroundColor = account.AvatarBackgroundColor,
                    PersonalChannelId = account.PersonalChannelId,
                    HasLicense = account.Licenses.Count > 0,
                },
            };
        }

        private object CreateActivation(CreateActivationRequest r)
        {
            Account account = Store.FindBySecurityToken(r.SecurityToken);
            if (account == null)
                return new { OperationStatusAsInt = InvalidSecurityToken };

            Product product = Store.FindProduct(r.ProductId);
            if (product == null)
                return new { OperationStatusAsInt = ProductNotAllowed };

            if (!account.Licenses.TryGetValue(product.ProductId, out DateTime? expiresUtc))
                return new { OperationStatusAsInt = LicenseMissing };

            DateTime now = DateTime.UtcNow;
            if (expiresUtc.HasValue && expiresUtc.Value <= now)
                return new { OperationStatusAsInt = SubscriptionExpired };

            if (!Store.TryAddActivation(account, product, r.DeviceId ?? string.Empty))
                return new { OperationStatusAsInt = ActivationQuotaReached };

            return new { OperationStatusAsInt = ActivationSuccess, ActivationCode = BackEndStore.SignActivation(product, r.DeviceId, account.AccountId, now) };
        }

        private readonly WebApplication m_app;
    }
}
