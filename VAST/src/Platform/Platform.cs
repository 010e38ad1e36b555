using System;
using System.Collections.Generic;
using System.IO;
using VAST.Transport;
using VAST.Common;
using VAST.Media;
#if VAST_MEDIAFOUNDATION
using VAST.MediaFoundation;
#endif
using System.Text;

namespace VAST.Platform
{
    internal class DefaultPacketBuffer : PacketBuffer
    {
        private static object idCounterLock = new object();
        private static long idCounter = 0;
        private PacketBufferAllocator allocator;
        private int refCount = 0;
        private int bufferSize = 0;
        private int actualBufferSize = 0;
        private byte[] buffer;
        private long id;
        private int position = 0;
        private object lockObject;

        public DefaultPacketBuffer(PacketBufferAllocator allocator, int bufferSize)
        {
            // The lock keeps ids unique when buffers are created on several threads.
            lock (idCounterLock)
            {
                this.id = idCounter++;
            }

            this.allocator = allocator;
            this.bufferSize = bufferSize;
            this.buffer = new byte[bufferSize];
            // Pooled buffers lock on their allocator, so every buffer of one pool shares the
            // pool's lock during AddRef and Release.
            this.lockObject = allocator;
        }

        public DefaultPacketBuffer(byte[] buffer)
        {
            // The whole wrapped array counts as filled data, so Append fails unless nothing more
            // is added.
            this.bufferSize = this.actualBufferSize = buffer.Length;
            this.buffer = buffer;
            // A wrapped array has no allocator, so Release never hands it to a pool, and its id
            // keeps the default 0 rather than taking a counter value.
            this.lockObject = this;
        }

        public long Id
        {
            get { return id; }
        }

        public byte[] Buffer
        {
            get { return buffer; }
        }

        public int Size
        {
            get { return bufferSize; }
        }

        public int ActualSize
        {
            get { return actualBufferSize; }
            set { actualBufferSize = value; }
        }

        public int Position
        {

            get { return position; }
            set { position = value; }
        }

        public int Generation { get; set; }
        public long Pts { get; set; }
        public long Dts { get; set; }
        public long Duration { get; set; }
        public int ProgramIndex { get; set; }
        public int StreamIndex { get; set; }
        public bool KeyFrame { get; set; }
        public bool CleanPoint { get; set; }
        public bool Discontinuity { get; set; }

        public MediaType NewMediaType { get; set; }

        public long SequenceNo { get; set; }
        public SortedDictionary<int, long> POIs { get; set; }
        public System.Net.IPEndPoint RemoteAddr { get; set; }

        public object ExtraData { get; set; }

        /// <summary>
        /// This resets a buffer for reuse. Generation, the reference count and the id are left as
        /// they are.
        /// </summary>
        public void CleanUp()
        {
            this.actualBufferSize = 0;

            this.position = 0;
            this.Pts = 0;
            this.Dts = 0;
            this.Duration = 0;
            this.ProgramIndex = 0;
            this.StreamIndex = 0;
            this.KeyFrame = false;
            this.CleanPoint = false;
            this.Discontinuity = false;
            this.NewMediaType = null;

            this.SequenceNo = 0;
            this.POIs = null;
            this.RemoteAddr = null;

            this.ExtraData = null;
        }

        public int AddRef()
        {
            lock (this.lockObject)
            {
                return ++this.refCount;
            }
        }

        public int Release()
        {
            int result = 0;

            lock (this.lockObject)
            {
                result = --this.refCount;

                // Only a pooled buffer is reset and returned, once the count reaches zero or
                // below. A count below zero is logged and reset to 0, but the caller still gets
                // the negative result.
                if (result <= 0 && this.allocator != null)
                {
                    if (this.refCount < 0)
                    {
                        Log.Append(Log.Level.Debug, "Block {0} negative ref count {1}", this.id, this.refCount);
                        this.refCount = 0;
                    }

                    // Capture the filled size before CleanUp zeroes it, because the allocator
                    // receives it with the buffer.
                    int size = this.ActualSize;
                    this.CleanUp();

                    this.allocator.ReleaseBuffer(this, size);
                }
            }

            return result;
        }

        /// <summary>
        /// The payload is copied into a fresh buffer from the same pool, or into a new array of
        /// the same size for a wrapped buffer. The returned buffer belongs to the caller.
        /// </summary>
        public PacketBuffer Clone()
        {
            // do a deep clone
            PacketBuffer pb = this.allocator != null ? this.allocator.LockBuffer() : new DefaultPacketBuffer(new byte[this.bufferSize]) { ActualSize = 0 };

            if (this.actualBufferSize > 0)
            {
                pb.Append(this.buffer, 0, this.actualBufferSize);
            }

            CopyAttributes(pb);

            return pb;
        }

