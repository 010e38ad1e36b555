/*
 * Tests that GenericCorePlayer's render loop runs only while its VideoComposer has a drawing
 * document, and that a disposed composer fills no buffer. The player's collaborators are
 * DispatchProxy fakes. The timeline factory only tolerates Dispose, and CountingDevice forwards
 * every call to a real AnimationDetectionDrawingDevice while counting finished frames.
 */
using System;
using System.Diagnostics;
using System.Reflection;
using System.Threading;
using Renmevik.Component.MediaCore;
using Renmevik.Component.MediaCore.Utilities;
using Renmevik.Math;
using Renmevik.Model.Drawing;
using Xunit;

namespace Renmevik.Tests.MediaComponent
{
    public class GenericCorePlayerTests
    {
        public class TloFactoryProxy : DispatchProxy
        {
            protected override object Invoke(MethodInfo method, object[] args)
            {
                // Only Dispose is accepted and anything else throws, so these paths must not use
                // the timeline factory.
                if (method.Name == "Dispose") return null;
                throw new NotImplementedException(method.Name);
            }
        }

        /// <summary>
        /// Passes the drawing on to a real device and counts the frames drawn.
        /// </summary>
        public class CountingDevice : DispatchProxy
        {
            public IDrawingDevice Target;
            public int Frames;

            protected override object Invoke(MethodInfo method, object[] args)
            {
                // The count is increased atomically because frames are drawn on the render loop's
                // thread. The call is then passed on with its original arguments.
                if (method.Name == "EndDrawing")
                    Interlocked.Increment(ref Frames);
                return method.Invoke(Target, args);
            }
        }

        /// <summary>
        /// Polls every 20 ms for up to 5 seconds. It uses volatile reads of the count written by
        /// the render thread, and is true once one frame has ended.
        /// </summary>
        static bool Drawn(CountingDevice device)
        {
            var clock = Stopwatch.StartNew();
            while (Volatile.Read(ref device.Frames) == 0 && clock.ElapsedMilliseconds < 5000)
                Thread.Sleep(20);
            return Volatile.Read(ref device.Frames) > 0;
        }

        [Fact]
        public void TheRenderLoopDrawsTheDocumentWhileOneIsSet()
        {
            var device = new AnimationDetectionDrawingDevice();
            var drawing = DispatchProxy.Create<IDrawingDevice, CountingDevice>();
            var counter = (CountingDevice)(object)drawing;
            counter.Target = device;
            // The real device fills the first device argument and the counting proxy the second,
            // so only drawing done through the second is counted.
            var player = new GenericCorePlayer(DispatchProxy.Create<ITimelineObjectFactory, TloFactoryProxy>(), device, drawing, DispatchProxy.Create<IPlatformVideoCapabilities, CaptureFakes.NoCapabilities>());
            var composer = new VideoComposer(player);
            var document = new Document();
            document.AddChild(new Rectangle(new Vector2(1, 1), new Vector2(5, 3)));

            composer.SetDrawingDocument(document);
            // Setting a document starts the engine, and setting null stops it again.
            Assert.True(player.IsEngineRunning);
            Assert.True(Drawn(counter));

            composer.SetDrawingDocument(null);
            Assert.False(player.IsEngineRunning);
            composer.Dispose();
        }

        [Fact]
        public void AComposerCalledBackAfterItsDisposalDrawsNothing()
        {
            var device = new AnimationDetectionDrawingDevice();
            var player = new GenericCorePlayer(DispatchProxy.Create<ITimelineObjectFactory, TloFactoryProxy>(), device, device, DispatchProxy.Create<IPlatformVideoCapabilities, CaptureFakes.NoCapabilities>());
            var composer = new VideoComposer(player);
            composer.Dispose();

            // After disposal FillBuffer returns false without drawing.
            Assert.False(composer.FillBuffer(device, 0));
        }
    }
}
