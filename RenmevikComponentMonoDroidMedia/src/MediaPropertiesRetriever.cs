/*
 * Reads the width, height, duration and frame rate of a video file using Android's metadata
 * retriever and media extractor. The retriever supplies the dimensions, the rotation and a first
 * duration, and the dimensions are transformed to match the rotation. The extractor then finds the
 * video track, may replace the duration and reads the first sample times to derive the frame rate.
 * Both native readers are released in the finally block whether the lookup succeeds or throws.
 */
using System;
using System.Collections.Generic;
using System.Windows;

using Android.Media;

using Renmevik.Common;
using Renmevik.Component.MediaCore;
using Renmevik.Component.Media;
using Renmevik.Library.Base;

namespace Renmevik.Component.MonoDroidMedia
{
	// this class is using classes from MMR framework?
	public class MediaPropertiesRetriever : DisposableObject, IMediaPropertiesRetriever
	{
		protected override void DisposeDerived()
		{
			Logger.LogInfo( ">>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>> MediaPropertiesRetriever.DisposeDerived" );
		}

		// this method is using classes from MMR framework?
		public MediaProperties GetMediaProperties( string path )
		{
			MediaMetadataRetriever metadataRetriever = null;
			MediaExtractor mediaExtractor = null;
			try {
				metadataRetriever = null;
				try {
					Logger.LogInfo( string.Format( "MediaPropertiesRetriever.GetMediaProperties path={0}", path ) );
					// A failure here is rethrown as an incompatible-media error that carries the
					// original exception.
					metadataRetriever = AndroidComponentsFactory.CreateMediaMetadataRetrieverFor( path );
				}
				catch( Exception e ) {
					Logger.LogError( "MediaPropertiesRetriever.GetMediaProperties: CreateMediaMetadataRetrieverFor failed for " + path + " with exception " + e.Message );
					throw new Renmevik.Component.Media.MediaFailedException( MediaFailedErrorType.Incompatible, "CreateMediaMetadataRetrieverFor failed for " + path, e );
				}

				int contentWidth = 0;
				string extractedWidthString = metadataRetriever.ExtractMetadata( MetadataKey.VideoWidth );
				if( extractedWidthString != null ) {
					// A missing key leaves the dimension at 0, and a non-numeric value throws out
					// of the method.
					var widthLong = global::Java.Lang.Integer.ParseInt( extractedWidthString );
					contentWidth = widthLong;
				}

				int contentHeight = 0;
				string extractedHeightString = metadataRetriever.ExtractMetadata( MetadataKey.VideoHeight );
				if( extractedHeightString != null ) {
					var heightLong = global::Java.Lang.Integer.ParseInt( extractedHeightString );
					contentHeight = heightLong;
				}

				long duration = 0;
				string extractedDurationString = metadataRetriever.ExtractMetadata( MetadataKey.Duration );
				if( extractedDurationString != null ) {
					long durationMs = global::Java.Lang.Long.ParseLong( extractedDurationString );
					// The value is in milliseconds, e.g. 12500 becomes 12.5 seconds before
					// conversion to reference time.
					duration = TimeConversion.SecondsToReferenceTime( durationMs / 1000.0f );
				}

				// fetch the orientation information from the video
				// looking for the key METADATA_KEY_VIDEO_ROTATION
				int rotation = 0;

				// A rotation that cannot be read or parsed is ignored, which leaves it at 0.
				try {
					string extractedRotationString = metadataRetriever.ExtractMetadata( MetadataKey.VideoRotation );
					if( extractedRotationString != null ) {
						rotation = global::Java.Lang.Integer.ParseInt( extractedRotationString );
					}
				}
				catch( Exception ) {
				}

				VideoOrientationEnum orientationEnum = VideoOrientation.GetVideoOrientation( rotation );
				VideoOrientation videoOrientation = new Renmevik.Component.Media.VideoOrientation( orientationEnum );
				// Width and height pass through the orientation's transform, so the reported size
				// follows the rotation.
				Point size = videoOrientation.GetTransformedSize( new Size( contentWidth, contentHeight ) );
				contentWidth = (int)size.X;
				contentHeight = (int)size.Y;

				try {
					mediaExtractor = AndroidComponentsFactory.CreateMediaExtractorFor( path );
				}
				catch( Exception e ) {
					Logger.LogError( "MediaExtractor.SetSource failed for " + path + "with exception " + e.Message );
					throw new Renmevik.Component.Media.MediaFailedException( MediaFailedErrorType.Incompatible, "MediaExtractor.SetSource failed for " + path, e );
				}

				if( mediaExtractor.TrackCount == 0 ) {
					Logger.LogError( "ExtractorMediaPlayer.SetSource m_mediaExtractor.TrackCount == 0 for " + path );
					throw new MediaComponentException( "mediaExtractor.TrackCount == 0" );
				}

				bool isVideoTrack = false;
				for( int trackIndex = 0; trackIndex < mediaExtractor.TrackCount; trackIndex++ ) {
					MediaFormat format = mediaExtractor.GetTrackFormat( trackIndex );
					string mime = format.GetString( MediaFormat.KeyMime );

					// Every track whose MIME string contains "video" is selected, so with several
					// video tracks the last positive duration wins.
					if( mime.Contains( "video" ) ) {
						mediaExtractor.SelectTrack( trackIndex );
						isVideoTrack = true;
						try {
							{
								long durationUs = format.GetLong( MediaFormat.KeyDuration );
								long duration2 = ExtractorMediaPlayer.USecsToReferenceTime( durationUs );
								// The track duration, in microseconds, replaces the metadata value
								// only when positive, and any failure reading it is swallowed.
								if( duration2 > 0 ) {
									duration = duration2;
								}
							}
						}
						catch( Exception ) {
						}
					}
				}
				if( !isVideoTrack ) {
					throw new MediaComponentException( "mediaExtractor: no video track found" );
				}

				List<long> sampleTimeList = new List<long>();
				// At most 25 sample times are collected, stopping early at a negative time or when
				// Advance reports no more samples.
				for( long count = 0; count < 25; count++ ) {
					if( mediaExtractor.SampleTime < 0 ) {
						break;
					}
					// convert to 100ns ticks from usecs
					sampleTimeList.Add( mediaExtractor.SampleTime * 10 );
					bool more = mediaExtractor.Advance();
					if( !more ) {
						break;
					}
				}

				FrameRate frameRate = FrameRate.ComputeFrameRateFromSampleTimes( sampleTimeList );

				MediaProperties props = new MediaProperties() {
					Width = contentWidth,
					Height = contentHeight,
					FrameType = MediaProperties.FrameTypeKind.Progressive,
					FrameRateNumerator = frameRate.Numerator,
					FrameRateDenominator = frameRate.Denominator,
					AverageTimePerFrame = (long)System.Math.Round( frameRate.AverageTimePerFrame ),
					Duration = duration,
					PixelAspectRatio = 1.0
				};

				Logger.LogInfo( string.Format( "GetMediaProperties: {0}x{1} duration={2} avgTimePerFrame={3} ({4}/{5}) path={6}",
					props.Width, props.Height, TimeConversion.ReferenceTimeToSeconds( props.Duration ),
					props.AverageTimePerFrame, props.FrameRateNumerator, props.FrameRateDenominator,
					path ) );
				return props;
			}
			finally {
				if( metadataRetriever != null ) {
					metadataRetriever.Release();
					metadataRetriever = null;
				}
				if( mediaExtractor != null ) {
					mediaExtractor.Release();
					mediaExtractor = null;
				}
			}
		}

