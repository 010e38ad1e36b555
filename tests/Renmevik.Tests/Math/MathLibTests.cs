/*
 * Tests the geometry types: Rect2 scaling, mirroring, intersection and mapping; Straight2
 * intersection, projection and signed distance; and Matrix3 composition. A Rect2 is built either
 * from x, y, width and height, or from two corners whose order carries a mirroring, and most
 * results keep that order. AssertPoint checks points to nine decimal places.
 */
using Renmevik.Math;
using Xunit;

namespace Renmevik.Tests.Math
{
    public class Rect2Tests
    {
        /// <summary>
        /// Checks IsValid first, so an invalid point fails here rather than in a comparison of its
        /// coordinates.
        /// </summary>
        static void AssertPoint(double x, double y, Vector2 p)
        {
            Assert.True(p.IsValid);
            Assert.Equal(x, p.X, 9);
            Assert.Equal(y, p.Y, 9);
        }

        [Fact]
        public void ScaleToFitPicksTheFactorByInsideOrOutsideAndCenters()
        {
            Rect2 container = new Rect2(0, 0, 8, 8);
            // For a 4x2 rect in an 8x8 container, inside fitting uses the smaller factor min(8/4,
            // 8/2) = 2, giving 8x4. Outside fitting uses the larger factor 4, giving 16x8. Both
            // results are centred on the container's centre (4,4).
            Rect2 inside = new Rect2(0, 0, 4, 2).ScaleToFit(container, true);
            Rect2 outside = new Rect2(0, 0, 4, 2).ScaleToFit(container, false);
            Assert.Equal(8, inside.Width, 9);
            Assert.Equal(4, inside.Height, 9);
            AssertPoint(4, 4, inside.Center);
            Assert.Equal(16, outside.Width, 9);
            Assert.Equal(8, outside.Height, 9);
            AssertPoint(4, 4, outside.Center);
        }

        [Fact]
        public void NegativeScaleMirrorsInPlaceAndExpandKeepsTheMirroring()
        {
            // Worked through: a factor of 2 turns corners (1,0) and (3,2) into (2,0) and (6,4).
            // The negative x factor then swaps the x values inside the same box, giving (6,0) and
            // (2,4) with a horizontal mirror factor of -1.
            Rect2 r = new Rect2(new Vector2(1, 0), new Vector2(3, 2)).Scale(-2, 2);
            AssertPoint(6, 0, r[0]);
            AssertPoint(2, 4, r[1]);
            Assert.Equal(-1, r.HorizontalMirrorFactor);

            // Growing to (10,-1) widens the box to x 2..10 and y -1..4. The first corner stays at
            // the larger x, so the mirroring is kept.
            r.Expand(new Vector2(10, -1));
            Assert.Equal(-1, r.HorizontalMirrorFactor);
            AssertPoint(10, -1, r[0]);
            AssertPoint(2, 4, r[1]);

            // An invalid rect grown by a single point becomes that point: valid, but with zero
            // area.
            Rect2 grown = Rect2.Invalid();
            grown.Expand(new Vector2(1, 1));
            Assert.True(grown.IsValid);
            Assert.True(grown.HasZeroArea);
        }

        [Fact]
        public void IntersectionOfRectsTakesTheFirstOrientationAndTouchingGivesZeroArea()
        {
            // The first rect is mirrored, from (4,0) to (0,4). Its overlap with x and y 2..6 is x
            // 2..4 and y 2..4. That overlap is returned in the first rect's order, starting at
            // (4,2).
            Rect2 mirrored = new Rect2(new Vector2(4, 0), new Vector2(0, 4));
            Rect2 i = Rect2.Intersection(mirrored, new Rect2(2, 2, 4, 4));
            Assert.True(i.IsValid);
            AssertPoint(4, 2, i[0]);
            AssertPoint(2, 4, i[1]);

            // Rects that only share the edge x = 1 give a valid, empty intersection. Rects with a
            // gap between them give an invalid one.
            Rect2 touching = Rect2.Intersection(new Rect2(0, 0, 1, 1), new Rect2(1, 0, 1, 1));
            Assert.True(touching.IsValid);
            Assert.True(touching.HasZeroArea);
            Assert.False(Rect2.Intersection(new Rect2(0, 0, 1, 1), new Rect2(2, 2, 1, 1)).IsValid);
            Assert.True(mirrored.Contains(new Vector2(1, 1)));
        }

        [Fact]
        public void SegmentIsClippedToTheRectKeepingItsDirection()
        {
            Rect2 r = new Rect2(0, 0, 2, 2);
            // The segment from (3,1) to (-1,1) is cut at x = 2 and x = 0, and still runs from
            // right to left.
            Line2 clipped = Rect2.Intersection(r, new Line2(new Vector2(3, 1), new Vector2(-1, 1)));
            Assert.True(clipped.IsValid);
            AssertPoint(2, 1, clipped[0]);
            AssertPoint(0, 1, clipped[1]);

            // A segment along y = 3 misses the 2x2 rect. A zero-length segment inside the rect is
            // still valid.
            Assert.False(Rect2.Intersection(r, new Line2(new Vector2(-1, 3), new Vector2(3, 3))).IsValid);
            Assert.True(Rect2.Intersection(r, new Line2(new Vector2(1, 1), new Vector2(1, 1))).IsValid);
        }

