/*
 * Drives each drawing tool through a DrawingSurface with raw mouse events. It checks the shape the
 * tool leaves in the document, what the tool commits or rolls back, and what it hands to the
 * selection tool. Activate subscribes the tool to a fresh surface, so every test starts with an
 * empty document and no commits. Values are read at DataTime.Zero, which is the surface's default
 * time.
 */
using System.Linq;
using Renmevik.Math;
using Renmevik.Model.Data;
using Renmevik.Model.Drawing;
using Renmevik.ViewModel.Tagger;
using Xunit;

namespace Renmevik.Tests.Tagger
{
    public class DrawingToolTests
    {
        /// <summary>
        /// Activation is where the tool subscribes to the surface's mouse events, so it has to
        /// happen before any Down, Move or Up call.
        /// </summary>
        static DrawingSurface Activate(IDrawingTool tool)
        {
            var surface = new DrawingSurface();
            tool.Activate(surface);
            return surface;
        }

        [Fact]
        public void DraggingTheEllipseToolAddsAnEllipseToTheDrawingAndHandsItToTheSelectionTool()
        {
            var tool = new EllipseDrawingTool { LineAttribute = new LineAttribute { StrokeThickness = 2 } };
            var surface = Activate(tool);

            // The press at (10,10) stays the centre. The release at (14,5) sets the radius to the
            // size of the offset, (|14-10|, |5-10|) = (4,5). The earlier move to (13,6) is
            // overtaken by the release.
            surface.Down(10, 10);
            surface.Move(13, 6);
            surface.Up(14, 5);

            var ellipse = Assert.IsType<Ellipse>(Assert.Single(surface.Document.Children));
            Assert.Equal(new Vector2(10, 10), ellipse.Center.GetValue(DataTime.Zero));
            Assert.Equal(new Vector2(4, 5), ellipse.Radius.GetValue(DataTime.Zero));
            Assert.Equal(2, ellipse.LineAttribute.StrokeThickness);
            // Once the drag ends, the finished ellipse is handed to the selection tool and the
            // ellipse tool stops working.
            Assert.Same(ellipse, Assert.Single(surface.SelectionToolNodes));
            Assert.False(tool.IsWorking);
        }

        [Fact]
        public void DraggingTheArrowToolAddsALineWithAnArrowHeadAtItsEnd()
        {
            var surface = Activate(new ArrowDrawingTool());

            surface.Down(10, 10);
            surface.Up(20, 10);

            var line = Assert.IsType<Line>(Assert.Single(surface.Document.Children));
            Assert.Equal(new Vector2(20, 10), line.P1.GetValue(DataTime.Zero));
            // Only the end of the line gets an arrow head. The start is checked to have none.
            Assert.Equal(ArrowTypeEnum.Arrow, line.EndArrowAttribute.ArrowType);
            Assert.Equal(ArrowTypeEnum.None, line.BeginArrowAttribute.ArrowType);
        }

        /// <summary>
        /// The expression body builds new tool instances each time the property is read.
        /// </summary>
        public static TheoryData<IDrawingTool> TwoPointTools => new TheoryData<IDrawingTool>
        {
            new EllipseDrawingTool(), new RectangleDrawingTool(), new LineDrawingTool(), new MeasureDrawingTool(),
        };

        [Theory]
        [MemberData(nameof(TwoPointTools))]
        public void AClickWithoutADragOrACancelledDragIsRolledBack(IDrawingTool tool)
        {
            var surface = Activate(tool);
            surface.Down(10, 10);
            // A release 0.1 away from the press counts as a click, not a drag, so nothing is kept.
            surface.Up(10.1, 10.1);
            Assert.Empty(surface.Document.Children);

            surface.Down(10, 10);
            surface.Move(30, 30);
            // The cancel flag rolls back even a real 20-unit drag. Commits stays 0 across both
            // attempts.
            surface.Up(30, 30, cancel: true);
            Assert.Empty(surface.Document.Children);
            Assert.Equal(0, surface.Commits);
        }

