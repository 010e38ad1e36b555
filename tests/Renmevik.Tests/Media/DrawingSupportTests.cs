/*
 * Tests TempDataBuffer sampling and DrawingObject timing. Ramp is a linear data source that counts
 * its reads, so the tests can check both the sampled values and how often the source was asked.
 */
using System.Linq;
using Renmevik.Component.MediaCore;
using Renmevik.Model.Data;
using Xunit;

namespace Renmevik.Tests.MediaComponent
{
    public class DrawingSupportTests
    {
        class Ramp : IData<double>
        {
            public int Reads;
            /// <summary>
            /// The value is time / 400000, so 1200000 reads as 3.0.
            /// </summary>
            public double GetValue(DataTime time) { Reads++; return time.Time / 400000.0; }
        }

        [Fact]
        public void DataBufferSamplesTheWindowOnceAndDropsWhatLeavesIt()
        {
            var data = new Ramp();
            var buffer = new TempDataBuffer<double>();
            buffer.SetData(data);

            // The range 0..1200000 includes both ends, so it is sampled at four times, 400000
            // apart.
            buffer.SetTimeRange(0, 1200000);
            Assert.Equal(new long[] { 0, 400000, 800000, 1200000 }, buffer.Samples.Select(s => s.Key));
            Assert.Equal(3.0, buffer.Samples.Last().Value);

            // Moving the window reads only the new sample times.
            buffer.SetTimeRange(500000, 1700000);
            // The samples at 0 and 400000 fall out and 1600000 is added. That is one new read on
            // top of the first four, five in all.
            Assert.Equal(new long[] { 800000, 1200000, 1600000 }, buffer.Samples.Select(s => s.Key));
            Assert.Equal(5, data.Reads);
        }

        [Fact]
        public void NodeTimeRunsFromWhenTheNodeBecameVisible()
        {
            var drawingObject = new DrawingObject(null);
            // A new drawing object starts with invalid points.
            Assert.False(drawingObject.Points[0].IsValid);
            drawingObject.ResetTime(1000);
            drawingObject.UpdateTime(1400);
            drawingObject.UpdateTime(2000);
            // NodeTime is the latest time minus the reset time: 2000 - 1000 = 1000. A new reset
            // sets it back to 0.
            Assert.Equal(1000, drawingObject.NodeTime);
            Assert.Equal(2000, drawingObject.TimeStamp);
            drawingObject.ResetTime(5000);
            Assert.Equal(0, drawingObject.NodeTime);
        }
    }
}
