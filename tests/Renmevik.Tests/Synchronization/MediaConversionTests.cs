/*
 * Runs the document media converter on a source document and its deep copy, using a codec whose
 * converter writes half of its input or fails when told to. In the successful case the converted
 * file is an .mp4 of half the size under the destination folder. The copy's media path and total
 * size move to that file, while the source keeps its own path and records the converted file as
 * its remote and preview paths. In the failing case the converter ends in the error state and no
 * path changes.
 */
using System;
using System.IO;
using Renmevik.Common;
using Renmevik.Component.Media;
using Renmevik.Library.Base;
using Renmevik.LibraryCore.WebServices;
using Renmevik.Model.Session;
using Renmevik.Publishing.MediaConversionService;
using Xunit;

using Converter = Renmevik.Library.Synchronization.RemoteDocumentToCreate.DocumentMediaConverter;

namespace Renmevik.Tests.Synchronization
{
    /// <summary>
    /// A document's video converted to the channel's encoding before upload, and the paths of the
    /// documents pointed at the converted file by the conversion remap visitors.
    /// </summary>
    public sealed class MediaConversionTests : IDisposable
    {
        /// <summary>
        /// Each test instance gets a temporary folder named with a fresh GUID, so runs never share
        /// files, and Dispose deletes it recursively.
        /// </summary>
        private readonly string m_root = Path.Combine(Path.GetTempPath(), "renmevik-conversion-" + Guid.NewGuid().ToString("N"));

        public void Dispose()
        {
            Directory.Delete(m_root, true);
        }

        [Fact]
        public void TheVideoIsConvertedAndBothDocumentsPointAtTheConvertedFile()
        {
            Directory.CreateDirectory(Path.Combine(m_root, "match1"));
            // The file is 1000 zero bytes, so the halving converter writes 500, the size checked
            // on the converted file and on the copy's total below.
            File.WriteAllBytes(Path.Combine(m_root, "match1", "clip.mov"), new byte[1000]);
            var local = new Document { Id = 1, MediaRootDir = "match1", OveralMediaSizeInBytes = 1000 };
            // The path is relative to the document's media root, and the media manager's base path
            // below is m_root.
            local.Medias.Add(new Media { LocalURL = Path.Combine("match1", "clip.mov") });
            var remote = new Document();
            local.DeepCopyTo(remote);
            var factory = new TestCodec();
            var converter = new Converter(local, remote, new MediaManager { MediaRootDirBasePath = m_root }, new MediaConversionManager { VideoComponentFactory = factory })
            {
                ConvertVideos = true,
                DestinationFolder = Path.Combine(m_root, "converted"),
                EncodingProfiles = new EncodingProfiles { VideoWidth = 640, VideoHeight = 360, VideoKbps = 800, AudioKbps = 64 },
            };

            converter.Run();

            Assert.Equal(BackgroundWorkerState.Completed, converter.State);
            string converted = remote.Medias[0].LocalURL;
            Assert.StartsWith(Path.Combine(m_root, "converted"), converted);
            Assert.EndsWith(".mp4", converted);
            Assert.Equal(500, new FileInfo(converted).Length);
            Assert.Equal(converted, local.Medias[0].LocalURLRemote);
            Assert.Equal(converted, local.Medias[0].PreviewPDURLRemote);
            Assert.Equal(Path.Combine("match1", "clip.mov"), local.Medias[0].LocalURL);
            Assert.Equal(500, remote.OveralMediaSizeInBytes);
            Assert.Equal(new System.Windows.Size(640, 360), ((IVideoEncodingProfile)factory.Converter.Profile).VideoSize);
        }

        [Fact]
        public void AFailedConversionFailsTheConverterAndLeavesThePaths()
        {
            Directory.CreateDirectory(m_root);
            File.WriteAllBytes(Path.Combine(m_root, "clip.mov"), new byte[1000]);
            var local = new Document { Id = 1, MediaRootDir = "match1" };
            local.Medias.Add(new Media { LocalURL = Path.Combine(m_root, "clip.mov") });
            var remote = new Document();
            local.DeepCopyTo(remote);
            var factory = new TestCodec();
            // With Fail set, the halving converter still writes its output but reports the Failed
            // state.
            factory.Converter.Fail = true;
            var converter = new Converter(local, remote, new MediaManager { MediaRootDirBasePath = m_root }, new MediaConversionManager { VideoComponentFactory = factory })
            {
                ConvertVideos = true,
                DestinationFolder = m_root,
                EncodingProfiles = new EncodingProfiles { VideoWidth = 640, VideoHeight = 360 },
            };

            converter.Run();

            // The output file was written, yet the failed state leaves the copy on the original
            // path and the source's remote path unset.
            Assert.Equal(BackgroundWorkerState.Error, converter.State);
            Assert.Equal(Path.Combine(m_root, "clip.mov"), remote.Medias[0].LocalURL);
            Assert.Null(local.Medias[0].LocalURLRemote);
        }
    }
}
