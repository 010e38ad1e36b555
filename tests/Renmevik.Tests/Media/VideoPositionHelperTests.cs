/*
 * Pins down how video positions map to field indices and back under each rounding mode, with two
 * fields to a frame. Positions are in reference time units. At 25 fps a field spans 200000, so
 * position 500000 is 2.5 fields or 1.25 frames. The tests also check that open-ended sentinels
 * survive both conversions and that fractional frame durations round-trip. They cover the defaults
 * used when no section is given.
 */
using Renmevik.Component.Media;
using Renmevik.Model.Presenter;
using Xunit;

namespace Renmevik.Tests.MediaComponent
{
    public class VideoPositionHelperTests
    {
        // 25 fps: 400000 reference time units a frame, 200000 a field.
        const double Atpf25 = 400000;

        [Theory]
        [InlineData(500000, VideoPositionRoundingMode.RoundToClosestFrame, 2)]
        [InlineData(500000, VideoPositionRoundingMode.RoundToClosestField, 2)]   // 2.5 fields: to the even one
        [InlineData(700000, VideoPositionRoundingMode.RoundToClosestField, 4)]   // 3.5 fields: to the even one
        [InlineData(399999, VideoPositionRoundingMode.FloorFrame, 2)]            // one unit before a frame counts as it
        [InlineData(399998, VideoPositionRoundingMode.FloorFrame, 0)]
        [InlineData(400000, VideoPositionRoundingMode.CeilFrame, 4)]             // always past the floored frame
        [InlineData(300000, VideoPositionRoundingMode.None, 2)]                  // None rounds to the closest field
        [InlineData(500000, VideoPositionRoundingMode.Fine, 2)]                  // the players' names: a seek's
        [InlineData(600000, VideoPositionRoundingMode.Farthest, 4)]              // a cue-out's
        public void FieldIndexFollowsTheRoundingMode(long position, VideoPositionRoundingMode mode, long expected)
        {
            Assert.Equal(expected, VideoPositionHelperBase.GetFieldIndex(position, Atpf25, mode));
        }

        [Fact]
        public void PositionIsRoundedToTheFieldOfItsFrame()
        {
            var fps25 = new FrameRate(25, 1);
            // 1399999 is about 3.5 frames; flooring gives frame 3, whose first field is 6, that is
            // position 1200000.
            Assert.Equal(1200000, VideoPositionHelper.RoundVideoPosition(1399999, fps25, VideoPositionRoundingMode.FloorFrame));
            // With None the position comes back unchanged, even though GetFieldIndex with None
            // rounds to a field.
            Assert.Equal(1399999, VideoPositionHelper.RoundVideoPosition(1399999, fps25, VideoPositionRoundingMode.None));
        }

        [Theory]
        [InlineData(long.MinValue)]
        [InlineData(long.MaxValue)]
        public void OpenEndsPassThrough(long sentinel)
        {
            // long.MinValue and long.MaxValue mark open ends and come back as given in both
            // directions.
            Assert.Equal(sentinel, VideoPositionHelperBase.GetFieldIndex(sentinel, new FrameRate(25, 1), VideoPositionRoundingMode.RoundToClosestFrame));
            Assert.Equal(sentinel, VideoPositionHelperBase.GetVideoPositionFromFieldIndex(sentinel, new FrameRate(25, 1)));
        }

        [Fact]
        public void FieldPositionsRoundTripAtAFractionalFrameDuration()
        {
            // 29.97 fps: 333667 units a frame, so fields fall on half units.
            var ntsc = new FrameRate(30000, 1001);
            // Converting a field to a position and back must return the same field for each of the
            // first 100 fields, so rounding at half units never lands on a neighbour.
            for (long field = 0; field < 100; field++)
            {
                long position = VideoPositionHelperBase.GetVideoPositionFromFieldIndex(field, ntsc);
                Assert.Equal(field, VideoPositionHelperBase.GetFieldIndex(position, ntsc, VideoPositionRoundingMode.RoundToClosestField));
            }
        }

        [Fact]
        public void WithoutASectionTheFrameRateIs25AndPositionsStayAsGiven()
        {
            IPresenterItemSection none = null;
            Assert.Equal(25.0, VideoPositionHelper.GetFrameRate(none).FramesPerSec, 9);
            // With no section the position is returned unrounded, even under RoundToClosestFrame.
            Assert.Equal(123457, VideoPositionHelper.RoundVideoPosition(123457, none, VideoPositionRoundingMode.RoundToClosestFrame));
        }
    }
}
