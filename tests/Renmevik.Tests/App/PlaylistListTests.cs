using System;
using System.Linq;
using System.Threading.Tasks;
using Renmevik.Model.WebPresenter;
using Renmevik.Tests.Session;
using Renmevik.ViewModel.Organizer;
using Renmevik.ViewModel.Presenter;
using Renmevik.ViewModel.Session;
using Xunit;
using MobilePresenterData = Renmevik.Model.RemotePresenter.MobilePresenterData;
using RemotePresenterItemFactory = Renmevik.Model.RemotePresenter.PresenterItemFactory;

namespace Renmevik.Tests.App
{
    /// <summary>
    /// The playlists screen's lister over the back-end stand-in: its kind buttons pick the
    /// playlists listed.
    /// </summary>
    [Collection("BackEnd")]
    public class PlaylistListTests
    {
        private readonly BackEndFixture m_backEnd;

        public PlaylistListTests(BackEndFixture backEnd)
        {
            m_backEnd = backEnd;
        }

        [Fact]
        public async Task ThePlaylistsOfTheKindPickedAreListedByName()
        {
            long channel = await m_backEnd.CreateAccountAsync("playlists-screen@example.org", "pw");
            await m_backEnd.AdminAsync("playlists", new { ChannelId = channel, Name = "Best of", Items = new object[0] }, "playlistId");
            await m_backEnd.AdminAsync("smartplaylists", new { ChannelId = channel, Name = "All goals", Text = "goal" }, "playlistId");
            var factory = new RemotePresenterItemFactory(new PresenterItemViewModelFactory(), new PresenterItemFactoryConfiguration());
            var context = new MobilePresenterData("en", new[] { "en" }, factory);
            factory.PresenterContext = context;
            context.SessionManager.Server = m_backEnd.Server.BaseUrl;
            Assert.True(await BackEndFixture.SignInAsync(context.SessionManager, new LoginViewModel(context) { UserName = "playlists-screen@example.org", Password = "pw" }.Login));
            var lister = new PlaylistPresenterItemListerViewModel();
            lister.InitPresenterContext(context);
            lister.SortingViewModel.Sort(Renmevik.Model.Presenter.PlaylistSortOrder.Name);

            Assert.Equal(new[] { "All goals", "Best of" }, await ListedAsync(lister, () => lister.Activate(true)));
            Assert.Equal(new[] { "Best of" }, await ListedAsync(lister, () => lister.SearchViewModel.SearchKind(PlaylistKind.Static)));
            Assert.Equal(new[] { "All goals" }, await ListedAsync(lister, () => lister.SearchViewModel.SearchKind(PlaylistKind.Smart)));
        }

        private static async Task<string[]> ListedAsync(PlaylistPresenterItemListerViewModel lister, Action action)
        {
            var listed = new TaskCompletionSource<string[]>(TaskCreationOptions.RunContinuationsAsynchronously);
            System.ComponentModel.PropertyChangedEventHandler onChanged = (s, e) =>
            {
                if (e.PropertyName == "PresenterItemList" && lister.PresenterItemList != null)
                    listed.TrySetResult(lister.PresenterItemList.Select(p => p.Name).ToArray());
            };
            lister.PropertyChanged += onChanged;
            action();
            string[] names = await listed.Task.WaitAsync(TimeSpan.FromSeconds(10));
            lister.PropertyChanged -= onChanged;
            return names;
        }
    }
}
