/*
 * Exercises the local presenter over the local document store. Each test saves a match through
 * TxManager and opens it as presenter items through a fresh PresenterData's global cache. It then
 * changes the match through those items and reloads the stored document or collection records to
 * see what landed. The tests cover item identity in the cache, edits and their save flags, ids of
 * new segments and scenes, deletion of matches and collections, view drawings, fast update hints,
 * and the owner visitor that turns link sync info into collection changes.
 */
using System;
using System.IO;
using System.Linq;
using Renmevik.Library;
using Renmevik.Library.Base;
using Renmevik.Model.LocalPresenter;
using Renmevik.Model.Presenter;
using Xunit;

namespace Renmevik.Tests.Presenter
{
    /// <summary>
    /// The local presenter: a match of the local store opened as presenter items, and changes made
    /// through them landing in the document.
    /// </summary>
    [Collection("LocalStore")]
    public class LocalPresenterTests : LocalStoreTestBase
    {
        /// <summary>
        /// Builds a scene with one device track playing one media of the given duration. The id is
        /// also its reference id and gives the name scene plus id.
        /// </summary>
        static Scene NewScene(long id, string media, long duration)
        {
            var track = new DeviceTrack();
            track.MediaList.Add(new TrimmedMedia(new Media { LocalURL = media, VideoProperties = new MediaProperties { Duration = duration } }));
            return new Scene { Id = id, ReferenceId = (int)id, Name = "scene" + id, DeviceTracks = new DeviceTrackList { track } };
        }

        /// <summary>
        /// A match of two scenes; scene 1 holds segments 11 and 12, scene 2 holds segment 21.
        /// </summary>
        static void StoreMatch(long id)
        {
            var document = new Document { Id = id, Name = "Cup final", MediaRootDir = "match" + id };
            Scene first = NewScene(1, "first.mp4", 1000);
            Scene second = NewScene(2, "second.mp4", 2000);
            document.AddScene(first);
            document.AddScene(second);
            // Segments are stored flat on the document, each pointing to its scene, and the
            // presenter items list them per scene in that order.
            document.Segments.Add(new Segment { Id = 11, ReferenceId = 11, Name = "goal", CueIn = 100, CueOut = 200, Scene = first });
            document.Segments.Add(new Segment { Id = 12, ReferenceId = 12, Name = "foul", CueIn = 300, CueOut = 400, Color = "Red", Scene = first });
            document.Segments.Add(new Segment { Id = 21, ReferenceId = 21, Name = "corner", CueIn = 50, CueOut = 60, Scene = second });
            TxManager.Instance.SaveMatch(document, false);
        }

        /// <summary>
        /// Every open goes through the cache's find-or-create, so repeated opens of one reference
        /// return the same object.
        /// </summary>
        static IPresenterItem Open(PresenterData context, DCPReference reference)
        {
            return context.GlobalCacheManager.PresenterDataGlobalCache.FindOrCreatePresenterItem(reference);
        }

        [Fact]
        public void LocalMatchOpensWithItsScenesAndSegments()
        {
            StoreMatch(5);
            var context = new PresenterData("en-US", new[] { "en-US" });

            var match = (IPresenterItemMatch)Open(context, new DCPReference(PIMatch.LocalPoolId, 0, 5));

            Assert.Equal("Cup final", match.Name);
            Assert.Equal(new[] { "scene1", "scene2" }, match.SceneList.Select(s => s.Name));
            Assert.Equal(new[] { "goal", "foul" }, match.SceneList[0].SegmentList.Select(s => s.Name));
            Assert.Equal(new[] { "corner" }, match.SceneList[1].SectorList.Select(s => s.Name));
            Assert.Equal("first.mp4", match.SceneList[0].MediaPath);
            // The scene's cue out is its media duration of 1000.
            Assert.Equal(1000, match.SceneList[0].CueOut);
            Assert.Equal(ColorTag.Red, match.SceneList[0].SegmentList[1].Color);

            // The same content gives the same objects, also when asked for by a segment reference.
            var segment = Open(context, new DCPReference(PIMatch.LocalPoolId, 0, 5, 2, 21));
            // A reference to scene 2, segment 21 resolves to the same object that was reached
            // through the match.
            Assert.Same(match.SceneList[1].SegmentList[0], segment);
            Assert.Same(match, Open(context, segment.ContentReference.MatchOf()));
            // Match 6 was never stored, so no item is created and null comes back.
            Assert.Null(Open(context, new DCPReference(PIMatch.LocalPoolId, 0, 6)));
            Assert.Same(segment, PIHelper.FindSegment(21, match));
            Assert.Same(segment, PIHelper.FindPresenterItem(segment.ContentReference, match));
            // Segment 21 named under scene 1 does not resolve, so lookup also checks the scene
            // part of the reference.
            Assert.Null(PIHelper.FindPresenterItem(new DCPReference(PIMatch.LocalPoolId, 0, 5, 1, 21), match));
        }

