/*
 * Imports two video files into the local store through the multi-video importer and checks that
 * each one becomes its own match. Two files are written to a gallery folder, and the importer gets
 * one as a plain path and one as a file URI. The test then waits for the importer's Success event
 * and reads back every match the store holds. The nested Importer fills the base view model's
 * status hooks with no-ops, so no screen is needed. Progress events are raised while the import
 * runs, so the progress list is locked both when it is filled and when it is read.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Renmevik.Application.EasyCaptureBase;
using Renmevik.Common;
using Renmevik.Component.Media;
using Renmevik.Library.Base;
using Renmevik.Model.LocalPresenter;
using Renmevik.Model.Presenter;
using Renmevik.Tests.Presenter;
using Renmevik.Tests.Tagger;
using Xunit;

namespace Renmevik.Tests.Publishing
{
    /// <summary>
    /// Video files of the device imported by the multi-video importer as the application's import
    /// screen drives it.
    /// </summary>
    [Collection("LocalStore")]
    public class MultiVideoImporterTests : LocalStoreTestBase
    {
        class Importer : MultiVideoImporterViewModelBase
        {
            public Importer(string[] urls, IPresenterContext context, IVideoComponentFactory factory) : base(urls, context, factory) { }
            protected override void ShowStatus(string message, float progress) { }
            protected override void HideStatus() { }
            protected override void ShowSuccessStatus(string message) { }
        }

        [Fact]
        public void EachVideoFileBecomesTheSceneOfANewLocalMatch()
        {
            string gallery = Path.Combine(m_libraryPath, "gallery");
            Directory.CreateDirectory(gallery);
            // The two files differ in both length and content, so each copy can be matched byte
            // for byte to its own source and cannot be mistaken for the other.
            File.WriteAllBytes(Path.Combine(gallery, "first.mp4"), new byte[200000]);
            File.WriteAllBytes(Path.Combine(gallery, "second.mp4"), Enumerable.Repeat((byte)7, 1000).ToArray());
            // Every media file is reported as 8 seconds long at 1280 by 720, whatever arguments
            // the call gets.
            var properties = Fake.Of<IMediaPropertiesRetriever>(new Dictionary<string, Func<object[], object>>
            {
                ["GetMediaProperties"] = a => new MediaProperties { Duration = TimeConversion.SecondsToReferenceTime(8), Width = 1280, Height = 720 },
            });
            // The factory's only member used here hands out the retriever above, so every imported
            // file gets the same properties.
            var factory = Fake.Of<IVideoComponentFactory>(new Dictionary<string, Func<object[], object>>
            {
                ["CreateMediaPropertiesRetriever"] = a => properties,
            });
            var context = new PresenterData("en-US", new string[0]);
            // One entry is a plain path and the other an absolute file URI, so the importer must
            // accept both forms.
            var importer = new Importer(new[] { Path.Combine(gallery, "first.mp4"), new Uri(Path.Combine(gallery, "second.mp4")).AbsoluteUri }, context, factory);
            var progress = new List<MultiVideoImporterProgress>();
            var succeeded = new ManualResetEventSlim();
            importer.Progress += (sender, e) => { lock (progress) progress.Add(e); };
            importer.Success += (sender, e) => succeeded.Set();

            importer.StartImport();

            // Waits at most ten seconds for Success, so a stalled import fails the test instead of
            // hanging it.
            Assert.True(succeeded.Wait(10000));
            Assert.Equal(BackgroundWorkerState.Completed, importer.State);
            lock (progress)
                Assert.Contains(progress, p => p.ContractorNbrs == 2);
            bool mediaAreLocal;
            // Every match id in the store is loaded and sorted by name, so the check does not
            // depend on the store's order; the out flag is not looked at.
            Document[] matches = TxManager.Instance.GetMatchIds().Select(id => TxManager.Instance.LoadMatch(id, out mediaAreLocal)).OrderBy(d => d.Name).ToArray();
            Assert.Equal(new[] { "first.mp4", "second.mp4" }, matches.Select(d => d.Name));
            foreach (Document match in matches)
            {
                Assert.Single(match.Scenes);
                // Each match needs its own media folder under the library path that holds exactly
                // one mp4, with the same bytes as the gallery file that has the match's name.
                string copy = Assert.Single(Directory.GetFiles(Path.Combine(m_libraryPath, match.MediaRootDir), "*.mp4"));
                Assert.Equal(File.ReadAllBytes(Path.Combine(gallery, match.Name)), File.ReadAllBytes(copy));
            }
        }
    }
}
