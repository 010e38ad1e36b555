/*
 * Converts a Media Foundation sample into a PacketBuffer by flattening it into one contiguous
 * buffer, copying the bytes out while locked, then copying over the sample time, the optional
 * decode timestamp and the clean-point flag. Returns null when the buffer is empty, and releases
 * the contiguous buffer's COM reference in the finally block.
 */
using System;
using System.Runtime.InteropServices;
using VAST.MediaFoundation;
using VAST.Media;

namespace VAST.Common
{
    public static class PacketBufferExtension
    {
        public static PacketBuffer FromIMFSample(IMFSample mfSample)
        {
            PacketBuffer packet = null;
            IMFMediaBuffer mediaBuffer = null;

            try
            {
                mfSample.ConvertToContiguousBuffer(out mediaBuffer);

                mediaBuffer.Lock(out IntPtr rawBuffer, out int maxLength, out int currentLength);
                if(currentLength == 0)
                {
                    // The finally block only releases the buffer and never unlocks it, so this
                    // early return must unlock first.
                    mediaBuffer.Unlock();
                    return null;
                }

                packet = MediaGlobal.LockBuffer(currentLength);

                Marshal.Copy(rawBuffer, packet.Buffer, 0, currentLength);
                mediaBuffer.Unlock();

                packet.ActualSize = currentLength;

                long sampleTime = 0;
                mfSample.GetSampleTime(out sampleTime);
                // Dts starts equal to Pts and is replaced only when the decode timestamp attribute
                // reads back with result 0.
                packet.Dts = packet.Pts = sampleTime;

                long decodeTimeStamp = 0;
                if (mfSample.GetUINT64(Attributes.MFSampleExtension_DecodeTimestamp, out decodeTimeStamp) == 0)
                {
                    packet.Dts = decodeTimeStamp;
                }

                int cleanPoint = 0;
                if(mfSample.GetUINT32(Attributes.MFSampleExtension_CleanPoint, out cleanPoint) == 0)
                {
                    // A nonzero clean point sets both KeyFrame and CleanPoint.
                    if (cleanPoint != 0)
                        packet.KeyFrame = packet.CleanPoint = true;
                }
            }
            finally
            {
                if (mediaBuffer != null)
                {
                    Marshal.ReleaseComObject(mediaBuffer);
                }
            }

            return packet;
        }
    }
}
