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
        class Owner : IDrawingDocumentOwner
        {
            public IDocument DrawingDocument { get; set; }
            public bool HasDrawingDocument => DrawingDocument != null;
        }

        [Fact]
        public void ADragWithTheRectangleToolAddsARectangleInTheSettingsColourToTheOwnersDocumentAndUndoTakesItOut()
        {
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
            Assert.Equal(new[] { 0.0, 0.0, 1.0 }, new[] { blue.Color.R.GetValue(DataTime.Zero), blue.Color.G.GetValue(DataTime.Zero), blue.Color.B.GetValue(DataTime.Zero) });
            Assert.True(drawing.CanUndo);

            drawing.Undo();
            Assert.Empty(owner.DrawingDocument.Children);
        }
    }
}
