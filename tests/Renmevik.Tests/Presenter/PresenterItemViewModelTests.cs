/*
 * Checks the view models attached to local presenter items when a PresenterItemViewModelFactory is
 * installed on the cache's item factory. Matches get a LocalPIMatchViewModel and scenes get a base
 * view model. The test then follows notifications: a lock changes CanDeleteMatch, a description
 * sets HasDescription, and the static CurrentMatchChanged event fires once for each new current
 * match.
 */
using System.Collections.Generic;
using Renmevik.Library;
using Renmevik.Library.Base;
using Renmevik.Model.LocalPresenter;
using Renmevik.Model.Presenter;
using Renmevik.ViewModel.Presenter;
using Xunit;

namespace Renmevik.Tests.Presenter
{
    /// <summary>
    /// The view models that the presenter item factory hangs on local presenter items.
    /// </summary>
    [Collection("LocalStore")]
    public class PresenterItemViewModelTests : LocalStoreTestBase
    {
        /// <summary>
        /// Saves a document with one scene and an empty track list under the given id, then opens
        /// it through this context's cache. The test installs the extension factory before calling
        /// this, so the items it returns already carry their view models.
        /// </summary>
        static IPresenterItemMatch OpenMatch(PresenterData context, long id)
        {
            var document = new Document { Id = id, Name = "match" + id, MediaRootDir = "match" + id };
            document.AddScene(new Scene { Id = 1, ReferenceId = 1, Name = "scene1", DeviceTracks = new DeviceTrackList() });
            TxManager.Instance.SaveMatch(document, false);
            return (IPresenterItemMatch)context.GlobalCacheManager.PresenterDataGlobalCache.FindOrCreatePresenterItem(new DCPReference(PIMatch.LocalPoolId, 0, id));
        }

        [Fact]
        public void LocalMatchGetsAMatchViewModelThatFollowsTheMatchAndTheCurrentMatch()
        {
            var context = new PresenterData("en-US", new string[0]);
            // This must come before the matches are opened, because the extensions are asserted on
            // items created afterwards.
            context.GlobalCacheManager.PresenterItemFactory.PresenterItemExtensionFactory = new PresenterItemViewModelFactory();
            IPresenterItemMatch first = OpenMatch(context, 7);
            IPresenterItemMatch second = OpenMatch(context, 8);

            var viewModel = Assert.IsType<LocalPIMatchViewModel>(first.Extension);
            Assert.Same(first, viewModel.Match);
            Assert.IsType<PresenterItemViewModelBase>(first.SceneList[0].Extension);

            // A lock taken on the match (the tagger's, which edits it) stops its deletion, and says so.
            var changes = new List<string>();
            // Every raised property name is collected so the assertions can check which
            // notifications fired.
            viewModel.PropertyChanged += (s, e) => changes.Add(e.PropertyName);
            Assert.True(viewModel.CanDeleteMatch);
            // Holding the lock forbids deletion but still allows editing.
            first.AquireLock();
            Assert.False(viewModel.CanDeleteMatch);
            Assert.True(viewModel.CanEditMatch);
            Assert.Contains("CanDeleteMatch", changes);
            first.ReleaseLock();
            first.Description = "final";
            Assert.True(viewModel.HasDescription);
            Assert.Contains("HasDescription", changes);

            // One local match is current at a time; each new current match is announced once.
            int announced = 0;
            System.Action onChanged = () => announced++;
            // The event is static, so the handler is removed in the finally block to keep it from
            // counting in other tests.
            LocalPIMatchViewModel.CurrentMatchChanged += onChanged;
            try
            {
                // Sequence: the first match becomes current (one announcement), then the second
                // (two). Setting the second again changes nothing, so the count stays at 2 and the
                // first match is no longer current.
                viewModel.IsCurrent2 = true;
                ((IPresenterItemViewModel)second.Extension).IsCurrent2 = true;
                ((IPresenterItemViewModel)second.Extension).IsCurrent2 = true;
            }
            finally
            {
                LocalPIMatchViewModel.CurrentMatchChanged -= onChanged;
            }
            Assert.False(viewModel.IsCurrent2);
            Assert.Equal(2, announced);
        }
    }
}
