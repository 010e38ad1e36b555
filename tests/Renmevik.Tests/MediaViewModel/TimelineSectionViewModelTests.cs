/*
 * Checks a timeline view model over one section: how its play and zoom ranges read while unset,
 * how set values are clamped to the section's cues, and that a zero-length section still has a
 * duration. Each test builds its own section from a fresh presenter context.
 */
using Renmevik.Model.LocalPresenter;
using Renmevik.Model.Presenter;
using Renmevik.ViewModel.Media;
using Xunit;

namespace Renmevik.Tests.MediaViewModel
{
    public class TimelineSectionViewModelTests
    {
        /// <summary>
        /// Builds the section as a temporary scene of a new presenter context, so tests share no
        /// cache; the scene's cues become the section's bounds.
        /// </summary>
        static IPresenterItemSection Section(long cueIn, long cueOut)
        {
            var context = new PresenterData("en-US", new string[0]);
            IPresenterItemScene scene = context.GlobalCacheManager.PresenterItemFactory.CreateTempScene(false);
            scene.CueIn = cueIn;
            scene.CueOut = cueOut;
            return scene;
        }

        [Fact]
        public void UnsetRangesReadAsTheWholeSectionAndAreInvalid()
        {
            var timeline = new TimelineSectionViewModel(Section(1000, 5000), null);

            Assert.Equal(1000, timeline.PlayRangeCueIn);
            Assert.Equal(5000, timeline.PlayRangeCueOut);
            Assert.Equal(1000, timeline.ZoomRangeCueIn);
            Assert.Equal(5000, timeline.ZoomRangeCueOut);
            Assert.False(timeline.IsPlayRangeValid);
            Assert.False(timeline.IsZoomRangeValid);
            Assert.False(timeline.IsInitialized);
        }

        [Fact]
        public void RangesAreClampedToTheSection()
        {
            var timeline = new TimelineSectionViewModel(Section(1000, 5000), null);
            // 0 lies before the section's 1000 and 9000 past its 5000, so each is pulled back to
            // that bound, while 4000 and 2000, inside the section, are kept as set.
            timeline.PlayRangeCueIn = 0;
            timeline.PlayRangeCueOut = 4000;
            timeline.ZoomRangeCueIn = 2000;
            timeline.ZoomRangeCueOut = 9000;

            Assert.True(timeline.IsPlayRangeValid);
            Assert.Equal(1000, timeline.PlayRangeCueIn);
            Assert.Equal(4000, timeline.PlayRangeCueOut);
            Assert.True(timeline.IsZoomRangeValid);
            Assert.Equal(2000, timeline.ZoomRangeCueIn);
            Assert.Equal(5000, timeline.ZoomRangeCueOut);
        }

        [Fact]
        public void EmptySectionLastsOneUnitAndRelativeCueInInitializes()
        {
            var timeline = new TimelineSectionViewModel(Section(3000, 3000), null);
            // A 3000 to 3000 section would last 0 units, yet its duration reads as 1.
            Assert.Equal(1, timeline.Duration);

            // Setting the relative cue-out alone leaves the timeline uninitialized; only setting
            // the relative cue-in marks it initialized.
            timeline.RelativeCueOut = 0.5;
            Assert.False(timeline.IsInitialized);
            timeline.RelativeCueIn = 0;
            Assert.True(timeline.IsInitialized);
        }
    }
}
