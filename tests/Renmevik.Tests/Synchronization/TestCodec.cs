/*
 * Supplies the video component factory that the conversion and synchronization tests install. Only
 * video conversion is implemented, and every other factory method throws NotSupportedException.
 * The same converter instance comes back on every call, so a test can set Fail beforehand and read
 * the encoding profile afterwards. Conversion runs synchronously inside Start, and its events are
 * raised before Start returns.
 */
using System;
using System.IO;
using Renmevik.Component.Media;

namespace Renmevik.Tests.Synchronization
{
    /// <summary>
    /// The platform's media component as the conversion tests need it (a device codec on the
    /// phone): its video converter writes half its input, or fails when told to.
    /// </summary>
    public class TestCodec : IVideoComponentFactory
    {
        public class HalvingConverter : IVideoConverter
        {
            /// <summary>
            /// Holds the encoding profile of the last conversion for tests to inspect.
            /// </summary>
            public IEncodingProfile Profile;
            /// <summary>
            /// When true, the output is still written but the final state is Failed.
            /// </summary>
            public bool Fail;
            public event MediaConverterStateChangedHandler StateChanged;
            public event MediaConverterProgressChangedHandler ProgressChanged;
            public MediaConverterState State { get; private set; }
            public Progress Progress { get { return new Progress(1, 1); } }
            public Exception Error { get { return null; } }
            public void Start(IConversionDocument document)
            {
                Profile = document.EncodingProfile;
                byte[] input = File.ReadAllBytes(document.InputPath.LocalPath);
                // Writes the first half of the input, rounded down: 1000 bytes give 500, 7 give 3,
                // and an empty input gives an empty file.
                File.WriteAllBytes(document.OutputPath.LocalPath, input[..(input.Length / 2)]);
                ProgressChanged?.Invoke(this);
                State = Fail ? MediaConverterState.Failed : MediaConverterState.Completed;
                // State is set before the event fires, so handlers reading State already see the
                // result reported as the move from Running.
                StateChanged?.Invoke(this, document, MediaConverterState.Running, State);
            }
            public void Cancel() { }
            public void Reset() { }
            public void Dispose() { }
        }

        /// <summary>
        /// One instance lasts the factory's lifetime, and CreateVideoConverter hands out this same
        /// object, so settings and the recorded profile carry across conversions.
        /// </summary>
        public HalvingConverter Converter = new HalvingConverter();
        public IVideoConverter CreateVideoConverter() { return Converter; }
        public IImageCreator CreateImageCreator() { throw new NotSupportedException(); }
        public IImageComposer CreateImageComposer() { throw new NotSupportedException(); }
        public IPresenterItemThumbnailCreator CreatePresenterItemThumbnailCreator() { throw new NotSupportedException(); }
        public IImageConverter CreateImageConverter() { throw new NotSupportedException(); }
        public IAudioConverter CreateAudioConverter() { throw new NotSupportedException(); }
        public IEncodingProfileEnumerator CreateConversionEncodingProfileEnumerator() { throw new NotSupportedException(); }
        public IMediaPropertiesRetriever CreateMediaPropertiesRetriever() { throw new NotSupportedException(); }
        public IMediaStreamComposer CreateMediaStreamComposer(ICaptureDevice captureDevice) { throw new NotSupportedException(); }
        public IMediaBufferDevice CreateMediaBufferDevice() { throw new NotSupportedException(); }
        public Renmevik.Component.MediaCore.IVideoComposer CreateVideoComposer(ICompositionView compositionView) { throw new NotSupportedException(); }
        public IVideoPlayerInterfaceProvider CreateVideoDocumentPlayer(ICompositionView compositionView) { throw new NotSupportedException(); }
        public IAudioPlayer CreateAudioPlayer(ICompositionView compositionView) { throw new NotSupportedException(); }
    }
}
