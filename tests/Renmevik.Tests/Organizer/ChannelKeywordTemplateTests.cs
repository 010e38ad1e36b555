/*
 * Creates a channel account on the back-end fixture, stores match and segment keyword templates
 * through the admin call, and signs in as that account. It then builds the channel's keyword
 * editors and checks each one against the templates: the match editor gets the default keyword,
 * the segment editor one templated editor per template, and the scene editor none. The collection
 * attribute puts this class with the other back-end tests, which xUnit runs one after another on a
 * shared fixture.
 */
using System.Linq;
using System.Threading.Tasks;
using Renmevik.Model.WebPresenter;
using Renmevik.Tests.Session;
using Renmevik.ViewModel.Publisher;
using Renmevik.ViewModel.Session;
using Xunit;

namespace Renmevik.Tests.Organizer
{
    /// <summary>The publisher's keyword editors filled from a channel's templates on the back-end stand-in.</summary>
    [Collection("BackEnd")]
    public class ChannelKeywordTemplateTests
    {
        private readonly BackEndFixture m_backEnd;

        public ChannelKeywordTemplateTests(BackEndFixture backEnd)
        {
            m_backEnd = backEnd;
        }

        [Fact]
        public async Task TheKeywordEditorsOfAChannelFollowItsTemplates()
        {
            // Each test uses its own account address, so its channel and templates are kept apart
            // from the other back-end tests.
            long channel = await m_backEnd.CreateAccountAsync("web-kwt@example.org", "pw");
            await m_backEnd.AdminAsync("keywordtemplates", new
            {
                ChannelId = channel,
                Templates = new
                {
                    Match = new[] { new { CategoryKeyword = "Team", DefaultValue = "Home", ValueList = new[] { "Home", "Away" } } },
                    Segment = new[] { new { CategoryKeyword = "Action", IsOptional = true }, new { CategoryKeyword = "Player", IsOptional = true } },
                },
            }, "channelId");
            TestSessionContext session = m_backEnd.CreateSession();
            session.LibraryDataRetrieverFactory = new LibraryDataRetrieverFactory();
            Assert.True(await BackEndFixture.SignInAsync(session.SessionManager, new LoginViewModel(session) { UserName = "web-kwt@example.org", Password = "pw" }.Login));
            var editor = new ChannelTemplatedKeywordListEditViewModel();
            editor.InitSessionContext(session);

            // Builds the editors for the channel created above, whose id is passed as the pool.
            await editor.BuildForPoolAsync(channel);

            Assert.True(editor.IsReady);
            // Only the match template has a default value, so the match keywords hold one entry,
            // category and value joined as Team|Home.
            Assert.Equal("Team|Home", string.Join(";", editor.MatchKeywordEditViewModel.Keywords.Select(k => string.Join("|", k))));
            // The two optional segment templates give two templated editors.
            Assert.Equal(2, ((TemplatedKeywordListEditViewModel)editor.SegmentKeywordEditViewModel).TemplatedKeywordEditViewModels.Count);
            // No scene templates were stored, so the scene editor has none.
            Assert.False(((TemplatedKeywordListEditViewModel)editor.SceneKeywordEditViewModel).HasTemplates);
        }
    }
}
