/*
 * Holds three shared buffer pools built through Resolver.Current when the class is first used, and
 * picks among them by requested size; a request larger than every pool gets a one-off array-backed
 * buffer instead.
 */
using VAST.Common;
using VAST.Platform;

namespace VAST.Media
{
    /// <summary>
    /// The shared packet buffer pools: small (4 KB), regular (64 KB) and big (1 MB) buffers.
    /// </summary>
    public static class MediaGlobal
    {
        public static readonly PacketBufferAllocator SmallAllocator = Resolver.Current.CreateAllocator(4 * 1024, 16);

        public static readonly PacketBufferAllocator Allocator = Resolver.Current.CreateAllocator(64 * 1024, 16);

        public static readonly PacketBufferAllocator BigAllocator = Resolver.Current.CreateAllocator(1024 * 1024, 4);

        /// <summary>
        /// Takes a buffer of at least the given size from the smallest pool that fits; a size
        /// beyond the big pool gets a buffer of its own. The caller owns one reference.
        /// </summary>
        public static PacketBuffer LockBuffer(int size)
        {
            // Checks go from the smallest pool to the largest, so a 5000-byte request skips the
            // 4096-byte pool and lands in the 65536-byte one.
            if (size <= SmallAllocator.BufferSize)
            {
                return SmallAllocator.LockBuffer();
            }
            if (size <= Allocator.BufferSize)
            {
                return Allocator.LockBuffer();
            }
            if (size <= BigAllocator.BufferSize)
            {
                return BigAllocator.LockBuffer();
            }

            PacketBuffer packet = Resolver.Current.CreatePacketBuffer(new byte[size]);
            // The one-off buffer starts empty with one reference taken, so the caller owns one
            // reference here too.
            packet.ActualSize = 0;
            packet.AddRef();
            return packet;
        }
    }
}
