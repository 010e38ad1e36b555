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
                if (method.Name == "Dispose") return null;
                throw new NotImplementedException(method.Name);
            }
        }

        static bool Drawn(AnimationDetectionDrawingDevice device)
        {
            var clock = Stopwatch.StartNew();
            while (!device.HasChanges && clock.ElapsedMilliseconds < 3000)
                Thread.Sleep(20);
            return device.HasChanges;
        }

        [Fact]
        public void TheRenderLoopDrawsTheDocumentWhileOneIsSet()
        {
            var device = new AnimationDetectionDrawingDevice();
            var player = new GenericCorePlayer(DispatchProxy.Create<ITimelineObjectFactory, TloFactoryProxy>(), device, device, DispatchProxy.Create<IPlatformVideoCapabilities, CaptureFakes.NoCapabilities>());
            var composer = new VideoComposer(player);
            var document = new Document();
            document.AddChild(new Rectangle(new Vector2(1, 1), new Vector2(5, 3)));

            composer.SetDrawingDocument(document);
            Assert.True(player.IsEngineRunning);
            Assert.True(Drawn(device));

            composer.SetDrawingDocument(null);
            Assert.False(player.IsEngineRunning);
            composer.Dispose();
        }
    }
}