        public void CopyAttributes(PacketBuffer copyTo)
        {
            copyTo.Position = this.position;
            copyTo.Pts = this.Pts;
            copyTo.Dts = this.Dts;
            copyTo.Duration = this.Duration;
            copyTo.ProgramIndex = this.ProgramIndex;
            copyTo.StreamIndex = this.StreamIndex;
            copyTo.KeyFrame = this.KeyFrame;
            copyTo.CleanPoint = this.CleanPoint;
            copyTo.Discontinuity = this.Discontinuity;
            // When the source has no media type, the target keeps whatever it already held.
            if (this.NewMediaType != null)
            {
                copyTo.NewMediaType = this.NewMediaType.Clone();
            }

            copyTo.SequenceNo = this.SequenceNo;
            // POIs, RemoteAddr and ExtraData are shared by reference, while NewMediaType is
            // cloned.
            copyTo.POIs = this.POIs;
            copyTo.RemoteAddr = this.RemoteAddr;

            copyTo.ExtraData = this.ExtraData;
        }

        public bool Append(byte[] data)
        {
            return this.Append(data, 0, data.Length);
        }

        public bool Append(byte[] data, int offset, int size)
        {
            // The capacity check runs before copying, so a failed append changes nothing. Example:
            // with size 1500 and 1400 filled, appending 200 bytes returns false.
            if (size > this.bufferSize - this.actualBufferSize)
            {
                return false;
            }

            Array.Copy(data, offset, this.buffer, this.actualBufferSize, size);
            this.actualBufferSize += size;

            return true;
        }

        /// <summary>
        /// Insert overwrites bytes inside the filled region starting at Position and never grows
        /// ActualSize. The data must fit between Position and ActualSize.
        /// </summary>
        public bool Insert(byte[] data, bool adjustPosition = true)
        {
            if (data.Length > this.actualBufferSize - this.position)
            {
                return false;
            }

            Array.Copy(data, 0, this.buffer, this.position, data.Length);
            if (adjustPosition)
            {
                this.position += data.Length;
            }

            return true;
        }

        public bool Insert(byte[] data, int size, bool adjustPosition = true)
        {
            if (size > this.actualBufferSize - this.position)
            {
                return false;
            }

            Array.Copy(data, 0, this.buffer, this.position, size);
            if (adjustPosition)
            {
                this.position += size;
            }

            return true;
        }

        public bool Insert(byte[] data, int index, int size, bool adjustPosition = true)
        {
            if (size > this.actualBufferSize - this.position)
            {
                return false;
            }

            Array.Copy(data, index, this.buffer, this.position, size);
            if (adjustPosition)
            {
                this.position += size;
            }

            return true;
        }

        public bool Insert(int copyToPosition, byte[] data, int index, int size)
        {
            if (size > this.actualBufferSize - copyToPosition)
            {
                Log.ErrorFormat("Requested size {0} is bigger than actual {1}", size, (size > this.bufferSize - copyToPosition));
                return false;
            }

            Array.Copy(data, index, this.buffer, copyToPosition, size);
            // Position ends just past the written bytes, whatever it was before.
            this.position = copyToPosition + size;

            return true;
        }

        /// <summary>
        /// -1 means discard everything before Position. The remaining bytes shift to the front and
        /// Position moves back by the same amount, down to 0. Example: actual size 1000 and
        /// position 300 give Flush() an actual size of 700 and position 0. Flush(100) instead gives
        /// an actual size of 900 and position 200.
        /// </summary>
        public bool Flush(int bytesToRemove = -1)
        {
            if (bytesToRemove == -1)
            {
                bytesToRemove = this.position;
            }

            // A request larger than the filled data is clamped, so the whole content is dropped.
            if (bytesToRemove > this.bufferSize || bytesToRemove > this.actualBufferSize)
            {
                Log.WarnFormat("Flushing position {0} is beyond actual size {1} buffer size {2}", bytesToRemove,
                    this.actualBufferSize, this.bufferSize);

                bytesToRemove = this.actualBufferSize;
            }

            this.actualBufferSize -= bytesToRemove;
            System.Buffer.BlockCopy(this.buffer, bytesToRemove, this.buffer, 0, this.actualBufferSize);
            this.position -= bytesToRemove;

            if (this.position < 0)
            {
                this.position = 0;
            }

            return true;
        }

