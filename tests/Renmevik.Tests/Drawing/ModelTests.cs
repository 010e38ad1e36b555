/*
 * Checks the drawing model. Covered are the frame's view-box-to-view-port mapping, the angle size
 * and arc for each angle type, and start and end times relative to the parent with open ends.
 * Nodes have a single parent, clones share no constant data, computed data cannot be set, time
 * codes are relative, and a brush can be made from a packed ARGB value.
 */
using Renmevik.Math;
using Renmevik.Model.Data;
using Renmevik.Model.Drawing;
using Xunit;

namespace Renmevik.Tests.ModelDrawing
{
    public class ModelTests
    {
        /// <summary>
        /// Argb returns the same packed color at every time, which gives CreateBrush an int data
        /// source that is not constant data.
        /// </summary>
        class Argb : IData<int>
        {
            int m_value;
            public Argb(int value) { m_value = value; }
            public int GetValue(DataTime time) { return m_value; }
        }

        [Fact]
        public void FrameMapsItsViewBoxOntoItsViewPortAndBack()
        {
            var frame = new Frame
            {
                ViewPort = new Rect2ConstData(new Rect2(new Vector2(100, 0), new Vector2(300, 100))),
                ViewBox = new Rect2ConstData(new Rect2(new Vector2(10, 10), new Vector2(20, 20)))
            };
            // With each rect given by two corners, the box (10,10)-(20,20) maps onto the port
            // (100,0)-(300,100). x: (15-10)/10 = 0.5, and 100 + 0.5·200 = 200. y: (12-10)/10 =
            // 0.2, and 0 + 0.2·100 = 20. The inverse matrix brings the point back to (15,12).
            var p = new Vector2(15, 12) * frame.GetTransformMatrix(DataTime.Zero);
            Assert.Equal(200, p.X, 9);
            Assert.Equal(20, p.Y, 9);
            var back = p * frame.GetInverseTransformMatrix(DataTime.Zero);
            Assert.Equal(15, back.X, 9);
            Assert.Equal(12, back.Y, 9);
            // A group with no view box or view port gives a transform matrix that is not valid.
            Assert.False(new Group().GetTransformMatrix(DataTime.Zero).IsValid);
        }

        [Theory]
        [InlineData(AngleTypeEnum.AbsoluteSmall, 90, 0, 90)]
        [InlineData(AngleTypeEnum.AbsoluteBig, 270, 90, 360)]
        [InlineData(AngleTypeEnum.SignedSmall, 90, 0, 90)]
        [InlineData(AngleTypeEnum.SignedBig, -270, 0, -270)]
        public void AngleSizeAndArcFollowTheAngleType(AngleTypeEnum type, double size, double start, double end)
        {
            // Taking the first point as the vertex, the arms point at 0° and 90°. AbsoluteSmall
            // and SignedSmall give 90 from 0 to 90. AbsoluteBig gives the other side: 270 from 90
            // to 360. SignedBig keeps the start at 0 and goes the long way round to -270.
            var angle = new Angle(new Vector2(1, 1), new Vector2(3, 1), new Vector2(1, 4)) { AngleType = type };
            double s, e;
            Assert.Equal(size, Util.Deg(angle.GetAngle(DataTime.Zero, out s, out e)), 9);
            Assert.Equal(start, Util.Deg(s), 9);
            Assert.Equal(end, Util.Deg(e), 9);
        }

        [Fact]
        public void AbsoluteSmallAngleIsTheSameWhicheverArmComesFirst()
        {
            // Here the arms come in the reverse order, at 90° and 0°. With the angle type left
            // unset, the result is still 90 starting at 0.
            var angle = new Angle(new Vector2(0, 0), new Vector2(0, 1), new Vector2(1, 0));
            double s, e;
            Assert.Equal(90, Util.Deg(angle.GetAngle(DataTime.Zero, out s, out e)), 9);
            Assert.Equal(0, Util.Deg(s), 9);
        }