        internal static string GetFixedContentPath(string filePath)
        {
            // Paths without the content prefix, and content URIs from other providers, come back
            // unchanged.
            var contentPrefix = "content:";

            if(!filePath.StartsWith(contentPrefix))
            {
                return filePath;
            }

            if(filePath.Contains("com.microsoft.skydrive"))
            {
                // special case for SkyDrive URIs
                // SD uri is exposed in a "mangled" format that aint encoded properly
                // also note that the provider is addressed as StorageAccessProvider

				string pathAfterPrefix = filePath.Substring(contentPrefix.Length);

				// Only the prefix text itself is escaped, e.g. "content:" becomes "content%3A",
				// which then replaces every inner occurrence of the prefix in the remainder.
				string encodedPathAfterPrefix = Uri.EscapeDataString(contentPrefix);

				string skyDriveReplacement = pathAfterPrefix.Replace(contentPrefix, encodedPathAfterPrefix);

				// Restores the mixed-case form of this provider segment wherever it appears in
				// lower case.
				string skyDriveCapitalized = skyDriveReplacement.Replace("storageaccessprovider", "StorageAccessProvider");

				// The outer prefix is put back unescaped, so only the inner occurrences end up
				// encoded.
				string returnSkyDriveContentUriFile = contentPrefix + skyDriveCapitalized;

				return returnSkyDriveContentUriFile;

            }
            else
            {
                return filePath;
            }
        }

		public FrameRate GetFrameRate( string path )
		{
			// Runs the full property lookup, opening and releasing both native readers, only to
			// return its frame rate.
			MediaProperties mediaProperties = GetMediaProperties( path );
			return new Renmevik.Component.Media.FrameRate( mediaProperties.FrameRateNumerator, mediaProperties.FrameRateDenominator );
		}
	}
}