        public void WriteTo(Stream stream)
        {
            using (EndianBinaryWriter ebw = new EndianBinaryWriter(stream, true))
            {
                int[] version = Resolver.Current.GetAssemblyVersion(typeof(DefaultPacketBuffer));
                // The first field is the assembly revision. ReadFrom uses it to decide which
                // fields follow, so the field order here must match ReadFrom.
                ebw.Write(version[3]);

                ebw.Write(this.actualBufferSize);
                ebw.Write(this.position);

                ebw.Write(this.Pts);
                ebw.Write(this.Dts);
                ebw.Write(this.Duration);
                ebw.Write(this.ProgramIndex);
                ebw.Write(this.StreamIndex);
                ebw.Write(this.KeyFrame);
                ebw.Write(this.CleanPoint);
                ebw.Write(this.Discontinuity);

                ebw.Write(this.SequenceNo);
                // The address is a length-prefixed UTF-8 string, with length 0 meaning no address.
                if (this.RemoteAddr == null)
                {
                    ebw.Write((int)0);
                }
                else
                {
                    byte[] remoteAddr = System.Text.Encoding.UTF8.GetBytes(
                        this.RemoteAddr.ToString());
                    ebw.Write(remoteAddr.Length);
                    ebw.Write(remoteAddr);
                }

                // A null map and an empty map both write a count of 0.
                if (this.POIs == null || this.POIs.Count == 0)
                {
                    ebw.Write((int)0);
                }
                else
                {
                    ebw.Write(this.POIs.Count);
                    foreach (KeyValuePair<int, long> kvp in this.POIs)
                    {
                        ebw.Write(kvp.Key);
                        ebw.Write(kvp.Value);
                    }
                }

                // Generation, NewMediaType, ExtraData and Id are not serialized; only the filled
                // part of the payload is written.
                ebw.Write(this.buffer, 0, this.actualBufferSize);
            }
        }

        public void ReadFrom(Stream stream)
        {
            using (EndianBinaryReader ebr = new EndianBinaryReader(stream, true))
            {
                int[] version = Resolver.Current.GetAssemblyVersion(typeof(DefaultPacketBuffer));
                int packetBufferVersion = ebr.ReadInt32();

                this.actualBufferSize = ebr.ReadInt32();
                this.position = ebr.ReadInt32();

                this.Pts = ebr.ReadInt64();
                this.Dts = ebr.ReadInt64();
                this.Duration = ebr.ReadInt64();
                this.ProgramIndex = ebr.ReadInt32();
                this.StreamIndex = ebr.ReadInt32();
                this.KeyFrame = ebr.ReadBoolean();
                this.CleanPoint = ebr.ReadBoolean();
                // Older writers did not emit Discontinuity. This field is present only when the
                // writer's revision number is 78 or above; otherwise it keeps its current value.
                if (packetBufferVersion >= 78)
                {
                    this.Discontinuity = ebr.ReadBoolean();
                }

                this.SequenceNo = ebr.ReadInt64();
                int size = ebr.ReadInt32();
                if (size > 0)
                {
                    string remoteAddr = System.Text.Encoding.UTF8.GetString(ebr.ReadBytes(size));
                    try
                    {
                        // Only an "address:port" text with a single colon parses. Any parse
                        // failure is swallowed, and RemoteAddr keeps its previous value.
                        string[] ipparts = remoteAddr.Split(':');
                        this.RemoteAddr = new System.Net.IPEndPoint(System.Net.IPAddress.Parse(ipparts[0]), int.Parse(ipparts[1]));
                    }
                    catch
                    {
                    }
                }

                size = ebr.ReadInt32();
                // With a count of 0, POIs keeps its previous value instead of being cleared. A
                // repeated key makes Add throw.
                if (size > 0)
                {
                    this.POIs = new SortedDictionary<int, long>();
                    for (int i = 0; i < size; i++)
                    {
                        int pid = ebr.ReadInt32();
                        long pos = ebr.ReadInt64();

                        this.POIs.Add(pid, pos);
                    }
                }

                // The payload goes into the existing array, so the stored size must not exceed the
                // buffer length.
                ebr.Read(this.buffer, 0, this.actualBufferSize);
            }
        }
    }

    public class Resolver
    {

        private static IResolver resolver = null;

        public static IResolver Current
        {
            get
            {
                // The resolver is created on first access and reused afterwards.
                if (resolver == null)
                {
#if VAST_MEDIAFOUNDATION
                    resolver = new SpecificResolver();
#else
                    // Without Media Foundation (Windows only) the platform-neutral resolver serves.
                    resolver = new DefaultResolver();
#endif
                }

                return resolver;
            }
        }
    }

#if VAST_MEDIAFOUNDATION
    internal class SpecificResolver : IResolver
    {

        public string GetPlatformId()
        {
            return "NET";
        }

