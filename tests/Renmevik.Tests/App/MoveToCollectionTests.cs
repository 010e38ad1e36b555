/*
 * Checks IPresenterItemMatch.MoveToCollection against the local store. A match saved in collection
 * 1 is moved to collection 2, and both the stored collection records and the match's in-memory
 * parent must follow. The match is reached through a fresh PresenterData's global cache by its
 * local pool reference.
 */
using System.Linq;
using Renmevik.Library.Base;
using Renmevik.Model.LocalPresenter;
using Renmevik.Model.Presenter;
using Renmevik.Tests.Presenter;
using Xunit;

namespace Renmevik.Tests.App
{
    /// <summary>
    /// The organizer's "move to" dialog: a local match moved from one collection to another.
    /// </summary>
    [Collection("LocalStore")]
    public class MoveToCollectionTests : LocalStoreTestBase
    {
        [Fact]
        public void AMovedMatchLeavesItsCollectionForTheTargetInTheStoreAndItsOwners()
        {
            TxManager.Instance.SaveMatch(new Document { Id = 5, Name = "Training", MediaRootDir = "match5" }, false);
            TxManager.Instance.SaveCollection(new LocalCollectionRecord { Id = 1, Name = "Mine", RemoteDBId = -1, MatchIds = { 5 } });
            TxManager.Instance.SaveCollection(new LocalCollectionRecord { Id = 2, Name = "Club", RemoteDBId = 40 });
            var context = new PresenterData("en-US", new string[0]);
            var match = (IPresenterItemMatch)context.GlobalCacheManager.PresenterDataGlobalCache.FindOrCreatePresenterItem(new DCPReference(PIMatch.LocalPoolId, 0, 5));

            // The source collection id comes first and the target second.
            match.MoveToCollection(1, 2);

            // Collections are reloaded from the store, so the move must have been saved and not
            // only applied in memory.
            Assert.Empty(TxManager.Instance.LoadCollections().Single(c => c.Id == 1).MatchIds);
            Assert.Equal(new long[] { 5 }, TxManager.Instance.LoadCollections().Single(c => c.Id == 2).MatchIds);
            Assert.Equal(2, match.ParentCollection.Id);
            // Right after the move the new parent must already count as synchronized.
            Assert.True(match.ParentCollection.IsSynchronized);
        }
    }
}