        [Fact]
        public void ChangesMadeThroughTheItemsLandInTheStoredDocument()
        {
            StoreMatch(5);
            var match = (IPresenterItemMatch)Open(new PresenterData("en-US", new string[0]), new DCPReference(PIMatch.LocalPoolId, 0, 5));
            IPresenterItemSegment goal = match.SceneList[0].SegmentList[0];
            goal.Name = "own goal";
            goal.CueOut = 250;
            goal.Color = ColorTag.Blue;
            // INVALID is saved as no color, as the stored segment 12 shows below.
            match.SceneList[0].SegmentList[1].Color = ColorTag.INVALID;
            match.MediaAreLocal = true;
            // The flags name what is written: SubStructure covers the segment edits, and
            // MediaAreLocal covers the flag.
            match.UpdateDB(PresenterItemPropertyEnum.SubStructure | PresenterItemPropertyEnum.MediaAreLocal);

            bool mediaAreLocal;
            Document stored = TxManager.Instance.LoadMatch(5, out mediaAreLocal);
            Assert.True(mediaAreLocal);
            Segment storedGoal = stored.Segments.Single(s => s.Id == 11);
            // The color tag is stored as its name, Blue.
            Assert.Equal(("own goal", 250L, "Blue"), (storedGoal.Name, storedGoal.CueOut, storedGoal.Color));
            Assert.Null(stored.Segments.Single(s => s.Id == 12).Color);

            // A fresh context reads the saved state; GetMatch drops what was not saved.
            var reopened = (PIMatch)Open(new PresenterData("en-US", new string[0]), new DCPReference(PIMatch.LocalPoolId, 0, 5));
            Assert.Equal(ColorTag.INVALID, reopened.SceneList[0].SegmentList[1].Color);
            reopened.Name = "not saved";
            // GetMatch reloads from the store, so the unsaved name gives way to the stored one.
            reopened.GetMatch();
            Assert.Equal("Cup final", reopened.Name);
        }

