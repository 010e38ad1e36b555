/*
 * Runs media transcodes one after another on a background Java executor and reports how each ends
 * through events. Transcode checks the paths, converts the cue points and queues an
 * EncoderRunnable. That runnable carries copies of the transcoder's current event handlers. It
 * either copies the file byte for byte when nothing needs re-encoding or trimming, or drives
 * AndroidMediaTranscoderEngine and then rewrites the MP4 so its moov box comes before mdat. When a
 * run ends normally or with a Java IO or runtime exception, the completed, cancelled or failed
 * handler is raised, if set. Cancel interrupts the worker, and the engine treats that as a
 * cancelled run.
 */
using System;
using Android.OS;
using Android.App;
using Java.IO;
using Java.Lang;
using Java.Util.Concurrent;
using Android.Util;
using Java.Util;
using Renmevik.Component.Media;
using Renmevik.Component.MonoDroidMedia.Implementations.AndroidComponents;
using Android.Media;

namespace Renmevik.Component.MonoDroidMedia.Implementations.Conversion
{
    /// <summary>
    /// Only one instance exists, and it owns the executor, so every transcode requested through it
    /// shares one queue.
    /// </summary>
    public class AndroidMediaTranscoder
    {
        /// <summary>
        /// Guards the lazy creation in GetInstance so two threads calling it at once do not each
        /// build an instance and an executor.
        /// </summary>
        private static object factoryLock = new object();

        /// <summary>
        /// Creates the instance on the first call; later calls return the same object.
        /// </summary>
        public static AndroidMediaTranscoder GetInstance()
        {
            lock (factoryLock)
            {
                if (sAndroidMediaTranscoder == null)
                {
                    sAndroidMediaTranscoder = new AndroidMediaTranscoder();
                }
            }
            return sAndroidMediaTranscoder;
        }
        
        /// <summary>
        /// Gives every worker thread the same fixed name, so it can be recognised in thread dumps
        /// and logs.
        /// </summary>
        private class ConversionThreadFactory :
            Java.Lang.Object, IThreadFactory
        {
            public Java.Lang.Thread NewThread(IRunnable r)
            {
                return new Java.Lang.Thread(r, "MediaTranscoder-Worker");
            }
        }

        /// <summary>
        /// Queues a transcode and returns its future at once; the work runs later on the worker
        /// thread. Cue points of long.MinValue and long.MaxValue mean no trim at the start and at
        /// the end. A null or empty path throws before anything is queued.
        /// </summary>
        public IFuture Transcode(string inPath, string outPath,
            long cueInInTimeUnit, long cueOutInTimeUnit,
            IVideoMediaFormatStrategy videoFormatStrategy,
            IAudioMediaFormatStrategy audioFormatStrategy)
        {
            if (string.IsNullOrEmpty(inPath))
            {
                throw new System.ArgumentNullException("Input path cannot be null");
            }
            if (string.IsNullOrEmpty(outPath))
            {
                throw new System.ArgumentNullException("Output path cannot be null");
            }

            Looper looper = Looper.MyLooper();
            if (looper == null)
            {
                looper = Looper.MainLooper;
            }
            Handler handler = new Handler(looper);

            // Other cue values are divided by 10 to get microseconds, so 50,000,000 becomes
            // 5,000,000 µs (5 s). The extreme values are kept unchanged, so the runnable and the
            // engine can still recognise "no trim" by exact comparison; long.MaxValue / 10 would
            // no longer equal long.MaxValue.
            long cueInInUs = long.MinValue;
            if (cueInInTimeUnit > long.MinValue)
            {
                cueInInUs = cueInInTimeUnit / 10;
            }
            long cueOutInUs = long.MaxValue;
            if (cueOutInTimeUnit < long.MaxValue)
            {
                cueOutInUs = cueOutInTimeUnit / 10;
            }

            // The event fields are read at this moment. Delegates are immutable, so handlers added
            // or removed later do not affect tasks already queued.
            IFuture future = mExecutor.Submit(
                new EncoderRunnable(inPath, outPath, 
                    cueInInUs, cueOutInUs,
                    videoFormatStrategy,
                    audioFormatStrategy,
                    transcodeDurationPercent,
                    transcodeProgress,
                    transcodeCompleted,
                    transcodeCancelled,
                    transcodeFailed));

            Logger.Log("Number of active tasks is " + mExecutor.ActiveCount.ToString()
                + " and queue size is " + mExecutor.PoolSize.ToString());

            return future;
        }

