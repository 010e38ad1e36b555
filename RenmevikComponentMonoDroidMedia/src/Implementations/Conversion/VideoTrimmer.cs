namespace Renmevik.Component.MonoDroidMedia.Implementations.Conversion
{
    using Renmevik.Component.Media;

    /// <summary>
    /// Imports or copies a video without re-encoding: its tracks go through the transcoder as
    /// they are, kept between the document's cue in and cue out (the whole file is copied when it
    /// has neither).
    /// </summary>
    public class VideoTrimmer : ConverterBase, IVideoConverter
    {
        public override void Start(IConversionDocument conversionDocument)
        {
            PrepareStart(conversionDocument);

            var passThrough = new PassThroughMediaFormatStrategy();
            mFutureConversionTask = mAndroidMediaTranscoder.Transcode(conversionDocument.InputPath.LocalPath, conversionDocument.OutputPath.LocalPath,
                conversionDocument.CueIn, conversionDocument.CueOut, passThrough, passThrough);
        }
    }
}