        [Fact]
        public void NewSegmentsAndScenesJoinTheDocumentInOrder()
        {
            StoreMatch(5);
            var context = new PresenterData("en-US", new string[0]);
            var match = (IPresenterItemMatch)Open(context, new DCPReference(PIMatch.LocalPoolId, 0, 5));
            IPresenterItemScene first = match.SceneList[0];
            IPresenterItem added = null;
            first.ChildAdded += item => added = item;
            // Every segment the factory creates from here on is named tag.
            context.GlobalCacheManager.PresenterItemFactory.DefaultNameSetterForPISegment = s => "tag";

            // Cued at 150 to 160, the new segment sits between goal at 100 and foul at 300 in
            // scene 1's list. Its id 22 follows 21, the largest segment id in the match.
            IPresenterItemSegment segment = context.GlobalCacheManager.PresenterItemFactory.CreateSegment(first, 150, 160, null);

            Assert.Same(segment, added);
            Assert.Equal(new[] { "goal", "tag", "foul" }, first.SegmentList.Select(s => s.Name));
            Assert.Equal(22, segment.Id);
            Assert.Same(first, segment.ParentScene);

            // The temp scene gets id 3 once added, after scenes 1 and 2, and its cue out comes
            // from the track's duration of 500. Adding it a second time throws.
            IPresenterItemScene scene = context.GlobalCacheManager.PresenterItemFactory.CreateTempScene(false);
            match.AddScene(scene);
            scene.AddDeviceTrack(new Uri("/media/third.mp4"), new MediaProperties { Duration = 500 });
            Assert.Equal(3, scene.Id);
            Assert.Equal(500, scene.CueOut);
            Assert.Throws<ArgumentException>(() => match.AddScene(scene));

            // Removing scene 2 and saving the sub-structure also removes its segment 21 from the
            // stored document.
            Assert.True(match.RemoveChild(match.SceneList[1]));
            match.UpdateDB(PresenterItemPropertyEnum.SubStructure);

            bool mediaAreLocal;
            Document stored = TxManager.Instance.LoadMatch(5, out mediaAreLocal);
            Assert.Equal(new long[] { 1, 3 }, stored.Scenes.Select(s => s.Id));
            Assert.Equal(new long[] { 11, 12, 22 }, stored.Segments.Select(s => s.Id));
            Assert.Equal("/media/third.mp4", stored.Scenes[1].DeviceTracks[0].MediaList[0].Media.LocalURL);
        }

        [Fact]
        public void DeletedMatchLeavesTheStoreAndTheCache()
        {
            StoreMatch(5);
            StoreMatch(6);
            var context = new PresenterData("en-US", new string[0]);
            var cache = context.GlobalCacheManager.PresenterDataGlobalCache;
            Open(context, new DCPReference(PIMatch.LocalPoolId, 0, 5));
            var match = (IPresenterItemMatch)Open(context, new DCPReference(PIMatch.LocalPoolId, 0, 6));
            int removedIndex = -1;
            // The handler records the removed match's cache index, and match 6 was opened second,
            // so its index is 1.
            cache.PresenterItemMatchRemoved += (m, index) => removedIndex = index;

            match.DeleteMatch();

            Assert.Equal(1, removedIndex);
            Assert.Equal(PresenterItemStateEnum.Deleted, match.State);
            Assert.False(TxManager.Instance.MatchExists(6));
            Assert.Null(Open(context, new DCPReference(PIMatch.LocalPoolId, 0, 6)));
            // With match 6 gone from the store, the next id handed out is 6 again.
            Assert.Equal(6, TxManager.Instance.CreateMatchId());
        }

        [Fact]
        public void ARenamedCollectionIsKeptInTheStore()
        {
            // The record lists match 5, and renaming through the presenter item must keep that
            // list.
            TxManager.Instance.SaveCollection(new LocalCollectionRecord { Id = 1, Name = "Away games", RemoteDBId = 4, MatchIds = { 5 } });
            var context = new PresenterData("en-US", new string[0]);

            ((IPresenterItemCollection)Open(context, new DCPReference(PIMatch.LocalPoolId, 1))).Name = "Away matches";

            // Setting Name alone writes the record, without an UpdateDB call.
            LocalCollectionRecord stored = TxManager.Instance.LoadCollections().Single();
            Assert.Equal("Away matches", stored.Name);
            Assert.Equal(new long[] { 5 }, stored.MatchIds);
        }

        [Fact]
        public void ANewMatchMadeForACollectionJoinsItOnlyOnceSavedAndNotOnceItIsDeleted()
        {
            TxManager.Instance.SaveCollection(new LocalCollectionRecord { Id = 1, Name = "Downloads", RemoteDBId = -1 });
            var context = new PresenterData("en-US", new string[0]);
            // The last argument ties the temp match to collection 1, but until the match is saved
            // the collection lists nothing.
            var match = (PIMatch)context.GlobalCacheManager.PresenterItemFactory.CreateTempMatch(false, DateTimeOffset.UtcNow, 1);
            Assert.Empty(TxManager.Instance.LoadCollections().Single().MatchIds);

            match.UpdateDB(PresenterItemPropertyEnum.None);

            Assert.Equal(new long[] { match.Id }, TxManager.Instance.LoadCollections().Single().MatchIds);
            Assert.Equal(1, match.ParentCollection.Id);
            ((IPresenterItemCollection)Open(context, new DCPReference(PIMatch.LocalPoolId, 1))).DeleteCollection();
            // Once the collection is deleted, saving the match again does not bring its record
            // back.
            match.UpdateDB(PresenterItemPropertyEnum.None);
            Assert.Empty(TxManager.Instance.LoadCollections());
        }

