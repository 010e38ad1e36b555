/*
 * Platform abstraction through which shared code gets platform-specific services: the platform id,
 * folder paths, assembly version, packet buffer allocation, codec creation, logging, diagnostics
 * and a multicast helper that exposes Acquire and Release calls.
 */
using System;
using VAST.Common;
using static VAST.Common.Log;
using VAST.Media;

namespace VAST.Platform
{
    public interface IMulticastHelper
    {
        void Acquire();
        void Release();
    }

    public interface IResolver
    {
        string GetPlatformId();

        string GetSpecialFolderPath(SpecialFolder specialFolder);

        int[] GetAssemblyVersion(Type type);

        PacketBufferAllocator CreateAllocator(int bufferSize, int bufferCount, PacketBufferAllocatorParameters parameters = null);
        PacketBuffer CreatePacketBuffer(PacketBufferAllocator allocator, int bufferSize, PacketBufferAllocatorParameters parameters = null);
        PacketBuffer CreatePacketBuffer(byte[] buffer);

        /// <summary>
        /// desiredOutputMediaType may be omitted and then defaults to null, whereas CreateEncoder
        /// requires both media types.
        /// </summary>
        IDecoder CreateDecoder(MediaType inputMediaType, MediaType desiredOutputMediaType = null);
        IEncoder CreateEncoder(MediaType inputMediaType, MediaType outputMediaType);

        void WriteLog(Level logLevel, string callingMethod, string format, params object[] args);

        bool WriteDiagnostics();

        IMulticastHelper GetMulticastHelper();
    }
}
