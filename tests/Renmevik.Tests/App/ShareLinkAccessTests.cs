/*
 * Tests how ApplicationContextRetriever turns a shared link into an application context and then
 * asks the back-end what the signed-in user may do with the content behind it. A link is built
 * from a seeded channel, collection and match. TryRetrieveApplicationContextAsync parses the link
 * first, and RetrieveContextAccesRightsAsync then reports flags for the session the retriever was
 * given. Links with another scheme, or text that is not a link at all, give no context, no app
 * support and no flags.
 */
using System.Threading.Tasks;
using Renmevik.Library.Base;
using Renmevik.Library.Common;
using Renmevik.Library.Web;
using Renmevik.Model.WebSession;
using Renmevik.Tests.Session;
using Renmevik.ViewModel.Session;
using Xunit;

namespace Renmevik.Tests.App
{
    /// <summary>A shared link as the app opens it: its context, then the user's access to it on the back-end.</summary>
    [Collection("BackEnd")]
    public class ShareLinkAccessTests
    {
        readonly BackEndFixture m_backEnd;

        public ShareLinkAccessTests(BackEndFixture backEnd)
        {
            m_backEnd = backEnd;
        }

        /// <summary>
        /// Returns the whole session context; callers take its SessionManager for the retriever.
        /// The assertion fails the test if sign-in does not succeed.
        /// </summary>
        async Task<TestSessionContext> SignInAsync(string userName)
        {
            TestSessionContext session = m_backEnd.CreateSession();
            Assert.True(await BackEndFixture.SignInAsync(session.SessionManager, new LoginViewModel(session) { UserName = userName, Password = "pw" }.Login));
            return session;
        }

        [Fact]
        public async Task AMatchLinkOpensThePlayerAndOnlyItsOwnerMayReadIt()
        {
            long channel = await m_backEnd.CreateAccountAsync("ria@example.org", "pw");
            await m_backEnd.CreateAccountAsync("sam@example.org", "pw");
            long collection = await m_backEnd.AdminAsync("collections", new { ChannelId = channel, Name = "Cup" }, "collectionId");
            long match = await m_backEnd.AdminAsync("matches", new { ChannelId = channel, CollectionId = collection, Name = "Semi" }, "matchId");
            // Built from the same reference the match was created under, so the link points at the
            // seeded match.
            string url = new WebLinkBuilder("https://www.videoportal.example").BuildPresenterUrl(new DCPReference(channel, collection, match), false);

            var owner = new ApplicationContextRetriever((await SignInAsync("ria@example.org")).SessionManager, url);
            IApplicationContext context = await owner.TryRetrieveApplicationContextAsync();
            Assert.Equal(ApplicationMode.ViewModeEnum.Player, context.ApplicationMode.ViewMode);
            Assert.True(owner.IsSupportedByApps);
            Assert.False(owner.HasLimitedAccess);
            // The owner gets the existence flag and the read flag combined.
            Assert.Equal(ContentAccessFlags.CONTENT_EXISTS | ContentAccessFlags.HAS_READ_ACCESS_RIGHT, await owner.RetrieveContextAccesRightsAsync());

            // Same link with the second account; context retrieval runs first here as well, before
            // the rights are asked.
            var other = new ApplicationContextRetriever((await SignInAsync("sam@example.org")).SessionManager, url);
            await other.TryRetrieveApplicationContextAsync();
            // Only CONTENT_EXISTS: the match is reported as existing, but this account has no read
            // right.
            Assert.Equal(ContentAccessFlags.CONTENT_EXISTS, await other.RetrieveContextAccesRightsAsync());
        }

        [Theory]
        [InlineData("ftp://www.videoportal.example/Player")]
        [InlineData("not a link")]
        public async Task ALinkTheAppCannotReadGivesNoContextAndNoAccess(string url)
        {
            // No sign-in is done here; only the link varies between the cases.
            var retriever = new ApplicationContextRetriever(m_backEnd.CreateSession().SessionManager, url);

            Assert.Null(await retriever.TryRetrieveApplicationContextAsync());
            Assert.False(retriever.IsSupportedByApps);
            // With no context, the access query returns NONE rather than failing.
            Assert.Equal(ContentAccessFlags.NONE, await retriever.RetrieveContextAccesRightsAsync());
        }
    }
}
