/*
 * Signs in through LoginViewModel against the shared BackEndFixture, then checks both the client
 * state and the server's store. It covers password sign-in, refused credentials, automatic login
 * ids across devices, external logins linked to accounts, and logout. Each test creates its own
 * account and TestSessionContext, passes a login method to BackEndFixture.SignInAsync and asserts
 * on its result. It then inspects SessionManager, the TestLoginSettings and
 * m_backEnd.Server.Store.
 */
using System;
using System.Threading.Tasks;
using Renmevik.DCPSecurity.Base;
using Renmevik.Model.Session;
using Renmevik.ViewModel.Session;
using Xunit;

namespace Renmevik.Tests.Session
{
    /// <summary>
    /// Shares one back end with the other classes of the BackEnd collection, so accounts made in
    /// one test stay visible to the others.
    /// </summary>
    [Collection("BackEnd")]
    public class SignInTests
    {
        private readonly BackEndFixture m_backEnd;

        public SignInTests(BackEndFixture backEnd)
        {
            m_backEnd = backEnd;
        }

        [Fact]
        public async Task SignInKeepsTheTokenAndUserAndStoresTheAutomaticLoginId()
        {
            await m_backEnd.CreateAccountAsync("ann@example.org", "secret-1");
            TestSessionContext session = m_backEnd.CreateSession();
            var settings = new TestLoginSettings();
            var login = new LoginViewModel(session) { LoginSettings = settings, UserName = "ann@example.org", Password = "secret-1" };

            // The result of SignInAsync is asserted as the sign-in outcome. Login uses the
            // UserName and Password set above.
            Assert.True(await BackEndFixture.SignInAsync(session.SessionManager, login.Login));

            Assert.True(login.IsUserLoggedIn);
            Assert.False(login.HasLoginFailed);
            Assert.False(string.IsNullOrEmpty(session.SessionManager.SecurityToken));
            Assert.Equal("ann@example.org", session.SessionManager.UserInfo.UserName);
            Assert.Equal("ann@example.org", login.Email);
            Assert.True(login.HasDefaultAvatar);
            // With the default avatar, the initial is the name's first letter in upper case:
            // "ann…" gives "A".
            Assert.Equal("A", login.AvatarInitial);
            Assert.Equal(session.SessionManager.UserInfo.AccountId, settings.AccountId);
            // After a successful sign-in, the settings hold the account id and an automatic login
            // id for later sign-ins.
            Assert.False(string.IsNullOrEmpty(settings.AutomaticLoginId));
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public async Task BadCredentialsAreRefused(bool knownUser)
        {
            // The GUID makes the name unique for each row, since both rows create an account in
            // the same back end.
            string userName = "bob" + Guid.NewGuid().ToString("N") + "@example.org";
            await m_backEnd.CreateAccountAsync(userName, "secret-2");
            TestSessionContext session = m_backEnd.CreateSession();
            var login = new LoginViewModel(session) { LoginSettings = new TestLoginSettings() };
            // A known user with a wrong password, or an unknown user with the right one.
            login.UserName = knownUser ? userName : "x" + userName;
            login.Password = knownUser ? "wrong" : "secret-2";

            Assert.False(await BackEndFixture.SignInAsync(session.SessionManager, login.Login));

            Assert.False(login.IsUserLoggedIn);
            Assert.True(login.HasLoginFailed);
            Assert.Null(session.SessionManager.SecurityToken);
            // Both cases report InvalidCredentials, and no security token is kept.
            Assert.Equal(CreateSecurityTokenOperationStatusEnum.InvalidCredentials, login.LoginResponse.OperationStatusFromInt);
        }

        [Fact]
        public async Task AnAutomaticLoginIdSignsItsDeviceInUntilItSignsOutAndARefusedOneIsDropped()
        {
            await m_backEnd.CreateAccountAsync("cid@example.org", "secret-3");
            var settings = new TestLoginSettings();
            TestSessionContext first = m_backEnd.CreateSession();
            var firstLogin = new LoginViewModel(first) { LoginSettings = settings, UserName = "cid@example.org", Password = "secret-3" };
            Assert.True(await BackEndFixture.SignInAsync(first.SessionManager, firstLogin.Login));
            // The id the first password sign-in stored in the shared settings.
            string automaticLoginId = settings.AutomaticLoginId;

            // Another device of the account signs in: the first device's id still signs it in.
            TestSessionContext other = m_backEnd.CreateSession();
            // This device has its own settings, so its sign-in cannot overwrite the first device's
            // id.
            var otherLogin = new LoginViewModel(other) { LoginSettings = new TestLoginSettings(), UserName = "cid@example.org", Password = "secret-3" };
            Assert.True(await BackEndFixture.SignInAsync(other.SessionManager, otherLogin.Login));
            TestSessionContext second = m_backEnd.CreateSession();
            var secondLogin = new LoginViewModel(second) { LoginSettings = settings };
            // The second session shares the first device's settings, so TryAutomaticLogin signs in
            // with that id and no credentials, and it fills UserName in.
            Assert.True(await BackEndFixture.SignInAsync(second.SessionManager, secondLogin.TryAutomaticLogin));
            Assert.Equal("cid@example.org", secondLogin.UserName);
            Assert.Equal(automaticLoginId, settings.AutomaticLoginId);

            // Once the device signed out, its id is refused.
            secondLogin.Logout();
            // Waits until the server store no longer finds the id, since the server finishes the
            // logout after Logout returns.
            Assert.True(await BackEndFixture.WaitForAsync(() => m_backEnd.Server.Store.FindByAutomaticLoginId(automaticLoginId) == null));
            // Puts the id back into settings, so the third attempt offers an id the server no
            // longer knows.
            settings.AutomaticLoginId = automaticLoginId;
            TestSessionContext third = m_backEnd.CreateSession();
            var thirdLogin = new LoginViewModel(third) { LoginSettings = settings };
            Assert.False(await BackEndFixture.SignInAsync(third.SessionManager, thirdLogin.TryAutomaticLogin));
            // The refused id is dropped from the settings.
            Assert.Null(settings.AutomaticLoginId);
        }

        [Theory]
        [InlineData("ms-id-1", true)]
        [InlineData("ms-id-2", false)]
        public async Task AnExternalLoginSignsInOnlyTheAccountLinkedToIt(string providerUserId, bool linked)
        {
            // The account name includes providerUserId, so each row gets its own account. The link
            // uses either this id or "other".
            await m_backEnd.CreateAccountAsync("hal" + providerUserId + "@example.org", "secret-8",
                new object[] { new { Provider = (int)ExternalLoginProviderEnum.microsoft, UserId = linked ? providerUserId : "other" } });
            TestSessionContext session = m_backEnd.CreateSession();
            var login = new LoginViewModel(session) { LoginSettings = new TestLoginSettings() };
            // The email differs from the account's name, so a match can only come from the
            // provider and UserId.
            var info = new ExternalLoginInfo { ProviderName = ExternalLoginProviderEnum.microsoft, UserId = providerUserId, UserEmail = "hal@example.org" };

            Assert.Equal(linked, await BackEndFixture.SignInAsync(session.SessionManager, () => login.TryExternalLogin(info)));
            Assert.Equal(linked, login.IsUserLoggedIn);
        }

        [Fact]
        public async Task LogoutEndsTheSessionOnTheServer()
        {
            await m_backEnd.CreateAccountAsync("dee@example.org", "secret-4");
            TestSessionContext session = m_backEnd.CreateSession();
            var login = new LoginViewModel(session) { LoginSettings = new TestLoginSettings(), UserName = "dee@example.org", Password = "secret-4" };
            Assert.True(await BackEndFixture.SignInAsync(session.SessionManager, login.Login));
            string token = session.SessionManager.SecurityToken;

            login.Logout();

            Assert.False(login.IsUserLoggedIn);
            // Logout clears the view model's automatic login id.
            Assert.Null(login.AutomaticLoginId);
            // Checks up to 100 times, 20 ms apart, for about 2 seconds in all, before the final
            // assert.
            for (int i = 0; i < 100 && m_backEnd.Server.Store.FindBySecurityToken(token) != null; i++)
                await Task.Delay(20);
            Assert.Null(m_backEnd.Server.Store.FindBySecurityToken(token));
        }
    }
}
