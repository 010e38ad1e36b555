/*
 * Checks that the audio annotation view model, given a factory whose audio player records every
 * URI it plays, plays nothing when the item has no audio comments. With two comments, it plays
 * only the last one added.
 */
using System;
using System.Collections.Generic;
using Renmevik.Component.Media;
using Renmevik.Library.Base;
using Renmevik.Model.Presenter;
using Renmevik.ViewModel.Tagger;
using Xunit;

namespace Renmevik.Tests.Tagger
{
    public class AudioAnnotationTests
    {
        [Fact]
        public void StartPlayPlaysTheItemsLastAudioCommentAndNothingWithoutOne()
        {
            var played = new List<Uri>();
            // The dictionary maps member names to handlers; Play records its first argument and
            // returns null.
            var player = Fake.Of<IAudioPlayer>(new Dictionary<string, Func<object[], object>> { ["Play"] = a => { played.Add((Uri)a[0]); return null; } });
            var factory = Fake.Of<IVideoComponentFactory>(new Dictionary<string, Func<object[], object>> { ["CreateAudioPlayer"] = a => player });
            var comments = new AudioCommentList();
            // Keyed by the getter's name, so the item always returns this same list and later
            // additions are seen.
            var item = Fake.Of<IAnnotatableItem>(new Dictionary<string, Func<object[], object>> { ["get_AudioCommentList"] = a => comments });
            var viewModel = new AudioAnnotationPlayerAndRecorderViewModel(factory, null, null) { AnnotatableItem = item };

            viewModel.StartPlay();
            Assert.Empty(played);

            comments.Add(new AudioComment { AudioURL = new Uri("file:///a/first.m4a") });
            comments.Add(new AudioComment { AudioURL = new Uri("file:///a/second.m4a") });
            viewModel.StartPlay();
            Assert.Equal(new[] { new Uri("file:///a/second.m4a") }, played);
        }
    }
}
