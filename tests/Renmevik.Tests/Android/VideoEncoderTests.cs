/*
 * Checks that VideoEncoder ends its encoding loop when the end of stream is signalled before the
 * loop's thread starts. A muxer stub marks itself started on its first AddTrack, and the test
 * waits for that before feeding the one frame through the input surface. It then gives the thread
 * five seconds to end.
 */
using System;
using System.Threading;
using Android.Media;
using Renmevik.Component.MonoDroidMedia;
using Renmevik.Component.MonoDroidMedia.VideoComposition;
using Xunit;

namespace Renmevik.Tests.DroidMedia
{
	public class VideoEncoderTests
	{
		class Muxer : IMediaMuxer
		{
			/// <summary>
			/// Volatile because it is set on the encoding thread and read by the test thread's spin
			/// wait.
			/// </summary>
			public volatile bool Started;
			public int AddTrack(Renmevik.Component.MonoDroidMedia.MediaType mediaType, MediaFormat format) { Started = true; return 0; }
			public void WriteEncodedSample(Renmevik.Component.MonoDroidMedia.MediaType mediaType, int trackIndex, Java.Nio.ByteBuffer outputBuffer, MediaCodec.BufferInfo bufferInfo) { }
			public void SignalEndOfInput(int trackIndex) { }
			public bool IsMuxerStarted => Started;
		}

		[Fact]
		public void AnEndOfStreamSignalledBeforeTheEncodingThreadRunsStillEndsTheEncoding()
		{
			var threadManager = new ThreadManager();
			var muxer = new Muxer();
			var encoder = new VideoEncoder(muxer, threadManager, 0.01);
			var input = new InputSurface(encoder.Create(320, 240, 25, 1, 1000));
			input.MakeCurrent();

			// A one-frame composition: its end of stream (the frame at 0) is signalled before the
			// encoding thread runs, and the frame reaches the encoder once it has started.
			encoder.SignalEndOfInputStream(0);
			var thread = new Thread(encoder.DoEncodingLoopWithInputSurface);
			thread.Start();
			Assert.True(SpinWait.SpinUntil(() => muxer.Started, 5000));
			input.SetPresentationTime(0);
			input.SwapBuffers();

			// When the thread has not ended, an error goes to the thread manager and the join then
			// has no limit, so the input and encoder are released only after the loop has
			// returned.
			bool ended = thread.Join(5000);
			if (!ended)
			{
				threadManager.HandleError(new Exception("the encoding did not end"));
				thread.Join();
			}
			input.Release();
			encoder.Destroy();
			// The assertion comes last so that the release and destroy run whether or not the
			// encoding ended.
			Assert.True(ended);
		}
	}
}
