/*
 * Optionally creates an account, opens a new session on the back end and signs it in through the
 * app's login view model with a shared password. It fails the test if sign-in does not succeed.
 * Callers that already created the account pass false so it is not created twice.
 */
using System.Threading.Tasks;
using Renmevik.Tests.Session;
using Renmevik.ViewModel.Session;
using Xunit;

namespace Renmevik.Tests.Publishing
{
    /// <summary>A new account of the back-end stand-in, signed in through the app's login.</summary>
    internal static class SignedInSession
    {
        public static async Task<TestSessionContext> CreateAsync(BackEndFixture backEnd, string userName, bool createAccount = true)
        {
            if (createAccount)
                await backEnd.CreateAccountAsync(userName, "secret-1");
            TestSessionContext session = backEnd.CreateSession();
            var login = new LoginViewModel(session) { LoginSettings = new TestLoginSettings(), UserName = userName, Password = "secret-1" };
            Assert.True(await BackEndFixture.SignInAsync(session.SessionManager, login.Login));
            return session;
        }
    }
}