        public string GetSpecialFolderPath(SpecialFolder specialFolder)
        {
            string result = null;
            bool createPath = false;
            switch (specialFolder)
            {
                case SpecialFolder.UserSpecificApplicationData:
                    // A backslash separator is used as written. Paths for other folder values come
                    // back null.
                    result = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\VASTreaming";
                    createPath = true;
                    break;
                case SpecialFolder.CommonApplicationData:
                // License storage shares the common application data folder.
                case SpecialFolder.LicenseStorage:
                    result = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\VASTreaming";
                    createPath = true;
                    break;
                case SpecialFolder.Documents:
                    result = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
                    break;
            }

            if (createPath && !string.IsNullOrEmpty(result))
            {
                // Failure to create the directory is ignored, and the path is still returned.
                try
                {
                    if (!Directory.Exists(result))
                    {
                        Directory.CreateDirectory(result);
                    }
                }
                catch
                {

                }
            }

            return result;
        }

        /// <summary>
        /// Returns the assembly version parts as Major, Minor, Build and Revision; the packet
        /// serializer uses index 3.
        /// </summary>
        public int[] GetAssemblyVersion(Type type)
        {
            int[] result = new int[4];
            Version v = type.Assembly.GetName().Version;
            result[0] = v.Major;
            result[1] = v.Minor;
            result[2] = v.Build;
            result[3] = v.Revision;

            return result;
        }

        public PacketBufferAllocator CreateAllocator(int bufferSize, int bufferCount, PacketBufferAllocatorParameters parameters = null)
        {
            return new DefaultPacketBufferAllocator(bufferSize, bufferCount, parameters);
        }

        public PacketBuffer CreatePacketBuffer(PacketBufferAllocator allocator, int bufferSize, PacketBufferAllocatorParameters parameters = null)
        {
            return new DefaultPacketBuffer(allocator, bufferSize);
        }

        public PacketBuffer CreatePacketBuffer(byte[] buffer)
        {
            return new DefaultPacketBuffer(buffer);
        }

        public IDecoder CreateDecoder(MediaType inputMediaType, MediaType desiredOutputMediaType = null)
        {
            return new Decoder(inputMediaType, desiredOutputMediaType);
        }

        public IEncoder CreateEncoder(MediaType inputMediaType, MediaType outputMediaType)
        {
            return new Encoder(inputMediaType, outputMediaType);
        }

        public void WriteLog(Log.Level logLevel, string callingMethod, string format, params object[] args)
        {

        }

        public bool WriteDiagnostics()
        {
            return true;
        }

        public IMulticastHelper GetMulticastHelper()
        {
            return null;
        }
    }

#endif

    internal class DefaultResolver: IResolver
    {
        public string GetPlatformId()
        {
            return "NET";
        }

        public string GetSpecialFolderPath(SpecialFolder specialFolder)
        {
            string result = null;
            bool createPath = false;
            switch (specialFolder)
            {
                case SpecialFolder.UserSpecificApplicationData:
                    result = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\VASTreaming";
                    createPath = true;
                    break;
                case SpecialFolder.CommonApplicationData:
                case SpecialFolder.LicenseStorage:
                    result = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\VASTreaming";
                    createPath = true;
                    break;
                case SpecialFolder.Documents:
                    result = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
                    break;
            }

            if (createPath && !string.IsNullOrEmpty(result))
            {
                try
                {
                    if (!Directory.Exists(result))
                    {
                        Directory.CreateDirectory(result);
                    }
                }
                catch
                {

                }
            }

            return result;
        }

        public int[] GetAssemblyVersion(Type type)
        {
            int[] result = new int[4];
            Version v = type.Assembly.GetName().Version;
            result[0] = v.Major;
            result[1] = v.Minor;
            result[2] = v.Build;
            result[3] = v.Revision;

            return result;
        }

        public PacketBufferAllocator CreateAllocator(int bufferSize, int bufferCount, PacketBufferAllocatorParameters parameters = null)
        {
            return new DefaultPacketBufferAllocator(bufferSize, bufferCount, parameters);
        }

        public PacketBuffer CreatePacketBuffer(PacketBufferAllocator allocator, int bufferSize, PacketBufferAllocatorParameters parameters = null)
        {
            return new DefaultPacketBuffer(allocator, bufferSize);
        }

        public PacketBuffer CreatePacketBuffer(byte[] buffer)
        {
            return new DefaultPacketBuffer(buffer);
        }

        public IDecoder CreateDecoder(MediaType inputMediaType, MediaType desiredOutputMediaType = null)
        {
            return null;
        }

        public IEncoder CreateEncoder(MediaType inputMediaType, MediaType outputMediaType)
        {
            return null;
        }

        public void WriteLog(Log.Level logLevel, string callingMethod, string format, params object[] args)
        {

        }

        public bool WriteDiagnostics()
        {
            return true;
        }

        public IMulticastHelper GetMulticastHelper()
        {
            return null;
        }

    }
}
