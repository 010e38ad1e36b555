using System.Threading;
using Renmevik.Component.MonoDroidMedia.Glx;
using Renmevik.Math;
using Renmevik.Model.Drawing;
using Xunit;

namespace Renmevik.Tests.DroidMedia
{
	public class GlDrawingDeviceTests
	{
		static readonly Vector2 Pos = new Vector2(10, 10);
		static readonly Vector2 NoBox = new Vector2(0, 0);

		/// <summary>
		/// A GL drawing device whose font atlas holds the glyphs of "AB" (each frame's end uploads
		/// what the atlas thread drew), inside a frame begun.
		/// </summary>
		static GlDrawingDevice CreateDevice(out GlFontManager fontManager)
		{
			var device = new GlDrawingDevice(null);
			fontManager = new GlFontManager();
			fontManager.StartAtlasThread();
			device.SetFontManager(fontManager);
			device.SetView(new Rect2(0, 0, 100, 100), new Rect2(0, 0, 100, 100));
			for (int i = 0; i < 500; i++)
			{
				Assert.True(device.BeginDrawing());
				bool ready = device.MeasureText(new GlTextVisualObject("probe", null), "AB", Pos, NoBox, 0, new TextAttribute { Size = 10 }, false).BoundingBox.IsValid;
				device.EndDrawing();
				if (ready)
					break;
				Thread.Sleep(10);
			}
			Assert.True(device.BeginDrawing());
			return device;
		}

		static Rect2 Measure(GlDrawingDevice device, GlTextVisualObject textVO, string text, double size)
		{
			return device.MeasureText(textVO, text, Pos, NoBox, 0, new TextAttribute { Size = size }, false).BoundingBox;
		}

		[Fact]
		public void ATextIsMeasuredAsItsOwnTextWhateverTheObjectLastDrew()
		{
			GlDrawingDevice device = CreateDevice(out GlFontManager fontManager);
			Rect2 a = Measure(device, new GlTextVisualObject("a", null), "A", 10);
			Rect2 ab = Measure(device, new GlTextVisualObject("ab", null), "AB", 10);
			Assert.True(ab.Width > a.Width);

			var textVO = new GlTextVisualObject("text", null);
			device.DrawText(textVO, "A", Pos, NoBox, 0, new TextAttribute { Size = 10 }, false);
			// drawn before it was measured
			Assert.Equal(a, Measure(device, textVO, "A", 10));
			// measured with a new text that was not drawn (a text node at opacity 0), then with the drawn one
			Assert.Equal(ab, Measure(device, textVO, "AB", 10));
			Assert.Equal(a, Measure(device, textVO, "A", 10));
			device.EndDrawing();
			fontManager.StopAtlasThread();
		}

		[Fact]
		public void AnUpdatedTextIsMeasuredAfreshOnceDrawn()
		{
			GlDrawingDevice device = CreateDevice(out GlFontManager fontManager);
			Rect2 large = Measure(device, new GlTextVisualObject("large", null), "A", 20);

			// The drawing visitor's order for a text node: measure, update the object, draw.
			var textVO = new GlTextVisualObject("text", null);
			Measure(device, textVO, "A", 10);
			textVO.Update(1);
			device.DrawText(textVO, "A", Pos, NoBox, 0, new TextAttribute { Size = 10 }, false);
			// the node's font size changed: a new update
			Measure(device, textVO, "A", 20);
			textVO.Update(2);
			device.DrawText(textVO, "A", Pos, NoBox, 0, new TextAttribute { Size = 20 }, false);
			Assert.Equal(large, Measure(device, textVO, "A", 20));
			device.EndDrawing();
			fontManager.StopAtlasThread();
		}
	}
}
