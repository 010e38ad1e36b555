using Renmevik.Application.EasyCapture;
using Renmevik.Library.Base;
using Renmevik.Model.LocalPresenter;
using Renmevik.Model.Presenter;
using Renmevik.Tests.Session;
using Xunit;

namespace Renmevik.Tests.App
{
    /// <summary>
    /// The tagger's item editor through the host, begun behind the licence gate at the organizer:
    /// the match navigator's name, tapped on its selected row, opens the editor of the document's name.
    /// </summary>
    [Collection("BackEnd")]
    public class TaggerItemEditorTests
    {
        readonly BackEndFixture m_backEnd;

        public TaggerItemEditorTests(BackEndFixture backEnd)
        {
            m_backEnd = backEnd;
        }

        [Fact]
        public void TheItemEditorRenamesTheStoredMatchAndRefusesAnEmptyName()
        {
            SharedApp.Run(m_backEnd, host =>
            {
                IPresenterItemMatch match = TaggerActivityTests.StoreVideoMatch(host);
                TaggerActivityTests.OpenFromOrganizer(host, match, typeof(TaggerActivity));

                // A first tap selects the match's row (when not yet), a tap on the selected row opens the editor.
                for (int i = 0; i < 2 && host.Dialogs.Count == 0; i++)
                    host.Execute("tap NameLabel");
                Assert.Contains("dialog AlertDialog \"Name\"", host.Execute("tree"));

                // An empty name disables the rename button.
                host.Execute("type focused");
                Assert.Contains("button positive \"Rename\" [disabled]", host.Execute("tree"));
                Assert.Equal("positive is disabled", host.Execute("tap positive"));

                host.Execute("type focused Final");
                Assert.Equal("tapped positive", host.Execute("tap positive"));
                Assert.Contains("TextView #NameLabel \"Final\"", host.Execute("tree"));

                // Back closes the tagger: the stored match and the organizer's list have the new name.
                host.Execute("back");
                Assert.True(host.WaitFor(() => host.Top is OrganizerActivity, 5000), host.Execute("screens"));
                Assert.Equal("Final", TxManager.Instance.LoadMatch(match.Id, out bool mediaAreLocal).Name);
                var lister = ((RenmevikExpressApplication)host.Application).ApplicationController.ApplicationViewModel.LocalOrganizerViewModel.BrowsingViewModel.PresenterItemListerViewModel;
                Assert.Contains(lister.PresenterItemList, item => item.Id == match.Id && item.Name == "Final");
            });
        }
    }
}
