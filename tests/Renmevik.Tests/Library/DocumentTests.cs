/*
 * Tests the library Document: saving to and loading from an XML file, deep copying, creating
 * elements through a factory, rejecting a root that is not a document, and the limits of
 * FieldLengthValidator. CreateDocument builds one scene whose device track plays one media file,
 * plus two segments in that scene. Only the first segment has keywords, a drawing and an audio
 * comment, and the document also has one attached file. RecordingVisitor turns each visited
 * element into a line of text, so two documents can be compared as lists.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using Renmevik.Library.Base;
using Renmevik.Library.Common;
using Xunit;

namespace Renmevik.Tests.Library
{
    using Drawing = Renmevik.Library.Base.Drawing;

    public class DocumentTests
    {
        static Keyword Kw(params string[] components)
        {
            return new Keyword(components);
        }

        static Document CreateDocument()
        {
            var document = new Document
            {
                Id = 7,
                Name = "Cup final",
                CommentDescription = "Second half, rain",
                Keywords = new KeywordList { Kw("Team", "Blue"), Kw("Season", "2026") },
                Thumbnail = "thumbs/doc.jpg",
                MediaRootDir = "/data/media/7",
                ModifiedDate = new DateTime(2026, 5, 1, 18, 30, 0, DateTimeKind.Utc),
                OveralMediaSizeInBytes = 123456789,
                AttachedFileList = new FileDescriptionList { new FileDescriptionItem { OriginalName = "lineup.pdf", DownloadURL = "files/lineup.pdf" } },
            };
            var media = new Media
            {
                OriginalFilename = "cam1.mp4",
                LocalURL = "cam1.mp4",
                LocalURLRemote = "https://media.videoportal.example/7/cam1.mp4",
                VideoProperties = new MediaProperties { Width = 1920, Height = 1080, Duration = 54000000000, FrameType = MediaProperties.FrameTypeKind.Progressive },
            };
            var scene = new Scene { Id = 1, ReferenceId = 11, Name = "Kick-off", SynchTimeOffset = TimeSpan.FromSeconds(2.5), Keywords = new KeywordList { Kw("Half", "2") } };
            scene.DeviceTracks = new DeviceTrackList { new DeviceTrack { Label = "Main", TrackId = 1, MediaList = new List<TrimmedMedia> { new TrimmedMedia(media) } } };
            // FindOrCreateItem gives the properties for track index 1, creating them if absent, so
            // the thumbnail can be set directly.
            scene.DeviceTrackProperties.FindOrCreateItem(1).Thumbnail = "thumbs/track1.jpg";
            document.Medias.Add(media);
            document.AddScene(scene);
            document.Segments.Add(new Segment
            {
                Scene = scene, Id = 100, ReferenceId = 21, Name = "Goal", Color = "#FF0000", CueIn = 10, CueOut = 20,
                Keywords = new KeywordList { Kw("Player", "John"), Kw("Action", "Goal") },
                Drawing = new Drawing { ImageUri = new Uri("drawings/goal.png", UriKind.Relative), ImageUriRemote = new Uri("https://media.videoportal.example/7/goal.png") },
                AudioComments = new AudioCommentList { new AudioComment { ReferenceId = 31, NameOrDescription = "Great", AudioURL = new Uri("audio/1.m4a", UriKind.Relative) } },
            });
            // The second segment has no keywords, no drawing and no comments, which tests how
            // empty parts are saved.
            document.Segments.Add(new Segment { Scene = scene, Id = 101, ReferenceId = 22, Name = "Save", CueIn = 30, CueOut = 35 });
            return document;
        }

        /// <summary>
        /// Uses a uniquely named temporary file so parallel runs cannot collide. The finally block
        /// deletes it even when writing or reading throws.
        /// </summary>
        static Document SaveAndLoad(Document document)
        {
            string path = Path.Combine(Path.GetTempPath(), "renmevik-doc-" + Guid.NewGuid() + ".xml");
            try
            {
                using (XmlWriter writer = XmlWriter.Create(path))
                    document.WriteXml(writer);
                var loaded = new Document();
                using (XmlReader reader = XmlReader.Create(path))
                    loaded.ReadXml(reader);
                return loaded;
            }
            finally
            {
                File.Delete(path);
            }
        }

        /// <summary>Writes down each visit, to compare what two documents hold.</summary>
        class RecordingVisitor : ILocalVisitor
        {
            public readonly List<string> Visits = new List<string>();
            public void VisitAudioComment(AudioComment comment) { Visits.Add("audio " + comment.ReferenceId + " " + comment.AudioURL); }
            public void VisitDocument(Document document) { Visits.Add("doc " + document.Name + " " + document.Keywords.ToDBMappingString() + " " + document.ModifiedDate.ToString("o") + " " + document.OveralMediaSizeInBytes); }
            public void VisitDrawing(Drawing drawing) { Visits.Add("drawing " + drawing.ImageUri + " " + ((IDrawing)drawing).ImageUriRemote); }
            public void VisitFileDescriptionItem(FileDescriptionItem item) { Visits.Add("file " + item.OriginalName + " " + item.DownloadURL); }
            public void VisitMedia(Media media) { Visits.Add("media " + media.LocalURL + " " + ((IMedia)media).HasRemoteMedia + " " + media.VideoProperties.Width + "x" + media.VideoProperties.Height + " " + media.VideoProperties.FrameType); }
            public void VisitScene(Scene scene) { Visits.Add("scene " + scene.ReferenceId + " " + scene.SynchTimeOffset + " " + scene.Keywords.ToDBMappingString() + " " + scene.DeviceTracks[0].Label); }
            /// <summary>
            /// The null-conditional operator is needed because the second segment's keywords are
            /// null.
            /// </summary>
            public void VisitSegment(Segment segment) { Visits.Add("segment " + segment.ReferenceId + " in " + segment.Scene.ReferenceId + " " + segment.Name + " " + segment.CueIn + "-" + segment.CueOut + " " + segment.Keywords?.ToDBMappingString()); }
            public void VisitDeviceTrackProperty(DeviceTrackProperty dtp) { Visits.Add("track " + dtp.DeviceTrackIndex + " " + dtp.Thumbnail); }
            public void VisitGraphicDataOverlay(GraphicDataOverlay go) { Visits.Add("overlay"); }
        }

        [Fact]
        public void DocumentSavesAndLoadsWithItsScenesSegmentsAndKeywords()
        {
            Document original = CreateDocument();
            Document loaded = SaveAndLoad(original);

            var expected = new RecordingVisitor();
            original.Accept(expected);
            var actual = new RecordingVisitor();
            loaded.Accept(actual);
            // Nine visits are expected: document, file, media, scene, track property, two
            // segments, drawing and audio comment.
            Assert.Equal(9, expected.Visits.Count);
            Assert.Equal(expected.Visits, actual.Visits);

            Assert.Equal(original.Uuid, loaded.Uuid);
            // The loaded document's remote id is -1.
            Assert.Equal(-1L, loaded.RemoteDBId);
            Scene scene = Assert.Single(loaded.Scenes);
            // The track refers to the same media instance that the document lists, so media
            // references are resolved on load rather than duplicated.
            Assert.Same(Assert.Single(loaded.Medias), scene.DeviceTracks[0].MediaList[0].Media);
            // The scene reaches the document through two parent links.
            Assert.Same(loaded, scene.Parent.Parent);
            Assert.All(loaded.Segments, s => Assert.Same(scene, s.Scene));
            Assert.Equal(original.Segments[0].Keywords, loaded.Segments[0].Keywords);
            // Keywords that were null stay null after loading instead of becoming an empty list.
            Assert.Null(loaded.Segments[1].Keywords);
        }

        [Fact]
        public void DeepCopyIsIndependentOfTheSource()
        {
            Document original = CreateDocument();
            var copy = new Document();
            original.DeepCopyTo(copy);
            // Changing the original's keyword after copying must not reach the copy: the copied
            // keyword keeps its two components.
            original.Segments[0].Keywords[0].Add("Penalty");

            Assert.Equal(2, copy.Segments[0].Keywords[0].Count);
            Assert.Equal("Goal", copy.Segments[0].Name);
        }

        class TaggedSegment : Segment { }

        class TaggedFactory : PlainElementFactory
        {
            public override Segment CreateSegment() { return new TaggedSegment(); }
        }

        [Fact]
        public void DocumentReadsItsElementsThroughItsFactory()
        {
            var loaded = new Document(new TaggedFactory());
            // DeepCopyTo creates the target's elements through the target's own factory, so every
            // copied segment is a TaggedSegment.
            CreateDocument().DeepCopyTo(loaded);
            Assert.All(loaded.Segments, s => Assert.IsType<TaggedSegment>(s));
        }

        [Fact]
        public void ReadingSomethingElseThanADocumentFails()
        {
            // The root element names something other than a document, so ReadXml must throw
            // XmlException instead of returning an empty document.
            using (XmlReader reader = XmlReader.Create(new StringReader("<Pll />")))
                Assert.Throws<XmlException>(() => new Document().ReadXml(reader));
        }

        [Fact]
        public void ValidatorReportsOnlyTheFirstTooLongSegment()
        {
            Document document = CreateDocument();
            // A 129-character name is over the limit, and so is the second segment's
            // 16385-character description. Only the first problem found is reported.
            document.Segments[0].Name = new string('n', 129);
            document.Segments[1].CommentDescription = new string('d', 16385);

            var validator = new FieldLengthValidator();
            document.Accept(validator);

            Assert.Equal(FieldLengthValidator.ValidationErrorEnum.NameOrDescTooLong, validator.ErrorStatus);
            // Twenty-one is the first segment's reference id, which identifies the faulty entity.
            Assert.Equal(21, validator.FaultEntityRefId);
            Assert.Same(document.Segments[0], validator.FaultEntityReference);
        }

        [Fact]
        public void ValidatorFlagsBothKeywordLimitsOfOneList()
        {
            Document document = CreateDocument();
            // One keyword has a 129-character component, which is too long on its own. Forty more
            // keywords, each with a 100-character component, push the whole list over its overall
            // limit.
            var keywords = new KeywordList { Kw(new string('k', 129)) };
            for (int i = 0; i < 40; ++i)
                keywords.Add(Kw("Tag" + i, new string('x', 100)));
            // The estimated length must equal the real mapping string's length, since the
            // validator may rely on the estimate.
            Assert.Equal(keywords.ToDBMappingString().Length, keywords.EvalLengthOfDBMappingString());
            document.Scenes[0].Keywords = keywords;

            var validator = new FieldLengthValidator();
            document.Accept(validator);

            // Both problems in the one list are reported together as combined flags.
            Assert.Equal(FieldLengthValidator.ValidationErrorEnum.KeywordSingleTooLong | FieldLengthValidator.ValidationErrorEnum.KeywordOverallTooLong, validator.ErrorStatus);
            // Eleven is the scene's reference id, since the list belongs to the scene.
            Assert.Equal(11, validator.FaultEntityRefId);
        }
    }
}
