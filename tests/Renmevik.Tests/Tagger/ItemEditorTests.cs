/*
 * Checks that the tagger's item editors write their edits into matches saved in the local store.
 * NavigatorTests.OpenStoredMatch opens each match by id, and each test uses its own id so the
 * tests do not share stored data. Stored reloads the match straight from TxManager, so the
 * assertions see what was persisted rather than the in-memory items.
 */
using System.Linq;
using Renmevik.Model.LocalPresenter;
using Renmevik.Model.Presenter;
using Renmevik.Tests.Presenter;
using Renmevik.ViewModel.Tagger;
using Xunit;

namespace Renmevik.Tests.Tagger
{
    /// <summary>
    /// The tagger's item editor pages over the navigator of a stored match: the page follows the
    /// selection and a saved edit lands in the stored document.
    /// </summary>
    [Collection("LocalStore")]
    public class ItemEditorTests : LocalStoreTestBase
    {
        static Renmevik.Library.Base.Document Stored(long matchId)
        {
            // LoadMatch requires this out flag, and the tests ignore it.
            bool mediaAreLocal;
            return TxManager.Instance.LoadMatch(matchId, out mediaAreLocal);
        }

        [Fact]
        public void TheCurrentPageEditsTheSelectedSegmentIntoTheStoredMatch()
        {
            var navigator = new PresenterItemNavigatorViewModel { PresenterItemDocument = NavigatorTests.OpenStoredMatch(31) };
            var settings = new AutoCompletionSettings();
            var pages = new PresenterItemEditorPageControlViewModel(navigator, settings);
            // Stays at -1 until PageChanged fires, so a page that never changes fails the
            // assertion below.
            int page = -1;
            pages.PageChanged += (sender, e) => page = e.Index;

            // Selecting sector 4 is expected to move the pages to index 3, with the following page
            // holding the item named "second".
            navigator.SelectSector(4);
            IPresenterItemEditorViewModel editor = pages.CurrentPresenterItemEditorViewModel;
            editor.Name = "Goal";
            editor.Description = "from the left";
            Assert.True(editor.CanSaveEditedContent);
            // Saving clears the dirty flag, writes the name and description into segment 4 of the
            // stored match, and puts "Goal" into the editor's Names.
            editor.SaveEditedContent();

            Assert.Equal(3, page);
            Assert.Equal("second", pages.NextPresenterItemEditorViewModel.PresenterItem.Name);
            Assert.False(editor.IsDirty);
            var stored = Stored(31).Segments.Single(s => s.Id == 4);
            Assert.Equal(new[] { "Goal", "from the left" }, new[] { stored.Name, stored.CommentDescription });
            Assert.Equal(new[] { "Goal" }, editor.Names);
        }

        [Fact]
        public void ASceneIsSavedWithItsMatchAndADiscardedEditIsNot()
        {
            IPresenterItemMatch match = NavigatorTests.OpenStoredMatch(32);
            // SceneList[1] is the scene stored with id 2, which is the one read back below.
            var editor = new PresenterItemEditorViewModel(null) { PresenterItem = match.SceneList[1] };

            editor.Name = "second half";
            editor.SaveEditedContent();
            editor.Description = "dropped";
            // The description is changed after the save and then discarded, so the store keeps the
            // saved name but not "dropped".
            editor.DiscardEditedContent();

            var stored = Stored(32).Scenes.Single(s => s.Id == 2);
            Assert.Equal("second half", stored.Name);
            Assert.NotEqual("dropped", stored.Description);
            Assert.False(editor.IsDirty);
        }

        /// <summary>
        /// Blanks only and "b" are expected to be refused, and "b2" accepted. The editor is on the
        /// second segment of the first scene.
        /// </summary>
        [Theory]
        [InlineData("  ", false)]
        [InlineData("b", false)]
        [InlineData("b2", true)]
        public void OnlyAChangedNameWithMoreThanBlanksCanBeSaved(string name, bool canSave)
        {
            IPresenterItemMatch match = NavigatorTests.OpenStoredMatch(33);
            var editor = new PresenterItemEditorViewModel(null) { PresenterItem = match.SceneList[0].SegmentList[1] };

            editor.Name = name;

            Assert.Equal(canSave, editor.CanSaveEditedContent);
        }
    }
}
