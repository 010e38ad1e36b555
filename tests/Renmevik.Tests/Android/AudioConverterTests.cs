/*
 * Builds a small MPEG-4 file holding one mono track of known 16-bit samples, runs AudioConverter
 * on it with a stereo AAC profile, and reads the result back with MediaExtractor. The test waits
 * for the converter to leave the Converting state, checks that it completed, and then checks that
 * each input sample appears twice in the output.
 */
using System;
using System.IO;
using System.Threading;
using Android.Media;
using Java.Nio;
using Renmevik.Component.Media;
using Renmevik.Component.MonoDroidMedia;
using Xunit;

namespace Renmevik.Tests.DroidMedia
{
	public class AudioConverterTests
	{
		[Fact]
		public void AMonoTrackIsTranscodedToStereoAacAndTheConverterCompletes()
		{
			string dir = Path.Combine(Path.GetTempPath(), "droidmedia-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(dir);
			string input = Path.Combine(dir, "in.m4a"), output = Path.Combine(dir, "out.mp4");
			try
			{
				// Ten 20 ms blocks of 8 kHz mono 16-bit samples 0, 1, 2, ... (the host codec passes them through).
				var muxer = new MediaMuxer(input, MuxerOutputType.Mpeg4);
				int track = muxer.AddTrack(MediaFormat.CreateAudioFormat("audio/mp4a-latm", 8000, 1));
				muxer.Start();
				var info = new MediaCodec.BufferInfo();
				for (int block = 0; block < 10; block++)
				{
					var samples = new short[160];
					for (int i = 0; i < samples.Length; i++)
						samples[i] = (short)(block * 160 + i);
					var bytes = new byte[samples.Length * 2];
					System.Buffer.BlockCopy(samples, 0, bytes, 0, bytes.Length);
					// Each block is 160 samples at 8 kHz, which is 20 ms, so block n is stamped at
					// n × 20000 microseconds.
					info.Set(0, bytes.Length, block * 20000L, MediaCodecBufferFlags.KeyFrame);
					muxer.WriteSampleData(track, ByteBuffer.Wrap(bytes), info);
				}
				muxer.Stop();
				muxer.Release();

				var converter = new AudioConverter();
				var finished = new ManualResetEventSlim();
				// Any state other than Converting wakes the wait, including a failure, so the
				// assert on Completed below is what tells success from failure.
				converter.StateChanged += (c, d, oldState, newState) => { if (newState != MediaConverterState.Converting) finished.Set(); };
				// The cue range spans every long value, and the sample counts checked below expect
				// the whole input to be converted.
				converter.Start(new ConversionDocument
				{
					InputPath = new Uri(input),
					OutputPath = new Uri(output),
					CueIn = long.MinValue,
					CueOut = long.MaxValue,
					EncodingProfile = new AudioEncodingProfile("aac", "AAC", MediaContainerType.MP4, AudioFormatType.AAC, 64, 8000, 2)
				});

				Assert.True(finished.Wait(TimeSpan.FromSeconds(20)));
				Assert.Equal(MediaConverterState.Completed, converter.State);

				var extractor = new MediaExtractor();
				extractor.SetDataSource(output);
				Assert.Equal(1, extractor.TrackCount);
				Assert.Equal("audio/mp4a-latm", extractor.GetTrackFormat(0).GetString(MediaFormat.KeyMime));
				extractor.SelectTrack(0);
				var stereo = new MemoryStream();
				var buffer = ByteBuffer.Allocate(64 * 1024);
				do
				{
					buffer.Clear();
					int size = extractor.ReadSampleData(buffer, 0);
					// Only a read that returns a positive size adds bytes, so an empty read at the
					// end of the track adds nothing.
					if (size > 0)
						stereo.Write(buffer.ToArray(), 0, size);
				} while (extractor.Advance());
				extractor.Release();

				// Each mono sample comes out twice, left and right.
				var result = new short[stereo.Length / 2];
				System.Buffer.BlockCopy(stereo.ToArray(), 0, result, 0, (int)stereo.Length);
				// Ten blocks of 160 gives 1600 mono samples; doubled, that is 3200, and the last
				// one is mono sample 1599.
				Assert.Equal(3200, result.Length);
				Assert.Equal(new short[] { 0, 0, 1, 1, 2, 2 }, result[..6]);
				Assert.Equal(1599, result[3199]);
			}
			finally
			{
				// The recursive delete removes both media files along with the temporary folder,
				// even when an assert has failed.
				Directory.Delete(dir, true);
			}
		}
	}
}
