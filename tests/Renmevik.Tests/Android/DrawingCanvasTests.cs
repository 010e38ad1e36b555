/*
 * Checks that DrawingCanvas turns an arc given in radians, counter-clockwise, into a fill followed
 * by a stroke of Android's oval-bounded arc in clockwise degrees.
 */
using Renmevik.Component.MonoDroidMedia.Classic;
using Renmevik.Math;
using Renmevik.Model.Drawing;
using Xunit;

namespace Renmevik.Tests.DroidMedia
{
	public class DrawingCanvasTests
	{
		[Fact]
		public void AnArcIsFilledThenOutlinedClockwiseInDegrees()
		{
			var canvas = new global::Android.Graphics.Canvas();
			var drawingCanvas = new DrawingCanvas(canvas);
			var red = new SolidColorBrush(new Color(1, 0, 0, 1));

			// A quarter from 90 to 180 degrees counter-clockwise, around (10, 10).
			drawingCanvas.DrawArc(new Vector2(10, 10), 10, System.Math.PI / 2, System.Math.PI,
				new LineAttribute { Stroke = red, StrokeThickness = 2 }, new FillAttribute { FillBrush = red });

			Assert.Equal(2, canvas.Operations.Count);
			// A center of (10, 10) with radius 10 gives the bounding oval 0 0 20 20; a start of
			// 90° counter-clockwise is −90 in clockwise degrees, and the 90° sweep becomes −90.
			Assert.All(canvas.Operations, op => Assert.StartsWith("Arc 0 0 20 20 -90 -90 ", op));
			Assert.Contains("Fill", canvas.Operations[0]);
			Assert.Contains("Stroke", canvas.Operations[1]);
		}
	}
}
