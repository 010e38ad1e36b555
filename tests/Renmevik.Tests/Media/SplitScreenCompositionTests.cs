using System;
using System.Reflection;
using Renmevik.Common;
using Renmevik.Component.Media;
using Renmevik.Library.Base;
using Renmevik.Model.Presenter;
using Xunit;

namespace Renmevik.Tests.MediaComponent
{
    public class SplitScreenCompositionTests
    {
        static long S(double seconds)
        {
            return TimeConversion.SecondsToReferenceTime(seconds);
        }

        /// <summary>
        /// A presenter that hands out direct storyboards (none of the built presenters does yet):
        /// a drawing document holding one storyboard node, and its one item.
        /// </summary>
        public class PresenterProxy : DispatchProxy
        {
            public Model.Drawing.Document Drawing;
            public IPresenterItem Item;

            protected override object Invoke(MethodInfo method, object[] args)
            {
                switch (method.Name)
                {
                    case "CreateDirectStoryboard":
                        var storyboard = DispatchProxy.Create<IDirectStoryboard, PresenterProxy>();
                        var proxy = (PresenterProxy)(object)storyboard;
                        proxy.Drawing = new Model.Drawing.Document();
                        proxy.Drawing.AddChild(new Model.Drawing.Storyboard());
                        proxy.Item = DispatchProxy.Create<Renmevik.Model.Presenter.IStoryboardItem, PresenterProxy>();
                        return storyboard;
                    case "get_DrawingDocument": return Drawing;
                    case "GetChild": return Item;
                    default:
                        if (method.Name.StartsWith("set_")) return null;
                        throw new NotImplementedException(method.Name);
                }
            }
        }

        static MediaProperties Clip(double seconds)
        {
            return new MediaProperties { Width = 1280, Height = 720, Duration = S(seconds), FrameRateNumerator = 25, FrameRateDenominator = 1 };
        }

        [Fact]
        public void TwoClipsGetALeadInAndMayOnlySlideWhileTheyStillOverlap()
        {
            IVideoComposition composition = VideoComposition.CreateSplitScreenComposition(DispatchProxy.Create<IPresenterItemFactory, PresenterProxy>(), new ViewBoxManager(),
                "a.mp4", Clip(10), 0, "b.mp4", Clip(4), 0, new FrameRate(25, 1), StretchMode.Uniform);

            // The longer clip's length as a lead-in, then room for the clips to slide past each other.
            Assert.Equal(S(24), composition.Duration);
            long start, end, cueIn, cueOut;
            composition.GetTime(1, out start, out end, out cueIn, out cueOut);
            Assert.Equal(new[] { S(10), S(14), 0, S(4) }, new[] { start, end, cueIn, cueOut });

            // Dragged to the very start, the short clip stops where it still overlaps the other by 1 s.
            composition.SetTime(1, 0, S(4), 0, S(4), S(1));
            composition.GetTime(1, out start, out end, out cueIn, out cueOut);
            Assert.Equal(new[] { S(7), S(11) }, new[] { start, end });
            // Past the end of the storyboard it is held inside it.
            composition.SetTime(0, S(20), S(30), 0, S(10), -1);
            composition.GetTime(0, out start, out end, out cueIn, out cueOut);
            Assert.Equal(new[] { S(14), S(24) }, new[] { start, end });
            Assert.Throws<MediaComponentException>(() => composition.SetTime(0, 0, S(5), 0, S(4), -1));
        }
    }
}
