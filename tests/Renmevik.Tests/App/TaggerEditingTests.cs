using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Renmevik.Application.EasyCapture;
using Renmevik.Common;
using Renmevik.Library.Base;
using Renmevik.Model.LocalPresenter;
using Renmevik.Model.Presenter;
using Renmevik.Tests.Session;
using Xunit;

namespace Renmevik.Tests.App
{
    /// <summary>
    /// The tagger's editing jobs through the host, begun behind the licence gate at the organizer
    /// over stored videos: the split screen's comparison (a storyboard of two videos) saved as a
    /// new match.
    /// </summary>
    [Collection("BackEnd")]
    public class TaggerEditingTests
    {
        readonly BackEndFixture m_backEnd;

        public TaggerEditingTests(BackEndFixture backEnd)
        {
            m_backEnd = backEnd;
        }

        [Fact]
        public void TheSplitScreenOfTwoStoredVideosSavedAsAComparisonIsANewStoredMatch()
        {
            SharedApp.Run(m_backEnd, host =>
            {
                IPresenterItemMatch first = TaggerActivityTests.StoreVideoMatch(host);
                IPresenterItemMatch second = TaggerActivityTests.StoreVideoMatch(host);
                TaggerActivityTests.OpenFromOrganizer(host, first, typeof(TaggerActivity));
                var before = TxManager.Instance.GetMatchIds();

                var tagger = TaggerActivityTests.OpenSplitScreen(host, second);
                Assert.DoesNotContain("SplitscreenView [gone]", host.Execute("tree"));
                // It plays: the time label and each track's label follow its player.
                Func<string[]> labels = () => Regex.Matches(host.Execute("tree"), "#(FramePositionLabel|splitscreenTrack.Label) \"([^\"]*)\"").Select(m => m.Groups[2].Value).ToArray();
                string[] shown = labels();
                Assert.True(host.WaitFor(() => labels().Zip(shown).All(l => l.First != l.Second), 5000), string.Join(" ", shown));

                // Back asks to save the comparison; yes writes it into a new match.
                host.Execute("tap taggerBackButton");
                Assert.True(host.WaitFor(() => host.Execute("tree").Contains("\"Save comparison\""), 5000), host.Execute("tree"));
                host.Execute("tap positive");
                Assert.True(host.WaitFor(() => tagger.VideoCompositionViewModel == null, 60000), host.Execute("tree"));

                long id = Assert.Single(TxManager.Instance.GetMatchIds().Except(before));
                Document saved = TxManager.Instance.LoadMatch(id, out bool mediaAreLocal);
                Media media = saved.Scenes.Single().DeviceTracks.Single().MediaList.Single().Media;
                Assert.True(File.Exists(media.LocalURL));
                // The comparison spans the two videos' common minute, less a frame at each end.
                Assert.InRange(media.VideoProperties.Duration, TimeConversion.SecondsToReferenceTime(59), TimeConversion.SecondsToReferenceTime(60));
                // The tagger shows its match again, and back closes it.
                Assert.Same(first, tagger.PresenterItemDocument);
                host.Execute("back");
                Assert.True(host.WaitFor(() => host.Top is OrganizerActivity, 5000), host.Execute("screens"));
            });
        }
    }
}
