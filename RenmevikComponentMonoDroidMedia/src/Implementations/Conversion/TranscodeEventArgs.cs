/*
 * Handler types for transcoding events: progress, an output format to validate, a duration
 * percentage, completion, cancellation, and failure with its exception; each receives the sender.
 */
namespace Renmevik.Component.MonoDroidMedia.Implementations.Conversion
{
    using System;
    using Android.Views;

    public delegate void TranscodeProgressEventHandler(object sender, double progress);
    public delegate void ValidateOutputFormatHandler(object sender, Android.Media.MediaFormat mediaFormat);
    public delegate void TranscodeDurationPercentEventHandler(object sender, double percent);
    public delegate void TranscodeCompletedEventHandler(object sender);
    public delegate void TranscodeCancelledEventHandler(object sender);
    public delegate void TranscodeFailedEventHandler(object sender, Exception e);
}
