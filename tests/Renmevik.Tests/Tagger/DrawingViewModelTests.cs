/*
 * Exercises DrawingViewModel end to end with its own tools. Mouse, key and char events are raised
 * on the view model, and the results are read from a minimal owner whose document the view model
 * fills in. The video player is a fake that answers only the VideoPosition getter, and that
 * position is the time at which shape values are read. Create builds a view model at position 0
 * with a 1-unit anchor touch size. Drag sends a down, a move and an up, with the up at the move's
 * point.
 */
using System;
using System.Collections.Generic;
using Renmevik.Math;
using Renmevik.Model.Data;
using Renmevik.Model.Drawing;
using Renmevik.ViewModel.Media;
using Renmevik.ViewModel.Tagger;
using Xunit;

namespace Renmevik.Tests.Tagger
{
    public class DrawingViewModelTests
    {
        /// <summary>
        /// HasDrawingDocument follows DrawingDocument, which starts as null and is set from the
        /// view model.
        /// </summary>
        class Owner : IDrawingDocumentOwner
        {
            public IDocument DrawingDocument { get; set; }
            public bool HasDrawingDocument => DrawingDocument != null;
        }

        [Fact]
        public void ADragWithTheRectangleToolAddsARectangleInTheSettingsColourToTheOwnersDocumentAndUndoTakesItOut()
        {
            // The player reports position 4000, so the rectangle's P0 is read at 4000 to match.
            var player = Fake.Of<IVideoPlayerViewModel>(new Dictionary<string, Func<object[], object>> { ["get_VideoPosition"] = a => 4000L });
            var settings = new DrawingSettings();
            var owner = new Owner();
            var drawing = new DrawingViewModel(null, settings, player, null) { DrawingDocumentOwner = owner };
            drawing.CurrentDrawingTool = drawing.RectangleDrawingTool;

            drawing.RaiseMouseDown(new Vector2(10, 10));
            drawing.RaiseMouseMove(new Vector2(20, 15));
            drawing.RaiseMouseUp(new Vector2(30, 20));

            var rectangle = Assert.IsType<Rectangle>(Assert.Single(owner.DrawingDocument.Children));
            Assert.Equal(new Vector2(10, 10), rectangle.P0.GetValue(new DataTime(4000, DataTime.Zero.Time2)));
            var blue = (SolidColorBrush)rectangle.LineAttribute.Stroke;
            // The default settings are expected to give a pure blue stroke, with R, G and B of 0,
            // 0 and 1.
            Assert.Equal(new[] { 0.0, 0.0, 1.0 }, new[] { blue.Color.R.GetValue(DataTime.Zero), blue.Color.G.GetValue(DataTime.Zero), blue.Color.B.GetValue(DataTime.Zero) });
            Assert.True(drawing.CanUndo);

            // Undo removes the rectangle the drag added, leaving the document empty.
            drawing.Undo();
            Assert.Empty(owner.DrawingDocument.Children);
        }

        /// <summary>
        /// Time 0 matches the position the fake player reports in Create.
        /// </summary>
        static readonly DataTime T = new DataTime(0, DataTime.Zero.Time2);

        /// <summary>
        /// A drawing view model over an owner's document, at video position 0, touch size 1 unit.
        /// </summary>
        static (DrawingViewModel drawing, Owner owner) Create(Func<DrawingViewModel, IDrawingTool> tool)
        {
            var player = Fake.Of<IVideoPlayerViewModel>(new Dictionary<string, Func<object[], object>> { ["get_VideoPosition"] = a => 0L });
            var owner = new Owner();
            var drawing = new DrawingViewModel(null, new DrawingSettings { AnchorTouchSizeInPixels = 1 }, player, null) { DrawingDocumentOwner = owner };
            drawing.CurrentDrawingTool = tool(drawing);
            return (drawing, owner);
        }