        /// <summary>
        /// One queued transcode. It holds its own copies of the paths, cue points, strategies and
        /// handlers, so it does not read the transcoder's state while it runs.
        /// </summary>
        class EncoderRunnable :
            Java.Lang.Object, IRunnable
        {
            private IVideoMediaFormatStrategy mVideoFormatStrategy;
            private IAudioMediaFormatStrategy mAudioFormatStrategy;
            private string mInPath;
            private string mOutPath;
            private long mCueInInUs;
            private long mCueOutInUs = long.MaxValue;

            /// <summary>
            /// These are raised on the worker thread. The duration and progress handlers are also
            /// attached to the engine, so their sender may be the engine rather than this runnable.
            /// </summary>
            public event TranscodeDurationPercentEventHandler mTranscodeDurationPercent;
            public event TranscodeProgressEventHandler mTranscodeProgress;
            public event TranscodeCompletedEventHandler mTranscodeCompleted;
            public event TranscodeCancelledEventHandler mTranscodeCancelled;
            public event TranscodeFailedEventHandler mTranscodeFailed;

            public EncoderRunnable(string inPath, string outPath,
                long cueInInUs, long cueOutInUs,
                IVideoMediaFormatStrategy videoFormatStrategy,
                IAudioMediaFormatStrategy audioFormatStrategy,
                TranscodeDurationPercentEventHandler transcodeDurationPercent,
                TranscodeProgressEventHandler transcodeProgress,
                TranscodeCompletedEventHandler transcodeCompleted,
                TranscodeCancelledEventHandler transcodeCancelled,
                TranscodeFailedEventHandler transcodeFailed)
            {
                this.mInPath = inPath;
                this.mOutPath = outPath;
                this.mCueInInUs = cueInInUs;
                this.mCueOutInUs = cueOutInUs;
                this.mVideoFormatStrategy = videoFormatStrategy;
                this.mAudioFormatStrategy = audioFormatStrategy;
                this.mTranscodeDurationPercent = transcodeDurationPercent;
                this.mTranscodeProgress = transcodeProgress;
                this.mTranscodeCompleted = transcodeCompleted;
                this.mTranscodeCancelled = transcodeCancelled;
                this.mTranscodeFailed = transcodeFailed;
            }

            /// <summary>
            /// Chooses between a plain copy and a full engine run, then maps the result to one of
            /// the completed, cancelled or failed events.
            /// </summary>
            public void Run()
            {
                // A plain copy is enough only when all of these hold: no track needs re-encoding
                // (its strategy is absent or pass-through), cue-in is at or below 0, cue-out is
                // still long.MaxValue, and the input is not an http(s) URL. The URL test matters
                // because CopyFile opens only local paths or content URIs.
                bool directCopyNeeded =
                        ((mVideoFormatStrategy == null
                        || mVideoFormatStrategy is PassThroughMediaFormatStrategy)
                        && (mAudioFormatStrategy == null
                        || mAudioFormatStrategy is PassThroughMediaFormatStrategy)
                        && mCueInInUs <= 0 && mCueOutInUs == long.MaxValue
                        && !mInPath.StartsWith("http")
                        && !mInPath.StartsWith("https"));
                //by default it is assumed that nothing will happen
                bool res = false;
                System.Exception exception = null;
                try
                {
                    AndroidMediaTranscoderEngine engine = new AndroidMediaTranscoderEngine();
                    // Forwards the engine's duration and progress reports to this runnable's
                    // handlers.
                    engine.transcodeDurationPercent += mTranscodeDurationPercent;
                    engine.transcodeProgress += mTranscodeProgress;
                    if (directCopyNeeded)
                    {
                        CopyFile(mInPath, mOutPath);
                        res = true;
                    }
                    else
                    {
                        res = engine.Transcode(mInPath, mOutPath,
                            mCueInInUs, mCueOutInUs,
                            mVideoFormatStrategy, mAudioFormatStrategy);
                        // The moov move runs only after a successful engine run with a video
                        // strategy. A RuntimeException thrown while moving the boxes is caught
                        // below and reported as a failed run.
                        if (res && mVideoFormatStrategy != null)
                        {
                            FixFile(mOutPath);
                        }
                    }
                }
                catch (IOException e)
                {
                    // Java IO errors end the run as failed; the exception is kept and passed to
                    // the failed handler below.
                    Logger.Log("Transcode failed: input file (fd: " + mInPath
                        + ") not found or could not open output file ('" + mOutPath
                        + "'): " + e.Cause);
                    exception = e;
                }
                catch (RuntimeException e)
                {
                    // Runtime errors also end as failed. This includes the RuntimeExceptions
                    // FixFile throws while shifting mdat, because its own outer catch handles only
                    // IOException.
                    Logger.Log("Fatal error while transcoding, this might be invalid format or bug in engine or Android:"
                        + e.StackTrace);
                    exception = e;
                }

                // res is false without an exception when the engine returned false after the
                // worker was interrupted, for example through Cancel; that case is reported as
                // cancelled.
                if (exception == null)
                {
                    if (res)
                    {
                        if (mTranscodeCompleted != null)
                        {
                            mTranscodeCompleted(this);
                        }
                    }
                    else
                    {
                        if (mTranscodeCancelled != null)
                        {
                            mTranscodeCancelled(this);
                        }
                    }
                }
                else
                {
                    if (mTranscodeFailed != null)
                    {
                        mTranscodeFailed(this, exception);
                    }
                }
            }

            /// <summary>
            /// Streams the input to the output in 1 MB blocks. content: URIs are opened through the
            /// content resolver and read via their file descriptor; other paths are opened
            /// directly, and the descriptor is then null, which a using block accepts. The using
            /// blocks close the output stream, input stream and descriptor even when a read or
            /// write throws.
            /// </summary>
            private void CopyFile(string inPath, string outPath)
            {
                // The path is passed through GetFixedContentPath first, and both content: tests
                // below use the result.
                inPath = MediaPropertiesRetriever.GetFixedContentPath(inPath);
                using (ParcelFileDescriptor contentParc = inPath.StartsWith("content:") ?
                    global::Android.App.Application.Context.ContentResolver.OpenFileDescriptor(Android.Net.Uri.Parse(inPath), "r") : null)
                using (FileInputStream inStream = inPath.StartsWith("content:") ?
                    new FileInputStream(contentParc.FileDescriptor) :
                    new FileInputStream(inPath))
                using (FileOutputStream fout = new FileOutputStream(outPath))
                {
                    // The channel size is the denominator for progress; for example, 3 MB copied
                    // of 12 MB reports 0.25.
                    long totalBytesToCopy = inStream.Channel.Size();
                    if (mTranscodeDurationPercent != null)
                    {
                        // A copy always covers the whole media, so the duration fraction is 1.0.
                        mTranscodeDurationPercent(this, 1.0);
                        //nothing else to be done on duration!
                    }

                    int bufferSize = 1024 * 1024;
                    byte[] buffer = new byte[bufferSize];
                    int count = 0;
                    long totalBytesCopied = 0;
                    // Java's Read returns -1 at the end of the stream, so the loop ends on the
                    // first read that returns zero or fewer bytes.
                    do
                    {
                        count = inStream.Read(buffer, 0, bufferSize);
                        if (count > 0)
                        {
                            fout.Write(buffer, 0, count);
                            totalBytesCopied += count;
                            if (mTranscodeProgress != null)
                            {
                                double prog = (double)totalBytesCopied
                                    / (double)totalBytesToCopy;
                                mTranscodeProgress(this, prog);
                            }
                        }
                    } while (count > 0);
                }
            }

            /// <summary>
            /// Moves the moov box in front of the mdat box in place, without changing the file
            /// length. Before: [..][mdat][moov]. After: [..][moov][mdat]. Chunk offsets in stco are
            /// then raised by the moov size. A read error while scanning the boxes is logged and
            /// leaves the file as it is; an error while moving the boxes is thrown.
            /// </summary>
            private void FixFile(string filePath)
            {
                // f is declared outside the try so the finally block can close it on every path.
                RandomAccessFile f = null;
                try
                {
                    f = new RandomAccessFile(new Java.IO.File(filePath), "rw");
                    long fileLength = f.Length();
                    Log.Debug("MP4FixFile", "Input file size is " + fileLength + " bytes");
                    //offset: 4 bytes ; name: 4 bytes (e.g. "moov"; "mdat")
                    byte[] fourCCBytes = new byte[4];
                    byte[] skip4Bytes = new byte[4];
                    long totalBytesRead = 0L;
                    long moovPosition = 0L;
                    long moovBoxSize = 0L;
                    long mdatPosition = 0L;
                    long mdatBoxSize = 0L;
                    // Walks the top-level boxes. Each box starts with a 4-byte big-endian size
                    // that includes the 8-byte header, followed by a 4-byte type. The scan stops
                    // when fewer than 8 bytes remain. For example, a box of size 1000 at offset 32
                    // has its header read at 32..39, then 992 bytes are skipped, so the next box
                    // starts at 1032.
                    while (totalBytesRead < (fileLength - 8))
                    {
                        try
                        {
                            int offsetBoxSize = f.ReadInt();
                            int count = f.Read(fourCCBytes);
                            if (count != 4)
                            {
                                Logger.Log("FixFile failed with unexpected nbr of bytes read (path) " + count);
                                break;
                            }
                            Java.Lang.String fourCCName = new Java.Lang.String(fourCCBytes, "UTF-8");
                            long skipBoxSize = offsetBoxSize - 8;
                            totalBytesRead += 8;
                            Log.Debug("MP4FixFile", "Nbr of bytes read is " + totalBytesRead);
                            if (fourCCName.Equals(new Java.Lang.String("moov")))
                            {
                                // Positions are header starts. A value of 0 also stands for "not
                                // found" in the checks after the loop.
                                moovPosition = totalBytesRead - 8;
                                moovBoxSize = offsetBoxSize;
                            }
                            else if (fourCCName.Equals(new Java.Lang.String("mdat")))
                            {
                                // A second mdat resets the position to 0 so the move below is not
                                // attempted.
                                if (mdatPosition != 0)
                                {
                                    Logger.Log("FixFile failed with more than one mdat box (not supported)");
                                    mdatPosition = 0;
                                    break;
                                }
                                mdatPosition = totalBytesRead - 8;
                                mdatBoxSize = offsetBoxSize;
                            }

                            // SkipBytes takes an int, so a body larger than Int32.MaxValue is
                            // skipped in steps. totalBytesRead adds the count SkipBytes reports,
                            // which can be smaller than requested near the end of the file.
                            while (skipBoxSize > Java.Lang.Integer.MaxValue)
                            {
                                totalBytesRead += f.SkipBytes(Int32.MaxValue);
                                skipBoxSize -= Int32.MaxValue;
                            }
                            totalBytesRead += f.SkipBytes((int)skipBoxSize);
                            Log.Debug("MP4FixFile", "Skipping " + skipBoxSize + " bytes");
                        }
                        catch (IOException e)
                        {
                            Logger.Log("FixFile failed while reading file " + e.Message);
                            break;
                        }
                    }
                    Log.Debug("MP4FixFile", "moov box position is " + moovPosition + " with size of " + moovBoxSize + " bytes");
                    Log.Debug("MP4FixFile", "mdat box position is " + mdatPosition + " with size of " + mdatBoxSize + " bytes");
                    // The move needs both boxes, with moov sitting directly after mdat. Otherwise
                    // the file is left as it is and only a log entry records why.
                    if (moovPosition == 0 || mdatPosition == 0)
                    {
                        Logger.Log("FixFile did not find the moov box or the mdat box: values are "
                            + moovPosition + " " + mdatPosition);
                    }
                    else if (moovPosition != mdatPosition + mdatBoxSize)
                    {
                        Logger.Log("FixFile did not find the moov box to be located just after the mdat box: values are "
                            + moovPosition + " " + mdatPosition + " " + mdatBoxSize);
                    }
                    else
                    {
                        try
                        {
                            // moov is read into memory first because shifting mdat forward writes
                            // over its bytes.
                            f.Seek(moovPosition);
                            byte[] moovBuffer = new byte[moovBoxSize];
                            int count = f.Read(moovBuffer);
                            if (count == moovBoxSize)
                            {
                                // mdat is moved toward the end of the file by moovBoxSize, copying
                                // 1 MB chunks from its tail backward so each write covers only
                                // bytes already read. Example: mdat at 32 with 2.5 MB and a
                                // 5000-byte moov. Chunks are read at 32+1.5 MB and 32+0.5 MB, then
                                // the last 0.5 MB at 32, and each is written 5000 bytes further
                                // on.
                                byte[] arrayCopyBuffer = new byte[1024 * 1024];
                                long readPos = mdatPosition + mdatBoxSize - arrayCopyBuffer.Length;
                                if (mdatBoxSize <= arrayCopyBuffer.Length)
                                {//just for safety, in general this cannot happen
                                    readPos = mdatPosition;
                                }
                                long remainingBytesToCopy = mdatBoxSize;
                                while (remainingBytesToCopy > 0)
                                {
                                    int nbrOfBytesToRead = 0;
                                    if (remainingBytesToCopy > arrayCopyBuffer.Length)
                                    {
                                        nbrOfBytesToRead = arrayCopyBuffer.Length;
                                    }
                                    else
                                    {
                                        nbrOfBytesToRead = (int)remainingBytesToCopy;
                                    }
                                    if (readPos < mdatPosition)
                                    {//just for safety, in general this cannot happen
                                        throw new RuntimeException("Wrong position: " + readPos + " vs " + mdatPosition);
                                    }
                                    f.Seek(readPos);
                                    count = f.Read(arrayCopyBuffer, 0, nbrOfBytesToRead);
                                    if (count != nbrOfBytesToRead)
                                    {
                                        throw new RuntimeException("Cannot read file: position"
                                            + readPos + " nbr of bytes to read " + nbrOfBytesToRead + " vs " + count);
                                    }
                                    // Each chunk lands exactly moovBoxSize bytes later, so mdat
                                    // now ends where moov ended and the file length stays the
                                    // same.
                                    long writePos = readPos + moovBoxSize;
                                    f.Seek(writePos);
                                    f.Write(arrayCopyBuffer, 0, nbrOfBytesToRead);
                                    // While more than one buffer remains, readPos steps back a
                                    // full buffer. It is clamped to mdatPosition, so the last,
                                    // possibly shorter, chunk starts at the start of the box.
                                    if (remainingBytesToCopy > arrayCopyBuffer.Length)
                                    {
                                        //just for safety, in general this cannot happen
                                        if ((readPos - mdatPosition) >= arrayCopyBuffer.Length)
                                        {
                                            readPos -= arrayCopyBuffer.Length;
                                        }
                                        else
                                        {
                                            readPos = mdatPosition;
                                        }
                                        remainingBytesToCopy -= arrayCopyBuffer.Length;
                                    }
                                    else
                                    {
                                        remainingBytesToCopy = 0;
                                    }
                                }
                                //now fix the chun offsets
                                for (int i = 0; i < moovBoxSize - 4; i++)
                                {
                                    // Each "stco" byte pattern in moov is treated as a chunk
                                    // offset box, with its size in the 4 bytes before the type.
                                    // Those offsets point into mdat, which has just moved forward
                                    // by the moov size.
                                    if (moovBuffer[i] == 's' && moovBuffer[i + 1] == 't'
                                        && moovBuffer[i + 2] == 'c' && moovBuffer[i + 3] == 'o')
                                    {
                                        int stcoPosition = i - 4;
                                        int stcoSize = ByteArrayToInt(moovBuffer, stcoPosition);
                                        PatchStco(moovBuffer, stcoSize, stcoPosition, (int)moovBoxSize);
                                    }
                                }
                                //now write the moov box to the earlier position of mdat
                                f.Seek(mdatPosition);
                                // moov is written where mdat used to start, which completes the
                                // swap.
                                f.Write(moovBuffer);
                            }
                            else
                            {
                                Logger.Log("FixFile failed to read the moov box into memory");
                            }
                        }
                        catch (IOException e)
                        {
                            Logger.Log("FixFile failed while reading moov box " + e.Message);
                            // Once the move has started, the file may be partly rewritten. The
                            // error is therefore raised as a RuntimeException, which the outer
                            // IOException catch does not swallow, so Run reports the run as
                            // failed.
                            throw new RuntimeException("FixFile failed while moving moov box", e);
                        }
                    }
                }
                catch (IOException e)
                {
                    // Errors opening the file or reading its length are only logged, and Run still
                    // reports the transcode as completed.
                    Logger.Log("FixFile failed with error " + e.Message);
                }
                finally
                {
                    try
                    {
                        if (f != null)
                        {
                            f.Close();
                        }
                    }
                    catch (IOException e)
                    {
                        Logger.Log("FixFile failed to close files with error " + e.Message);
                    }
                }
            }

            /// <summary>
            /// Rewrites every entry of one stco box in place. The box holds an 8-byte header, 4
            /// bytes of version and flags and a 4-byte entry count, so entries start 16 bytes in.
            /// Their number comes from the size: a box of size 28 holds 3 entries. Each 32-bit
            /// offset is raised by moovBoxSize, so 48 becomes 5048 for a 5000-byte moov.
            /// </summary>
            static void PatchStco(byte[] buffer, int stcoSize, int stcoPosition, int moovBoxSize)
            {
                //got the to position of the stco box
                int entries = (stcoSize - 16) / 4;
                int sampleSizePos = stcoPosition + 16;
                for (int j = 0; j < entries; j++)
                {
                    int oldChunkOffset = ByteArrayToInt(buffer, sampleSizePos);
                    int newChunkOffset = oldChunkOffset + moovBoxSize;
                    IntToByteArray(newChunkOffset, buffer, sampleSizePos);
                    sampleSizePos += 4;
                }
            }

            /// <summary>
            /// Reads a big-endian 32-bit value at offset; the bytes 00 00 01 2C give 300.
            /// </summary>
            static int ByteArrayToInt(byte[] buffer, int offset)
            {
                return (buffer[offset + 3] & 0xFF) |
                    ((buffer[offset + 2] & 0xFF) << 8) |
                    ((buffer[offset + 1] & 0xFF) << 16) |
                    ((buffer[offset + 0] & 0xFF) << 24);
            }
            /// <summary>
            /// Writes a in big-endian order at offset, the inverse of ByteArrayToInt.
            /// </summary>
            static void IntToByteArray(int a, byte[] buffer, int offset)
            {
                buffer[offset + 0] = (byte)((a >> 24) & 0xFF);
                buffer[offset + 1] = (byte)((a >> 16) & 0xFF);
                buffer[offset + 2] = (byte)((a >> 8) & 0xFF);
                buffer[offset + 3] = (byte)((a >> 0) & 0xFF);
            }
        };

