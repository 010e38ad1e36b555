/*
 * Tests the classic TextureView drawing path of the player that the Android platform factory
 * builds. A line drawn over two frames leaves one operation on the single drawing view, scaled by
 * ten from the view box to the view port. A video gets a view of its own at its scaled rectangle,
 * and that view goes when its timeline object is disposed. Two providers sharing one TextureView
 * data report the surface to the second once the first is destroyed and the view is detached and
 * attached again.
 */
using System.Collections.Generic;
using Renmevik.Application.EasyCapture;
using Renmevik.Component.Media;
using Renmevik.Component.MediaCore;
using VideoComponentFactory = Renmevik.Component.MonoDroidMedia.VideoComponentFactory;
using Renmevik.Component.MonoDroidMedia;
using Renmevik.Math;
using Renmevik.Model.Drawing;
using Xunit;

namespace Renmevik.Tests.DroidMedia
{
	public class ClassicDrawingDeviceTests
	{
		/// <summary>The app's composition container with a view box manager.</summary>
		class CompositionView : ICompositionView
		{
			public event CompositionContainerChangedHandler CompositionContainerChanged;
			public event InteractionContainerChangedHandler InteractionContainerChanged;
			public event AudioPlayerContainerChangedHandler AudioPlayerContainerChanged;
			public ICompositionContainer CompositionContainer { get; set; }
			public IInteractionContainer InteractionContainer { get; set; }
			public IAudioPlayerContainer AudioPlayerContainer { get; set; }
			/// <summary>
			/// CreatePlayer sets only CompositionContainer and ViewBoxManager; the other members
			/// keep their defaults.
			/// </summary>
			public IViewBoxManager ViewBoxManager { get; set; }
		}

		/// <summary>
		/// A player of the app's platform factory on the classic (TextureView) surface, over a
		/// 100x100 container whose view port the 10x10 view box fills.
		/// </summary>
		static ICorePlayer CreatePlayer(out ImporterCompositionContainer container)
		{
			var context = new global::Android.Content.Context();
			container = new ImporterCompositionContainer(context);
			var viewBoxManager = new ViewBoxManager();
			// A 10x10 view box shown in a 100x100 view port scales by ten, so the line from (1,2)
			// to (5,2) lands at 10 20 50 20.
			viewBoxManager.OriginalViewBox = new Rect2(0, 0, 10, 10);
			viewBoxManager.ViewPort = new Rect2(0, 0, 100, 100);
			var compositionView = new CompositionView { CompositionContainer = container, ViewBoxManager = viewBoxManager };

			// The surface type is a static setting, so it is forced to TextureView only for the
			// creation and then put back for the other tests.
			VideoSurfaceType surfaceType = PlatformVideoCapabilites.VideoSurfaceType;
			PlatformVideoCapabilites.VideoSurfaceType = VideoSurfaceType.TextureView;
			ICorePlayer player = new VideoComponentFactory(context).CreateCorePlayer(compositionView);
			PlatformVideoCapabilites.VideoSurfaceType = surfaceType;
			return player;
		}

		[Fact]
		public void TheClassicPlayerDrawsEachFrameAfreshOnItsDrawingViewInTheContainer()
		{
			var document = new Document();
			var red = new SolidColorBrush(new Color(1, 0, 0, 1));
			document.AddChild(new Line(new Vector2(1, 2), new Vector2(5, 2)) { LineAttribute = new LineAttribute { Stroke = red, StrokeThickness = 1 } });
			ICorePlayer player = CreatePlayer(out ImporterCompositionContainer container);

			// The visitor draws through the device of the player itself, which is only reached
			// through GenericCorePlayerBase.
			IDrawingDevice device = ((GenericCorePlayerBase)player).DrawingDevice;
			var visitor = new DrawingVisitor(device, player, new List<ITimelineObject>(), new Dictionary<string, DrawingObject>(),
				null, false, 0, long.MaxValue, false, false, false, false);
			// Two frames are drawn because a single operation after the second shows that each
			// frame starts afresh rather than adding to the first frame's line.
			for (int frame = 0; frame < 2; frame++)
			{
				Assert.True(device.BeginDrawing());
				visitor.VisitDocument(document);
				device.EndDrawing();
			}

			Assert.Equal(1, container.ChildCount);
			var drawingView = Assert.IsType<global::Android.Views.TextureView>(container.GetChildAt(0));
			var line = Assert.Single(drawingView.LockCanvas().Operations);
			// Only the scaled coordinates are checked; the rest of the operation text is left
			// open.
			Assert.StartsWith("Line 10 20 50 20 ", line);
			player.Dispose();
			// Disposing the player takes its drawing view out of the container.
			Assert.Equal(0, container.ChildCount);
		}

