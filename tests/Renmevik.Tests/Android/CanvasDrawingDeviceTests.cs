/*
 * Draws a document holding one red line through a DrawingVisitor onto a CanvasDrawingDevice and
 * checks the line operation recorded on the canvas. The device maps the document's view box to a
 * view port given by two corner points, and the test checks the coordinates after that mapping.
 */
using System.Collections.Generic;
using Renmevik.Component.Media;
using Renmevik.Component.MediaCore;
using Renmevik.Component.MonoDroidMedia.Classic;
using Renmevik.Math;
using Renmevik.Model.Drawing;
using Xunit;

namespace Renmevik.Tests.DroidMedia
{
	public class CanvasDrawingDeviceTests
	{
		/// <summary>
		/// Creates no retained visual objects, as the video composition file renderer does when it
		/// projects a document onto a canvas.
		/// </summary>
		class NoVisualObjects : IVisualObjectFactory
		{
			public IGroupVisualObject CreateGroupVisualObject() { return null; }
			public IShapeVisualObject CreateShapeVisualObject() { return null; }
			public ITextVisualObject CreateTextVisualObject() { return null; }
			public IImageVisualObject CreateImageVisualObject(string path) { return null; }
			public IVideoVisualObject CreateVideoVisualObject(IVideoTimelineObject videoTimelineObject) { return null; }
			public IVideoCompositionVisualObject CreateVideoCompositionVisualObject(IVideoCompositionTimelineObject videoCompositionTimelineObject) { return null; }
			public ILiveVideoVisualObject CreateLiveVideoVisualObject(string captureDevicePath, VideoOrientation orientation) { return null; }
		}

		[Fact]
		public void ADocumentsLineIsDrawnOnTheCanvasMappedFromTheViewBoxToTheViewPort()
		{
			var document = new Document();
			var red = new SolidColorBrush(new Color(1, 0, 0, 1));
			document.AddChild(new Line(new Vector2(1, 2), new Vector2(5, 2)) { LineAttribute = new LineAttribute { Stroke = red, StrokeThickness = 1 } });

			var canvas = new global::Android.Graphics.Canvas();
			// The 10x10 view box fills the 100x100 port placed at (20, 30).
			var device = new CanvasDrawingDevice(canvas, new Rect2(new Vector2(20, 30), new Vector2(120, 130)), new Rect2(new Vector2(0, 0), new Vector2(10, 10)));
			var visitor = new DrawingVisitor(device, new NoVisualObjects(), new List<ITimelineObject>(), new Dictionary<string, DrawingObject>(),
				null, false, 0, long.MaxValue, false, false, false, false);

			device.BeginDrawing();
			visitor.VisitDocument(document);
			// The operations are copied before EndDrawing, so the check covers exactly what the
			// visit drew.
			var operations = new List<string>(canvas.Operations);
			device.EndDrawing();

			var line = Assert.Single(operations, op => op.StartsWith("Line "));
			// The line from (1, 2) to (5, 2) maps to (20 + 10, 30 + 20) = (30, 50) and (20 + 50,
			// 30 + 20) = (70, 50).
			Assert.StartsWith("Line 30 50 70 50 ", line);
		}
	}
}
