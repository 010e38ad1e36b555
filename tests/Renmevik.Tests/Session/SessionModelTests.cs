using System;
using System.Collections.Generic;
using System.IO;
using Renmevik.Model.Session;
using Xunit;

namespace Renmevik.Tests.Session
{
    public class SessionModelTests
    {
        [Fact]
        public void AContextStaysFrozenUntilEachFreezeIsUndoneAndChangesAreReportedAtTheEdges()
        {
            var freezeManager = new FreezeManager();
            var changes = new List<FreezeContext>();
            freezeManager.FreezeContextChanged += (s, e) => changes.Add(e.ChangedContexts);

            freezeManager.Freeze(FreezeContext.ServicesDetailsFreeze);
            freezeManager.Freeze(FreezeContext.ServicesDetailsFreeze);
            freezeManager.Unfreeze(FreezeContext.ServicesDetailsFreeze);
            Assert.True(freezeManager.HasAtLeastOneFreezeContext(FreezeContext.AllExceptRetrieve));
            Assert.False(freezeManager.HasAtLeastOneFreezeContext(FreezeContext.FROZEN_ITEM_LISTER));

            freezeManager.Unfreeze(FreezeContext.ServicesDetailsFreeze);
            Assert.False(freezeManager.HasAtLeastOneFreezeContext(FreezeContext.AllExceptRetrieve));
            Assert.Equal(new[] { FreezeContext.ServicesDetailsFreeze, FreezeContext.ServicesDetailsFreeze }, changes);
        }

        [Fact]
        public void MediaPathsUnderTheRootAreStoredRelativeAndOthersAsTheyAre()
        {
            string root = Path.Combine(Path.GetTempPath(), "media-root");
            var mediaManager = new MediaManager { MediaRootDirBasePath = root };
            string inside = Path.Combine(root, "match 1", "video.mp4");
            string outside = Path.Combine(Path.GetTempPath(), "media-root-2", "video.mp4");

            Assert.Equal(Path.Combine("match 1", "video.mp4"), mediaManager.GetRelativePath(inside));
            Assert.Equal(inside, mediaManager.GetFullPath(mediaManager.GetRelativePath(inside)));
            Assert.Equal(outside, mediaManager.GetRelativePath(outside));
            Uri relative = mediaManager.GetRelativeUri(new Uri(inside));
            Assert.False(relative.IsAbsoluteUri);
            Assert.Equal(new Uri(inside), mediaManager.GetAbsoluteUri(relative));
        }
    }
}