		[Fact]
		public void AVideoIsShownByAViewOfItsOwnPlacedAtItsRectangleInTheContainer()
		{
			ICorePlayer player = CreatePlayer(out ImporterCompositionContainer container);
			IDrawingDevice device = ((GenericCorePlayerBase)player).DrawingDevice;
			var media = new MediaDescriptor { MediaId = "m1", MediaPath = "match.mp4", FrameRate = new FrameRate(25, 1) };
			var timelineObject = new GenericVideoTimelineObject("v1", media, PreviewSource.HighDefinition, new PlatformVideoCapabilites());
			IVideoVisualObject video = player.CreateVideoVisualObject(timelineObject);

			Assert.True(device.BeginDrawing());
			// The destination (1,1,4,3) is in view-box units; times ten it gives the 10, 10, 40,
			// 30 asserted below.
			device.DrawVideo(video, 0, 1000, 0, new Rect2(0, 0, 1280, 720), new Rect2(1, 1, 4, 3));
			device.EndDrawing();

			// Child 0 is the drawing view, so the video's own view comes second.
			Assert.Equal(2, container.ChildCount);
			var videoView = Assert.IsType<global::Android.Views.TextureView>(container.GetChildAt(1));
			Assert.Equal(new[] { 10, 10, 40, 30 }, new[] { videoView.Left, videoView.Top, videoView.Width, videoView.Height });
			timelineObject.Dispose();
			// Disposing the timeline object removes only the video's view; the drawing view stays
			// until the player is disposed.
			Assert.Equal(1, container.ChildCount);
			player.Dispose();
		}

		[Fact]
		public void EveryVideoOfTheSharedViewIsToldOfItsSurfaceOnceTheFirstIsGone()
		{
			var anchor = new global::Android.Widget.FrameLayout(new global::Android.Content.Context());
			// Both providers are built on the same data, so they share one view.
			var data = new SingletonTextureViewProviderData();
			var first = new SingletonTextureViewProvider(data);
			var second = new SingletonTextureViewProvider(data);
			var events = new List<string>();
			second.SurfaceCreated += provider => events.Add("created");
			second.SurfaceDestroyed += provider => events.Add("destroyed");
			Renmevik.Common.ExtendedDispatcher.Dispatcher.Invoke(() =>
			{
				first.Connect(anchor);
				second.Connect(anchor);
			});
			Renmevik.Common.ExtendedDispatcher.Dispatcher.Invoke(() => { });
			// The second provider hears of the surface once, although both connected.
			Assert.Equal(new[] { "created" }, events);

			// The first video goes; the view leaves the window and comes back (the screen stops and starts again).
			Renmevik.Common.ExtendedDispatcher.Dispatcher.Invoke(() =>
			{
				first.Destroy();
				var view = second.View;
				anchor.RemoveView(view);
				anchor.AddView(view);
			});
			// Once the first is destroyed, the second is told both of the surface going away and
			// of its return after the view is re-added.
			Assert.Equal(new[] { "created", "destroyed", "created" }, events);
			Assert.NotNull(second.Surface);
			second.Destroy();
		}
	}
}