        /// <summary>
        /// Cancel(true) interrupts the worker if the task is running. The engine's loop sees the
        /// interrupt and returns false, the engine deletes the output, and the runnable raises its
        /// cancelled event. A task still waiting in the queue is not run, so none of its events
        /// fire.
        /// </summary>
        public void Cancel(IFuture futureConversionTask)
        {
            if (futureConversionTask != null)
            {
                futureConversionTask.Cancel(true);
            }
        }

        /// <summary>
        /// The handlers set here are copied into each task when Transcode queues it.
        /// </summary>
        public event TranscodeDurationPercentEventHandler transcodeDurationPercent;
        public event TranscodeProgressEventHandler transcodeProgress;
        public event TranscodeCompletedEventHandler transcodeCompleted;
        public event TranscodeCancelledEventHandler transcodeCancelled;
        public event TranscodeFailedEventHandler transcodeFailed;

        private AndroidMediaTranscoder()
        {
            // With no core threads, an unbounded queue and at most one thread, tasks run one after
            // another in the order they were submitted. An idle worker ends after 60 seconds, and
            // a new one starts with the next task.
            mExecutor = new ThreadPoolExecutor(
                0, MaxNbrOfThreads, 60L,
                TimeUnit.Seconds, new LinkedBlockingQueue(),
                new ConversionThreadFactory());
        }

        static AndroidMediaTranscoder sAndroidMediaTranscoder;
        ThreadPoolExecutor mExecutor;
        private const int MaxNbrOfThreads = 1;
    };
};
