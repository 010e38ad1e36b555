/*
 * Checks the time-code drawing tool and the visitor that shifts the reference times of time codes.
 * Times are 100-nanosecond ticks, ten million to the second, and At turns a number of seconds into
 * a DataTime on that scale.
 */
using Renmevik.Math;
using Renmevik.Model.Data;
using Renmevik.Model.Drawing;
using Renmevik.ViewModel.Tagger;
using Xunit;

namespace Renmevik.Tests.Tagger
{
    public class TimeCodeToolTests
    {
        const long Second = 10000000;

        static DataTime At(double seconds) => new DataTime((long)(seconds * Second), long.MinValue);

        [Fact]
        public void ATimeCodeCountsFromThePressTimeAndIsDimmedBeforeIt()
        {
            var tool = new TimeCodeDrawingTool
            {
                TextAttribute = new TextAttribute { Size = 3, Stroke = new SolidColorBrush(new Color(1, 1, 0, 0.8)) },
            };
            var surface = new DrawingSurface { Time = At(10) };
            tool.Activate(surface);

            surface.Down(5, 5);
            surface.Up(5, 5);

            var text = Assert.IsType<TextNode>(Assert.Single(surface.Document.Children));
            // The press happened at 10 s, so at 12.5 s the code shows 12.5 − 10 = 2.5 s.
            Assert.Equal("00:00:02.50", text.Text.GetValue(At(12.5)));
            Assert.Equal(new Vector2(5, 5), text.Position.GetValue(At(10)));
            var alpha = ((SolidColorBrush)text.TextAttribute.Stroke).Color.A;
            Assert.Equal(0.8, alpha.GetValue(At(11)), 6);
            // Before the press time the stroke alpha is half of the configured 0.8.
            Assert.Equal(0.4, alpha.GetValue(At(9)), 6);
            Assert.Same(text, Assert.Single(surface.SelectionToolNodes));
        }

        [Fact]
        public void ShiftingATimeCodeMovesItsReferenceAndSnapsNearZeroToZero()
        {
            var text = new TextNode { Text = new TimeCodeData(10 * Second), TextAttribute = new TextAttribute { Stroke = new SolidColorBrush(new Color(1, 1, 1, 1)) } };
            var group = new Group();
            group.AddChild(text);

            // A shift of −10 s plus 5000 ticks takes the 10 s reference to 5000 ticks, which is
            // half a millisecond, and that snaps to 0.
            group.Accept(new ShiftTimeCodeRefTimesVisitor(-10 * Second + 5000));

            Assert.Equal(0, ((TimeCodeData)text.Text).RefTime);
            // The reference is now 0, so at −1 s the code is before it and its alpha is half of 1.
            Assert.Equal(0.5, ((SolidColorBrush)text.TextAttribute.Stroke).Color.A.GetValue(At(-1)), 6);
        }
    }
}