        [Fact]
        public void ADeletedVideoLeavesTheDevicesCollectionAndTakesItsMediaFolder()
        {
            var context = new PresenterData("en-US", new string[0]);
            // Created without a collection, the match is listed in the default local collection
            // once saved.
            var match = (PIMatch)context.GlobalCacheManager.PresenterItemFactory.CreateTempMatch(false);
            match.UpdateDB(PresenterItemPropertyEnum.None);
            // The folder and file are made here so that deletion has a media folder to take with
            // it.
            Directory.CreateDirectory(match.MediaRootDir);
            File.WriteAllText(Path.Combine(match.MediaRootDir, "clip.mp4"), "video");

            match.DeleteMatch();

            Assert.False(Directory.Exists(match.MediaRootDir));
            Assert.Empty(TxManager.Instance.LoadCollections().Single(c => c.Id == PICollection.DefaultLocalCollectionId).MatchIds);
        }

        [Fact]
        public void ViewDrawingsAreKeptInTheLibraryDocument()
        {
            StoreMatch(5);
            var match = (PIMatch)Open(new PresenterData("en-US", new string[0]), new DCPReference(PIMatch.LocalPoolId, 0, 5));
            IPresenterItemScene scene = match.SceneList[0];
            IPresenterItemSegment segment = scene.SegmentList[0];
            // Full type names keep the drawing Document apart from the library Document used by
            // the store.
            var sceneDrawing = new Renmevik.Model.Drawing.Document();
            var firstView = new Renmevik.Model.Drawing.Document();
            var secondView = new Renmevik.Model.Drawing.Document();

            scene.SetViewDrawingDocument(1, sceneDrawing);
            segment.SetViewDrawingDocument(0, firstView);
            segment.SetViewDrawingDocument(1, secondView);

            // View 0 of a segment is kept as the library segment's own drawing. Other views go
            // into secondary track properties keyed by track index, here 1.
            Segment librarySegment = match.Match.Segments.Single(s => s.Id == 11);
            Assert.Same(firstView, ((Renmevik.Model.LibraryExtension.DrawingDocumentWrapper)librarySegment.Drawing.DrawingDocument).DrawingDocument);
            Assert.Same(secondView, segment.GetViewDrawingDocument(1));
            Assert.Equal(1, librarySegment.SecundaryTracksProperties.Single().DeviceTrackIndex);
            Assert.Same(sceneDrawing, scene.GetViewDrawingDocument(1));
            // The scene has a drawing only for view 1, so view 0 reads null, and segment 12 got no
            // drawing at all.
            Assert.Null(scene.GetViewDrawingDocument(0));
            Assert.False(scene.SegmentList[1].HasViewDrawingDocument(0));
        }

