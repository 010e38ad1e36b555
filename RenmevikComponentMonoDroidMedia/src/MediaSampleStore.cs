/*
 * Parks media samples in a file-backed memory and rebuilds them on demand. Storing pushes an
 * Android sample's buffer into the FileBackedMemory and returns an info record with the block
 * index and timing. Restoring pops that block for a consumer token into a byte buffer from the
 * pool and wraps it in a pooled sample object. Consumer tokens are released through the same
 * memory, and both pools run in pooling mode.
 */
using System;
using Renmevik.Common;
using Renmevik.Component.Media;
using Renmevik.Component.MediaCore;

namespace Renmevik.Component.MonoDroidMedia
{
    public class MediaSampleStore : IMediaSampleStore
    {
        private static bool trivialImplementation = false; //false = pooling; true = non-pooling

        FileBackedMemory m_fbm;
        public MediaSampleStore(FileBackedMemory fbm)
        {
            m_fbm = fbm;
        }

        ByteBufferPool m_byteBufferPool = new ByteBufferPool(trivialImplementation);
        ObjectPool<AMMediaSample> m_mediaSamplePool = new ObjectPool<AMMediaSample>(trivialImplementation);

        /// <summary>
        /// Stores the media sample and returns a buffer element info object containing the necessary 
        /// information to reconstruct the media sample on demand
        /// </summary>
        public MediaBufferElementInfo StoreMediaSample(IMediaSample mediaSample, MediaElementFlag flags)
        {
            var amsample = mediaSample as AMMediaSample;
            // Only AMMediaSample carries the Buffer and Length pushed below, so any other sample
            // type, or null, throws.
            if (amsample == null)
            {
                throw new MediaComponentException("MediaSampleStore.StoreMediaSample: unexpected type");
            }

            // The returned offset is the only key to the stored bytes and becomes MbIndex.
            var offset = m_fbm.PushMemoryBlock(amsample.Buffer, amsample.Length);
            var info = new MediaBufferElementInfo
            {
                MbIndex = offset,
                PresentationTime = mediaSample.PresentationTimeStamp,
                DecodingTime = mediaSample.DecodeTimeStamp,
                Duration = amsample.Duration,
                Flags = flags,
                IsValid = true
            };

            return info;
        }
        public IMediaSample RestoreMediaSample(MediaBufferElementInfo info, Guid consumerToken)
        {
            int bufUsedSize;
            var bufData = m_fbm.PopMemoryBlock(info.MbIndex, consumerToken, m_byteBufferPool, out bufUsedSize);

            var amsample = m_mediaSamplePool.RequestObject();
            // The sample is initialized with the pools its object and buffer came from, and with
            // bufUsedSize as its data length.
            amsample.Init(m_mediaSamplePool, m_byteBufferPool, info.PresentationTime, info.DecodingTime, info.Duration, bufData, bufUsedSize);
            return amsample;
        }
        public void ReleaseConsumerToken(Guid consumerToken)
        {
            if (m_fbm == null)
            {
                return;
            }
            m_fbm.ReleaseConsumerToken(consumerToken);
        }
    }
}
