/*
 * Converts a video by resolving a frame rate, building a format strategy from the encoding profile
 * and handing both paths and cue points to the transcoder. When the transcode completes, it reads
 * the output file's media properties into the conversion document and then defers to the base
 * completion handler.
 */
namespace Renmevik.Component.MonoDroidMedia
{
    using System;
    using Android.OS;
    using Renmevik.Component.Media;
    using Renmevik.Component.MonoDroidMedia.Implementations.Conversion;
    using Renmevik.Library.Base;

    public class VideoConverter : ConverterBase, IVideoConverter, IDisposable
    {
        public VideoConverter()
        {
        }

        public override void Start(IConversionDocument conversionDocument)
        {
            // Null-checked only for logging; PrepareStart handles a null document.
            Logger.LogInfo(string.Format("VideoConverter: Start() requested {0} to {1}", (conversionDocument != null) ? conversionDocument.InputPath.ToString() : string.Empty, (conversionDocument != null) ? conversionDocument.OutputPath.ToString() : string.Empty));
            PrepareStart(conversionDocument);
            // Only a video-audio profile passes this cast; any other profile type, or a missing
            // one, ends in the exception below.
            IVideoAudioEncodingProfile encodingProfile = conversionDocument.EncodingProfile as IVideoAudioEncodingProfile;
            if (encodingProfile == null)
            {
                throw new MediaComponentException("VideoConverter.Start: encodingProfile == null");
            }
            // A zero frame rate in the profile means keep the source rate, read from the input and
            // rounded, e.g. 29.97 becomes 30.
            float num = (float)encodingProfile.FrameRate.FramesPerSec;
            if (num == 0f)
            {
                using (MediaPropertiesRetriever retriever = new MediaPropertiesRetriever())
                {
                    MediaProperties mediaProperties = retriever.GetMediaProperties(conversionDocument.InputPath.LocalPath);
                    num = (float)new FrameRate(mediaProperties).FramesPerSec;
                    // Adding 0.5 before truncating to int rounds half up for positive rates, e.g.
                    // 23.976 + 0.5 = 24.476 becomes 24.
                    num = (int)(num + 0.5);
                }
            }
            // One strategy instance, built from the profile and the resolved rate, is passed for
            // both strategy parameters of Transcode.
            MediaFormatStrategyFromEncodingProfile mediaFormatStrategy = new MediaFormatStrategyFromEncodingProfile(encodingProfile, num);
            // The returned task is stored in mFutureConversionTask, and the transcode covers only
            // the range from CueIn to CueOut.
            this.mFutureConversionTask = this.mAndroidMediaTranscoder.Transcode(conversionDocument.InputPath.LocalPath, conversionDocument.OutputPath.LocalPath, conversionDocument.CueIn, conversionDocument.CueOut, mediaFormatStrategy, mediaFormatStrategy);
        }

        /// <summary>
        /// Fills the output properties before the base handler runs, so they are set or cleared by
        /// the time base completion logic runs.
        /// </summary>
        protected override void AndroidMediaTranscoder_transcodeCompleted(object sender)
        {
            using (MediaPropertiesRetriever retriever = new MediaPropertiesRetriever())
            {
                try
                {
                    // Output properties are optional, so a read failure leaves them null instead
                    // of failing the completed conversion.
                    this.m_conversionDocument.OutputMediaProperties = retriever.GetMediaProperties(this.m_conversionDocument.OutputPath.LocalPath);
                }
                catch (Exception)
                {
                    this.m_conversionDocument.OutputMediaProperties = null;
                }
            }
            // Reached whether reading the properties succeeded or failed.
            base.AndroidMediaTranscoder_transcodeCompleted(sender);
        }
    }
}