        static void Drag(DrawingViewModel drawing, double x0, double y0, double x1, double y1)
        {
            drawing.RaiseMouseDown(new Vector2(x0, y0));
            drawing.RaiseMouseMove(new Vector2(x1, y1));
            drawing.RaiseMouseUp(new Vector2(x1, y1));
        }

        [Fact]
        public void TheSelectionToolTakesOverAShapeJustDrawnMovesItOrItsAnchorAndAClickAwayGoesBackToTheDrawingTool()
        {
            var (drawing, owner) = Create(d => d.LineDrawingTool);
            // Drawing a line from (0,0) to (10,0) hands the line over: the selection tool becomes
            // current with the line selected.
            Drag(drawing, 0, 0, 10, 0);
            var line = Assert.IsType<Line>(Assert.Single(owner.DrawingDocument.Children));
            Assert.Same(drawing.SelectionDrawingTool, drawing.CurrentDrawingTool);
            Assert.Same(line, Assert.Single(drawing.Selection));

            // the middle of the line moves it, an end moves that end
            Drag(drawing, 5, 0.5, 5, 10.5);
            // The press at (5,0.5) is half a unit off the line's middle. Moving by (0,10) shifts
            // the whole line, so P0 goes from (0,0) to (0,10) and P1 from (10,0) to (10,10).
            Assert.Equal(new Vector2(0, 10), line.P0.GetValue(T));
            // (10,10) is now P1, so this drag moves only that end, to (20,30), and P0 stays put.
            Drag(drawing, 10, 10, 20, 30);
            Assert.Equal(new Vector2(0, 10), line.P0.GetValue(T));
            Assert.Equal(new Vector2(20, 30), line.P1.GetValue(T));

            // Undo reverts only the last edit. P1 goes back to (10,10), where the earlier move had
            // left it.
            drawing.Undo();
            var restored = Assert.IsType<Line>(Assert.Single(owner.DrawingDocument.Children));
            Assert.Equal(new Vector2(10, 10), restored.P1.GetValue(T));

            // A click on empty space ends the selection tool that took over from the line tool,
            // and the line tool becomes current again.
            drawing.RaiseMouseDown(new Vector2(50, 50));
            drawing.RaiseMouseUp(new Vector2(50, 50));
            Assert.Same(drawing.LineDrawingTool, drawing.CurrentDrawingTool);
        }

        [Fact]
        public void ADragFromAnEmptyPlaceSelectsTheShapesWhollyInsideItsRectangle()
        {
            var (drawing, owner) = Create(d => d.SelectionDrawingTool);
            var inside = new Rectangle(new Vector2(1, 1), new Vector2(4, 4));
            // The ellipse centred at (8,8) with radius (4,4) reaches (12,12), so it crosses the
            // drag rectangle from (0,0) to (9,9). The text at (2,6) with a 2 by 1 box is expected
            // inside it.
            var across = new Ellipse(new Vector2(8, 8), new Vector2(4, 4));
            var text = new TextNode("a", new Vector2(2, 6)) { TextBoxSize = new Vector2ConstData(new Vector2(2, 1)) };
            owner.DrawingDocument = new Document();
            owner.DrawingDocument.AddChild(inside);
            owner.DrawingDocument.AddChild(across);
            owner.DrawingDocument.AddChild(text);

            Drag(drawing, 0, 0, 9, 9);

            // The selection follows document order, and the shape that crosses the rectangle is
            // left out.
            Assert.Equal(new INode[] { inside, text }, drawing.Selection);
            Assert.True(inside.IsSelected);
            Assert.False(across.IsSelected);

            // chosen, not pushed over a drawing tool: a click on an empty place only unselects
            drawing.RaiseMouseDown(new Vector2(50, 50));
            drawing.RaiseMouseUp(new Vector2(50, 50));
            Assert.Empty(drawing.Selection);
            Assert.Same(drawing.SelectionDrawingTool, drawing.CurrentDrawingTool);
        }

