/*
 * Writes a ten-frame video file with MediaMuxer, runs VideoTrimmer on it with cue points in 100 ns
 * units, and waits for the trimmer to leave the Converting state. The first test reads the output
 * back frame by frame, using the single byte each frame carries as its number. The second test
 * only checks that a trim succeeds when both the folder and the file names contain spaces.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using Android.Media;
using Java.Nio;
using Renmevik.Component.Media;
using Renmevik.Component.MonoDroidMedia.Implementations.Conversion;
using Xunit;

namespace Renmevik.Tests.DroidMedia
{
	public class VideoTrimmerTests
	{
		[Fact]
		public void ATrimStartsAtTheKeyFrameBeforeCueInAndStopsOnceCueOutIsWritten()
		{
			string dir = Path.Combine(Path.GetTempPath(), "droidmedia-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(dir);
			string input = Path.Combine(dir, "in.mp4"), output = Path.Combine(dir, "out.mp4");
			try
			{
				// Ten frames 100 ms apart, key frames at 0 and 500 ms; each frame's byte is its number.
				var muxer = new MediaMuxer(input, MuxerOutputType.Mpeg4);
				int track = muxer.AddTrack(MediaFormat.CreateVideoFormat("video/avc", 320, 240));
				muxer.Start();
				var info = new MediaCodec.BufferInfo();
				for (int frame = 0; frame < 10; frame++)
				{
					// Sample times are in microseconds, so frame n sits at n × 100 ms; frame % 5
					// == 0 marks frames 0 and 5 as key frames.
					info.Set(0, 1, frame * 100000L, frame % 5 == 0 ? MediaCodecBufferFlags.KeyFrame : MediaCodecBufferFlags.None);
					muxer.WriteSampleData(track, ByteBuffer.Wrap(new[] { (byte)frame }), info);
				}
				muxer.Stop();
				muxer.Release();

				var trimmer = new VideoTrimmer();
				var finished = new ManualResetEventSlim();
				// Any state other than Converting releases the wait, so the assert on Completed
				// below is what detects a failed trim.
				trimmer.StateChanged += (c, d, oldState, newState) => { if (newState != MediaConverterState.Converting) finished.Set(); };
				// Cue in 600 ms, cue out 800 ms, in 100 ns units.
				trimmer.Start(new ConversionDocument { InputPath = new Uri(input), OutputPath = new Uri(output), CueIn = 6000000, CueOut = 8000000 });

				Assert.True(finished.Wait(TimeSpan.FromSeconds(20)));
				Assert.Equal(MediaConverterState.Completed, trimmer.State);

				var extractor = new MediaExtractor();
				extractor.SetDataSource(output);
				extractor.SelectTrack(0);
				var frames = new List<int>();
				// Every sample is a single byte, so a 16-byte buffer holds any of them, and byte 0
				// is the frame number.
				var buffer = ByteBuffer.Allocate(16);
				do
				{
					buffer.Clear();
					if (extractor.ReadSampleData(buffer, 0) > 0)
						frames.Add(buffer.Get(0));
				} while (extractor.Advance());
				extractor.Release();

				// The output starts at frame 5, the key frame at 500 ms that comes before the 600
				// ms cue in, and runs through frame 9.
				Assert.Equal(new[] { 5, 6, 7, 8, 9 }, frames);
			}
			finally
			{
				// The recursive delete clears the input, the output and the folder, even after a
				// failed assert.
				Directory.Delete(dir, true);
			}
		}

		[Fact]
		public void AFileWhosePathHasASpaceIsTrimmed()
		{
			// The space sits in the folder name as well as in both file names.
			string dir = Path.Combine(Path.GetTempPath(), "droidmedia " + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(dir);
			string input = Path.Combine(dir, "in 1.mp4"), output = Path.Combine(dir, "out 1.mp4");
			try
			{
				var muxer = new MediaMuxer(input, MuxerOutputType.Mpeg4);
				int track = muxer.AddTrack(MediaFormat.CreateVideoFormat("video/avc", 320, 240));
				muxer.Start();
				var info = new MediaCodec.BufferInfo();
				for (int frame = 0; frame < 10; frame++)
				{
					info.Set(0, 1, frame * 100000L, frame % 5 == 0 ? MediaCodecBufferFlags.KeyFrame : MediaCodecBufferFlags.None);
					muxer.WriteSampleData(track, ByteBuffer.Wrap(new[] { (byte)frame }), info);
				}
				muxer.Stop();
				muxer.Release();

				var trimmer = new VideoTrimmer();
				var finished = new ManualResetEventSlim();
				trimmer.StateChanged += (c, d, oldState, newState) => { if (newState != MediaConverterState.Converting) finished.Set(); };
				// The paths reach the trimmer as Uri values, whose escaped form writes the spaces
				// as %20, so the check on File.Exists shows the output was written under its real
				// name.
				trimmer.Start(new ConversionDocument { InputPath = new Uri(input), OutputPath = new Uri(output), CueIn = 6000000, CueOut = 8000000 });

				Assert.True(finished.Wait(TimeSpan.FromSeconds(20)));
				Assert.Equal(MediaConverterState.Completed, trimmer.State);
				Assert.True(File.Exists(output));
			}
			finally
			{
				// The folder is removed with everything in it, even after a failed assert.
				Directory.Delete(dir, true);
			}
		}
	}
}