        [Fact]
        public void FastUpdateHintsLocateTheChangedElement()
        {
            StoreMatch(5);
            var match = (IPresenterItemMatch)Open(new PresenterData("en-US", new string[0]), new DCPReference(PIMatch.LocalPoolId, 0, 5));
            IPresenterItemSegment segment = match.SceneList[1].SegmentList[0];
            ((PISegment)segment).Segment.ReferenceId = 3;
            // Reference id 3 is given to segment 21 so that the added hint, which locates by
            // reference id, can be told apart from the deleted hint's own id 21.
            var factory = new LocalDocumentFastUpdateHintFactory();

            DocumentFastUpdateHint Hint(IDocumentFastUpdateHint hint) => ((LocalDocumentFastUpdateHint)hint).LibraryDocumentFastUpdateHint;
            DocumentFastUpdateHint added = Hint(factory.CreateSegmentAddedHint(segment));
            DocumentFastUpdateHint deleted = Hint(factory.CreateSegmentDeletedHint(segment));
            DocumentFastUpdateHint scene = Hint(factory.CreateSceneModifiedHint(match.SceneList[1]));

            // An added segment is found by its reference id in the collection, the others by their own id.
            Assert.Equal((DocumentFastUpdateHint.UpdateOperationKind.Add, 3, DocumentFastUpdateHint.LocatorKindKind.CollectionId), (added.Operation, added.Locator, added.LocatorKind));
            Assert.Equal((DocumentFastUpdateHint.UpdateOperationKind.Delete, 21, DocumentFastUpdateHint.LocatorKindKind.ElementId), (deleted.Operation, deleted.Locator, deleted.LocatorKind));
            // The scene hint locates scene 2 by its id.
            Assert.Equal((DocumentFastUpdateHint.UpdatedElementKind.Scene, 2), (scene.ElementKind, scene.Locator));
            Assert.Equal(DocumentFastUpdateHint.LocatorKindKind.None, Hint(factory.CreateMatchModifiedHint()).LocatorKind);

            // A segment saved with its hint lands in the stored document.
            segment.Name = "short corner";
            // Saving with a segment-modified hint still writes the rename of segment 21.
            match.UpdateDB(PresenterItemPropertyEnum.SubStructure, factory.CreateSegmentModifiedHint(segment));
            bool mediaAreLocal;
            Assert.Equal("short corner", TxManager.Instance.LoadMatch(5, out mediaAreLocal).Segments.Single(s => s.Id == 21).Name);
        }

        [Fact]
        public void OwnerVisitorTurnsLinkSynchronizationIntoCollectionChanges()
        {
            StoreMatch(5);
            var context = new PresenterData("en-US", new string[0]);
            var cache = context.GlobalCacheManager.PresenterDataGlobalCache;
            // The collections have local ids 1 and 2 and server ids 100 and 200. They are saved
            // and cached so the visitor can find them.
            var first = new PICollection(context, new LocalCollectionRecord { Id = 1, RemoteDBId = 100, Name = "first" });
            var second = new PICollection(context, new LocalCollectionRecord { Id = 2, RemoteDBId = 200, Name = "second" });
            first.UpdateDB(PresenterItemPropertyEnum.AllProperties);
            second.UpdateDB(PresenterItemPropertyEnum.AllProperties);
            cache.AddPresenterItem(first, false);
            cache.AddPresenterItem(second, false);
            var match = (IPresenterItemMatch)Open(context, new DCPReference(PIMatch.LocalPoolId, 0, 5));

            // To create: server collection ids (999 is not local); to delete: local ids (3 is not cached).
            var links = new CollDocLinkSynchInfoSet();
            // For match 5, server id 200 maps to the local collection named second, and 999 maps
            // to nothing. Local id 1 is first, and 3 is not cached, so one add and one remove
            // result.
            links.LocalToCreate[5] = new System.Collections.Generic.List<long> { 200, 999 };
            links.LocalToDelete[5] = new System.Collections.Generic.List<long> { 1, 3 };
            var visitor = new PIMatchUpdateOwnerVisitor(links);
            match.Accept(visitor);
            // A second visit leaves still one add and one remove, so repeated visits add no
            // duplicate actions.
            match.Accept(visitor);

            Assert.Equal(new[] { (OwnerAction.Add, "second"), (OwnerAction.Remove, "first") },
                visitor.Result.Select(a => (a.OwnerAction, a.PICollection.Name)));
            Assert.All(visitor.Result, a => Assert.Same(match, a.PIMatch));

            // Another context reads the collections back from the store.
            var reopened = Open(new PresenterData("en-US", new string[0]), new DCPReference(PIMatch.LocalPoolId, 2));
            // Local id 2, opened in a fresh context, reads its name and server id back from what
            // UpdateDB saved.
            Assert.Equal(("second", 200L), (reopened.Name, ((PICollection)reopened).RemoteDBId));
        }
    }
}
