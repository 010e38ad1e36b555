/*
 * Tests three session-model helpers on their own, with no back end. FreezeManager counts freezes
 * and raises change events, ViewBoxHelper gives a fixed-width view box for a video's displayed
 * shape, and MediaManager maps media paths and URIs to and from a root directory.
 */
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
            // Records ChangedContexts from every event, so the last assert sees exactly which
            // calls raised one.
            freezeManager.FreezeContextChanged += (s, e) => changes.Add(e.ChangedContexts);

            // Freezes are counted, so two Freeze calls need two Unfreeze calls. After the first
            // Unfreeze the context still matches AllExceptRetrieve, but it matches nothing in
            // FROZEN_ITEM_LISTER.
            freezeManager.Freeze(FreezeContext.ServicesDetailsFreeze);
            freezeManager.Freeze(FreezeContext.ServicesDetailsFreeze);
            freezeManager.Unfreeze(FreezeContext.ServicesDetailsFreeze);
            Assert.True(freezeManager.HasAtLeastOneFreezeContext(FreezeContext.AllExceptRetrieve));
            Assert.False(freezeManager.HasAtLeastOneFreezeContext(FreezeContext.FROZEN_ITEM_LISTER));

            freezeManager.Unfreeze(FreezeContext.ServicesDetailsFreeze);
            Assert.False(freezeManager.HasAtLeastOneFreezeContext(FreezeContext.AllExceptRetrieve));
            // Only two events are raised: by the first Freeze, which leaves the unfrozen state,
            // and by the last Unfreeze, which returns to it. The inner Freeze and Unfreeze raise
            // nothing.
            Assert.Equal(new[] { FreezeContext.ServicesDetailsFreeze, FreezeContext.ServicesDetailsFreeze }, changes);
        }

        /// <summary>
        /// The height is 100 × height ÷ (width × pixel aspect). 1920×1080 gives 56.25. 1440 pixels
        /// at 4/3 display 1920 wide, so that row also gives 56.25. Portrait 1080×1920 gives 177.78.
        /// 0×0 has no shape and falls back to 56.25.
        /// </summary>
        [Theory]
        [InlineData(1920, 1080, 1.0, 56.25)]
        [InlineData(1440, 1080, 4 / 3.0, 56.25)]
        [InlineData(1080, 1920, 1.0, 177.78)]
        [InlineData(0, 0, 1.0, 56.25)]
        public void AVideosViewBoxIsAHundredWideAndAsHighAsItsDisplayedAspectGives(int width, int height, double pixelAspectRatio, double viewBoxHeight)
        {
            var mediaProperties = new Renmevik.Library.Base.MediaProperties { Width = width, Height = height, PixelAspectRatio = pixelAspectRatio };

            Renmevik.Math.Rect2 viewBox = ViewBoxHelper.ComputeViewBoxFromMediaProperties(mediaProperties);

            // A precision of 2 rounds both values to two decimals, so 177.777… equals 177.78.
            Assert.Equal(100, viewBox.Width, 2);
            Assert.Equal(viewBoxHeight, viewBox.Height, 2);
        }

        [Fact]
        public void MediaPathsUnderTheRootAreStoredRelativeAndOthersAsTheyAre()
        {
            string root = Path.Combine(Path.GetTempPath(), "media-root");
            var mediaManager = new MediaManager { MediaRootDirBasePath = root };
            string inside = Path.Combine(root, "match 1", "video.mp4");
            // This path starts with the same text "media-root" but sits in a sibling folder, so
            // matching by text prefix alone would not be enough to keep it absolute.
            string outside = Path.Combine(Path.GetTempPath(), "media-root-2", "video.mp4");

            Assert.Equal(Path.Combine("match 1", "video.mp4"), mediaManager.GetRelativePath(inside));
            // A relative path made by GetRelativePath turns back into the same full path through
            // GetFullPath.
            Assert.Equal(inside, mediaManager.GetFullPath(mediaManager.GetRelativePath(inside)));
            Assert.Equal(outside, mediaManager.GetRelativePath(outside));
            // URIs follow the same rule: one under the root becomes relative, and GetAbsoluteUri
            // restores the original.
            Uri relative = mediaManager.GetRelativeUri(new Uri(inside));
            Assert.False(relative.IsAbsoluteUri);
            Assert.Equal(new Uri(inside), mediaManager.GetAbsoluteUri(relative));
        }
    }
}
