/*
 * Starts an audio-only transcode. After PrepareStart, the document's profile must be an audio
 * profile. That profile is wrapped in a format strategy and passed, with both local paths and the
 * cue range, to the inherited transcoder, and the returned future is kept.
 */
using Renmevik.Component.Media;

namespace Renmevik.Component.MonoDroidMedia
{
	public class AudioConverter : Implementations.Conversion.ConverterBase, IAudioConverter
	{
		public override void Start(IConversionDocument conversionDocument)
		{
			PrepareStart(conversionDocument);

			var profile = conversionDocument.EncodingProfile as IAudioEncodingProfile;
			// A missing profile and a profile of another kind both make the cast yield null and
			// end here.
			if (profile == null)
			{
				throw new MediaComponentException("VideoConverter.Start: encodingProfile == null");
			}
			var mediaFormatStrategy = new Implementations.Conversion.AudioMediaFormatStrategyFromEncodingProfile(profile);
			mFutureConversionTask = mAndroidMediaTranscoder.Transcode(conversionDocument.InputPath.LocalPath, conversionDocument.OutputPath.LocalPath, conversionDocument.CueIn, conversionDocument.CueOut, null, mediaFormatStrategy);
		}
	}
}