        [Fact]
        public void CircleAndEllipseMeetTheRectOrOnlyItsBorder()
        {
            Rect2 r = new Rect2(0, 0, 2, 2);
            // A circle of radius 1 at (3,1) reaches the edge x = 2. From (3.5,1) it stops 0.5
            // short.
            Assert.True(Rect2.Intersects(r, new Vector2(3, 1), 1.0, false));
            Assert.False(Rect2.Intersects(r, new Vector2(3.5, 1), 1.0, false));
            // a circle holding every corner meets the area but not the border
            Assert.True(Rect2.Intersects(r, new Vector2(1, 1), 5.0, false));
            Assert.False(Rect2.Intersects(r, new Vector2(1, 1), 5.0, true));
            // an ellipse 3 wide and 1 high reaches x = 2 from (4.5, 1)... but not from 5.5
            Assert.True(Rect2.Intersects(r, new Vector2(4.5, 1), 3.0, 1.0, false));
            Assert.False(Rect2.Intersects(r, new Vector2(5.5, 1), 3.0, 1.0, false));
        }

        [Fact]
        public void TransformMapsBetweenContainers()
        {
            // The target has height -100, so y is flipped. (5,5), halfway in the source, maps to
            // (100 + 50, 200 - 50) = (150,150).
            Rect2 from = new Rect2(0, 0, 10, 10);
            Rect2 to = new Rect2(100, 200, 100, -100);
            AssertPoint(150, 150, Rect2.Transform(new Vector2(5, 5), from, to));
            Rect2 mapped = new Rect2(0, 0, 5, 5).Transform(from, to);
            AssertPoint(100, 200, mapped[0]);
            AssertPoint(150, 150, mapped[1]);
            // A source container with zero width cannot be mapped from, so the result is invalid.
            Assert.False(new Rect2(0, 0, 5, 5).Transform(new Rect2(0, 0, 0, 10), to).IsValid);
            // 5 in the range [0,10] maps to 150 in [100,200]. When the source range is empty
            // (3..3), the start of the target, 100, is returned.
            Assert.Equal(150, Util.Transform(5, 0, 10, 100, 200), 9);
            Assert.Equal(100, Util.Transform(5, 3, 3, 100, 200), 9);
        }
    }

    public class StraightTests
    {
        [Fact]
        public void StraightsIntersectProjectAndMeasureSignedDistance()
        {
            Straight2 diagonal = new Straight2(0, 0, 2, 2);
            Straight2 horizontal = new Straight2(0, 1, 5, 1);
            Vector2 p = Straight2.Intersection(diagonal, horizontal);
            Assert.Equal(1, p.X, 9);
            Assert.Equal(1, p.Y, 9);
            // Two horizontal lines are parallel, so their intersection is invalid.
            Assert.False(Straight2.Intersection(horizontal, new Straight2(0, 3, 1, 3)).IsValid);

            // The distance is signed by side. Points one unit above and one unit below the line y
            // = 1 give +1 and -1.
            Assert.Equal(1, Straight2.Distance(horizontal, new Vector2(7, 2)), 9);
            Assert.Equal(-1, Straight2.Distance(horizontal, new Vector2(7, 0)), 9);
            Vector2 foot = horizontal.Projection(new Vector2(7, 4));
            Assert.Equal(7, foot.X, 9);
            Assert.Equal(1, foot.Y, 9);

            Assert.Equal(3, diagonal.GetYFromX(3), 9);
            // A vertical line has no single y for an x and returns double.MinValue. GetT is 1 at
            // the second defining point.
            Assert.Equal(double.MinValue, new Straight2(1, 0, 1, 5).GetYFromX(1));
            Assert.Equal(1, diagonal.GetT(new Vector2(2, 2)), 9);
        }

        [Fact]
        public void MatrixProductAppliesTheLeftTransformFirst()
        {
            Vector2 center = new Vector2(2, 3);
            // Points are row vectors multiplied on the left, so the leftmost matrix acts first.
            // (5,4) moves to (3,1), flips to (3,-1), and moves back to (5,2).
            Matrix3 flipAboutCenter = Matrix3.Translate(-center) * Matrix3.Scale(1, -1) * Matrix3.Translate(center);
            Vector2 p = new Vector2(5, 4) * flipAboutCenter;
            Assert.Equal(5, p.X, 9);
            Assert.Equal(2, p.Y, 9);
            Assert.True(Matrix3.Scale(1, 1) == Matrix3.Identity());
            // An invalid matrix makes any transformed vector invalid.
            Assert.False((new Vector2(1, 1) * Matrix3.Invalid()).IsValid);
        }
    }
}