        [Fact]
        public void TimesAreRelativeToTheParentAndOpenEndsStayOpen()
        {
            var outer = new Group { Start = 100, End = 500 };
            var inner = new Group { Start = 50 };
            var line = new Line { Start = 10, End = 20 };
            outer.AddChild(inner);
            inner.AddChild(line);

            // Times add up through the parents: outer starts at 100 and inner at 50, giving 150,
            // and the line's 10 and 20 give 160 and 170. The inner end stays long.MaxValue, open,
            // even though outer ends at 500.
            Assert.Equal(160, line.AbsoluteStart);
            Assert.Equal(170, line.AbsoluteEnd);
            Assert.Equal(long.MaxValue, inner.AbsoluteEnd);
            // IsVisibleAtTime takes the line's own time: 10 is inside and 20, the end, is outside.
            // With 2 as the second argument, time 21 still counts.
            Assert.True(line.IsVisibleAtTime(10, 0));
            Assert.False(line.IsVisibleAtTime(20, 0));
            Assert.True(line.IsVisibleAtTime(21, 2));

            // Shift moves only a set time: the start goes from 50 to 55, and the open end stays
            // long.MaxValue.
            inner.Shift(5);
            Assert.Equal(55, inner.Start);
            Assert.Equal(long.MaxValue, inner.End);
            // An invisible node is hidden at every time, even inside its span.
            line.IsVisible = false;
            Assert.False(line.IsVisibleAtTime(15, 0));
        }

        [Fact]
        public void ANodeHasOneParentAndClonesShareNoConstantData()
        {
            var group = new Group();
            var line = new Line(new Vector2(1, 1), new Vector2(2, 2));
            group.AddChild(line);
            // Adding a node that already has a parent throws DrawingException instead of moving
            // the node.
            Assert.Throws<DrawingException>(() => new Group().AddChild(line));

            // The clone gets new Ids, its children point to the cloned group as parent, and
            // changing a cloned point leaves the original's point unchanged.
            var clone = (Group)group.Clone();
            var lineClone = (Line)clone.Children[0];
            Assert.NotEqual(line.Id, lineClone.Id);
            Assert.Same(clone, lineClone.Parent);
            DataHelper.SetValue(lineClone.P0, DataTime.Zero, new Vector2(9, 9));
            Assert.Equal(new Vector2(1, 1), line.P0.GetValue(DataTime.Zero));

            // Clear detaches every child, setting its Parent to null, and empties the group.
            group.Clear();
            Assert.Null(line.Parent);
            Assert.Equal(0, group.ChildCount);
        }

        [Fact]
        public void SettingComputedDataThrows()
        {
            var text = new TextNode { Text = new TimeCodeData(0) };
            // TimeCodeData is computed, so setting it throws InvalidOperationException.
            Assert.Throws<System.InvalidOperationException>(() => DataHelper.SetValue(text.Text, DataTime.Zero, "x"));
        }

        [Fact]
        public void TimeCodeShowsTheTimeSinceItsReference()
        {
            // Times are in 100 ns ticks. 625000000 - 10000000 = 615000000 ticks, which is 61.5 s
            // and reads 00:01:01.50. 5000000 - 10000000 is -0.5 s and reads -00:00:00.50.
            var tc = new TimeCodeData(10000000);
            Assert.Equal("00:01:01.50", tc.GetValue(new DataTime(625000000, long.MinValue)));
            Assert.Equal("-00:00:00.50", tc.GetValue(new DataTime(5000000, long.MinValue)));
        }

        [Fact]
        public void ABrushFromPackedArgbGivesItsBytesBack()
        {
            // The literal is cast unchecked because it is larger than int.MaxValue. Packed as
            // ARGB, its bytes are A 0x80, R 0xFF, G 0x10, B 0x20, and ColorByte lists them as R,
            // G, B, A.
            var brush = ColorHelper.CreateBrush(new Argb(unchecked((int)0x80FF1020)));
            var c = ColorHelper.GetColorByte(brush, DataTime.Zero);
            Assert.Equal(new ColorByte(0xFF, 0x10, 0x20, 0x80), c);
            Assert.True(ColorHelper.IsDynamicSolidColorBrush(brush));
            // A brush made from an IData source counts as dynamic; a solid brush made from a fixed
            // color does not.
            Assert.False(ColorHelper.IsDynamicSolidColorBrush(ColorHelper.GetSolidColorBrush(c)));
        }
    }
}
