using Android.Content;
using Android.Views;
using Renmevik.Application.EasyCapture;
using Xunit;

namespace Renmevik.Tests.App
{
	public class JogWheelTests
	{
		private sealed class CountingJogWheel : JogWheel
		{
			public CountingJogWheel(Context context) : base(context) { }
			public int Frames { get; private set; }
			protected override long Position => 0;
			protected override double Duration => 10;
			protected override void Step(int nFrames) { Frames += nFrames; }
		}

		/// <summary>The wheel keeps stepping the video after its width changes while it is scrolled away from 0.</summary>
		[Fact]
		public void AScrolledWheelStillStepsAfterItsWidthChanges()
		{
			var wheel = new CountingJogWheel(new Context());
			wheel.RegisterUIEventHandlers(true);
			var scroller = (View)wheel.GetChildAt(0);

			// 100 px left of the wheel's start (50001): 16 frames.
			scroller.ScrollTo(49901, 0);
			Assert.Equal(16, wheel.Frames);

			wheel.Layout(0, 0, 300, 40);
			scroller.ScrollTo(49801, 0);

			Assert.Equal(32, wheel.Frames);
		}
	}
}