        [Fact]
        public void TheTextToolTypesANewTextWhereItIsPressedAndDropsOneLeftEmpty()
        {
            var (drawing, owner) = Create(d => d.TextDrawingTool);
            var requested = new List<ITextNode>();
            // Each time the view model asks the view to edit a text, the node is recorded here.
            drawing.EditTextRequested += (node, time) => requested.Add(node);

            // A single press with the text tool adds a text node at once and asks the view to edit
            // it.
            drawing.RaiseMouseDown(new Vector2(3, 4));
            var text = Assert.IsType<TextNode>(Assert.Single(owner.DrawingDocument.Children));
            Assert.Same(text, Assert.Single(requested));
            Assert.True(text.IsEditing);
            foreach (char c in "Goal!")
                drawing.RaiseChar(c);
            // The typed text is "Goal!". Back deletes the '!', Home moves to the start, 'A' is
            // inserted there giving "AGoal", and Escape ends editing.
            drawing.RaiseKeyDown(System.Windows.Input.Key.Back, System.Windows.Input.ModifierKeys.None);
            drawing.RaiseKeyDown(System.Windows.Input.Key.Home, System.Windows.Input.ModifierKeys.None);
            drawing.RaiseChar('A');
            drawing.RaiseKeyDown(System.Windows.Input.Key.Escape, System.Windows.Input.ModifierKeys.None);

            Assert.Equal("AGoal", text.Text.GetValue(T));
            Assert.False(text.IsEditing);
            Assert.Equal(3.5, text.TextAttribute.Size);
            Assert.True(drawing.CanUndo);

            drawing.RaiseMouseDown(new Vector2(30, 30));
            // The press at (60,60) comes while the text begun at (30,30) is still empty.
            // Afterwards the document must still hold a single child.
            drawing.RaiseMouseDown(new Vector2(60, 60));
            Assert.Single(owner.DrawingDocument.Children);
        }

        [Fact]
        public void TheFirstMeasureIsTheReferenceWhoseLengthTheViewGivesAndTheOthersScaleFromIt()
        {
            var (drawing, owner) = Create(d => d.MeasureDrawingTool);
            var asked = new List<IMeasure>();
            // Each time the view is asked for the reference measure's length, the measure is
            // recorded here.
            drawing.EditReferenceMeasureRequested += m => asked.Add(m);

            // The first measure, 10 units along x, becomes the reference, and the view is asked
            // for its length once.
            Drag(drawing, 0, 0, 10, 0);
            var reference = Assert.IsType<Measure>(Assert.Single(owner.DrawingDocument.Children));
            Assert.Same(reference, Assert.Single(asked));
            Assert.True(reference.IsReference);
            // Giving 5 for 10 units sets a scale of 0.5 per unit. UpdateMeasures applies it, so
            // the 20-unit measure below reads 20 × 0.5 = 10.
            reference.Length = 5;
            drawing.UpdateMeasures(reference);

            // The measure tool is chosen again, since a finished shape can leave the selection
            // tool current, as it did with the line.
            drawing.CurrentDrawingTool = drawing.MeasureDrawingTool;
            Drag(drawing, 0, 20, 0, 40);
            var other = (Measure)owner.DrawingDocument.Children[1];
            Assert.False(other.IsReference);
            Assert.Equal(10, other.Length, 9);
            // The view is not asked again for a measure that is not the reference.
            Assert.Single(asked);
        }

        [Fact]
        public void AKeywordGoesOnTheDrawingAsATextSelectedForMoving()
        {
            var (drawing, owner) = Create(d => d.ScribbleDrawingTool);

            // Even with the scribble tool current, the keyword becomes a text that the selection
            // tool takes over, ready for moving.
            drawing.AddKeyword("Attack:Left");

            var text = Assert.IsType<TextNode>(Assert.Single(owner.DrawingDocument.Children));
            Assert.Equal("Attack:Left", text.Text.GetValue(T));
            Assert.Same(drawing.SelectionDrawingTool, drawing.CurrentDrawingTool);
            Assert.Same(text, Assert.Single(drawing.Selection));
        }
    }
}