        [Theory]
        [MemberData(nameof(TwoPointTools))]
        public void FinishKeepsAShapeDraggedSoFarAndDropsOneNeverMoved(IDrawingTool tool)
        {
            var surface = Activate(tool);
            surface.Down(0, 0);
            surface.Move(20, 0);
            // Finish in the middle of a drag keeps the shape drawn so far, from (0,0) to (20,0),
            // and commits it once.
            tool.Finish();
            Assert.Single(surface.Document.Children);
            Assert.Equal(1, surface.Commits);

            surface.Down(50, 50);
            // A press with no move before Finish adds no second shape, leaves the commit count at
            // one, and ends the working state.
            tool.Finish();
            Assert.Single(surface.Document.Children);
            Assert.False(tool.IsWorking);
        }

        [Fact]
        public void AScribbleKeepsItsEndsAndSmoothsThePointsBetween()
        {
            var tool = new ScribbleDrawingTool();
            var surface = Activate(tool);

            surface.Down(0, 0);
            // The path goes (0,0), (10,0), (10,10), (20,10). The corner point (10,0) must be
            // smoothed away while both end points stay exactly.
            surface.Move(10, 0);
            surface.Move(10, 10);
            surface.Up(20, 10);

            var polyline = Assert.IsType<Polyline>(Assert.Single(surface.Document.Children));
            var points = polyline.Points.Select(p => p.GetValue(DataTime.Zero)).ToList();
            Assert.Equal(new Vector2(0, 0), points.First());
            Assert.Equal(new Vector2(20, 10), points.Last());
            Assert.DoesNotContain(new Vector2(10, 0), points);
            Assert.Equal(1, surface.Commits);
            // A scribble is committed without being handed to the selection tool.
            Assert.Empty(surface.SelectionToolNodes);
        }
    

        [Fact]
        public void TheAngleToolDrawsItsFirstArmThenItsSecondAndFinishDropsAHalfDrawnAngle()
        {
            var tool = new AngleDrawingTool();
            var surface = Activate(tool);

            surface.Down(10, 10);
            surface.Move(20, 10);
            // The first drag draws one arm from (10,10) to (20,10). The angle stays flagged as
            // still drawing its control point, and the tool keeps working.
            surface.Up(20, 10);
            var angle = Assert.IsType<Angle>(Assert.Single(surface.Document.Children));
            Assert.True(tool.IsWorking);
            Assert.Equal(TempNodeFlags.DrawAngleControlPoint, angle.TempFlags);

            surface.Down(20, 10);
            surface.Move(10, 20);
            // The second drag sets P2 to (10,20) and clears the flag. The expected angle is π/2,
            // compared to six decimal places.
            surface.Up(10, 20);
            Assert.Equal(new Vector2(10, 10), angle.P0.GetValue(DataTime.Zero));
            Assert.Equal(new Vector2(20, 10), angle.P1.GetValue(DataTime.Zero));
            Assert.Equal(new Vector2(10, 20), angle.P2.GetValue(DataTime.Zero));
            Assert.Equal(System.Math.PI / 2, angle.GetAngle(DataTime.Zero, out _, out _), 6);
            Assert.Equal(TempNodeFlags.None, angle.TempFlags);
            Assert.Same(angle, Assert.Single(surface.SelectionToolNodes));

            surface.Down(50, 50);
            // A third angle gets only its first arm, so Finish drops it, leaving one child and one
            // commit.
            surface.Up(60, 50);
            tool.Finish();
            Assert.Single(surface.Document.Children);
            Assert.Equal(1, surface.Commits);
        }

        [Fact]
        public void ASmartArrowIsAnArrowShownFromTheTimeItIsDrawnAt()
        {
            var surface = Activate(new SmartArrowDrawingTool());
            // The drawing time is 7000 and keeps Zero's second component. The arrow is expected to
            // be hidden at 6000 and visible at 9000.
            surface.Time = new DataTime(7000, DataTime.Zero.Time2);

            surface.Down(10, 10);
            surface.Up(20, 10);

            var line = Assert.IsType<Line>(Assert.Single(surface.Document.Children));
            Assert.Equal(ArrowTypeEnum.Arrow, line.EndArrowAttribute.ArrowType);
            Assert.False(line.IsVisibleAtTime(6000, 0));
            Assert.True(line.IsVisibleAtTime(9000, 0));
        }
    }
}
