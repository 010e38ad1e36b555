using System;
using System.Collections.Generic;
using System.IO;
using System.Net;

namespace VAST.Common
{
	/// <summary>
	/// Special bits indicating the contents of a packet buffer and the nature of an end-of-stream.
	/// </summary>
	[Flags]
	public enum PacketBufferFlag : ulong
	{
		/// <summary>Nothing special.</summary>
		None = 0,
		/// <summary>The end-of-stream has been confirmed.</summary>
		ConfirmedEos = 1 << 0,
		/// <summary>The timestamps are absolute and not relative to a zero-based start time.</summary>
		AbsoluteTimestamp = 1 << 1
	}

	/// <summary>
	/// Describes a media sample including attributes such as timestamps, duration, and metadata.
	/// </summary>
	public interface PacketBuffer
	{
		/// <summary>
		/// Gets the unique ID for this packet.
		/// </summary>
		long Id { get; }

		/// <summary>
		/// Gets a direct reference to the packet (media sample) buffer. Note that the size of the buffer can be higher than
		/// the number of bytes used.
		/// </summary>
		byte[] Buffer { get; }

		/// <summary>
		/// Gets the size of the buffer.
		/// </summary>
		int Size { get; }

		/// <summary>
		/// Gets or sets the actual size of the data in this packet. The actual size can be less than the
		/// buffer size, and thus cannot exceed the buffer size.
		/// </summary>
		int ActualSize { get; set; }

		/// <summary>
		/// Gets or sets the position in <see cref="Buffer"/> to read or write data. It has no relation to
		/// <see cref="ActualSize"/>.
		/// </summary>
		int Position { get; set; }

		/// <summary>
		/// Gets or sets the generation of this packet. This is used by transport protocols to split a media
		/// packet into smaller chunks and then re-assemble on the receiving side. All packets belonging to
		/// the same media packet will have the same generation number.
		/// </summary>
		int Generation { get; set; }

		/// <summary>
		/// Gets or sets the presentation timestamp of this packet in 100 nanosecond units.
		/// </summary>
		long Pts { get; set; }

		/// <summary>
		/// Gets or sets the decoding timestamp of this packet in 100 nanosecond units.
		/// </summary>
		long Dts { get; set; }

		/// <summary>
		/// Gets or sets the duration of this packet in 100 nanosecond units.
		/// </summary>
		long Duration { get; set; }

		/// <summary>
		/// Gets or sets the (container) program index the contains the media elementary stream represented by this packet.
		/// </summary>
		int ProgramIndex { get; set; }

		/// <summary>
		/// Gets or sets the (container) stream index the contains the media elementary stream represented by this packet.
		/// </summary>
		int StreamIndex { get; set; }

		/// <summary>
		/// Gets or sets whether this packet is a key frame.
		/// </summary>
		bool KeyFrame { get; set; }

		/// <summary>
		/// Gets or sets whether this packet is a sync point (@p IsKeyFrame and @p IsCleanPoint are the same for video).
		/// </summary>
		bool CleanPoint { get; set; }

		/// <summary>
		/// Gets or sets whether this packet is a discontinuity.
		/// </summary>
		bool Discontinuity { get; set; }

		/// <summary>
		/// Gets or sets the media type in case this packet represents a media type change.
		/// </summary>
		MediaType NewMediaType { get; set; }

		/// <summary>
		/// Gets or sets a monotonic sequence number for this stream.
		/// </summary>
		long SequenceNo { get; set; }

		/// <summary>
		/// Gets or sets a list of points-of-interest within this packet.
		/// </summary>
		SortedDictionary<int, long> POIs { get; set; }

		/// <summary>
		/// Gets or sets the remote endpoint that sent this packet.
		/// </summary>
		IPEndPoint RemoteAddr { get; set; }

		/// <summary>
		/// Gets or sets additional data associated with this packet. This object will have to be
		/// disposed on the sending side as this is not part of the native buffer.
		/// </summary>
		object ExtraData { get; set; }

		/// <summary>
		/// Releases the buffer if <see cref="Buffer"/> is non-<c>null</c> and zeroes out all members.
		/// </summary>
		void CleanUp();

		/// <summary>
		/// Adds a reference to this packet causing it to not get released until the reference count drops
		/// to zero. Use <see cref="Release"/>to explicitly release one reference.
		/// </summary>
		/// <returns>Resulting reference count after the call. A value of -1 indicates an error.</returns>
		int AddRef();

		/// <summary>
		/// Releases a (explicit) reference to the packet to avoid memory leaks. If the object is not disposed
		/// it will be sent back to the associated packet pool.
		/// </summary>
		/// <returns>Resulting reference count after the release. A value of -1 indicates an error.</returns>
		int Release();

		/// <summary>
		/// Creates a copy of this object allocating new memory for the buffer.
		/// </summary>
		/// <returns>A shallow copy of this packet.</returns>
		PacketBuffer Clone();

		/// <summary>
		/// Copies all attributes from this object to the given packet. Buffer allocation is unaffected.
		/// </summary>
		/// <param name="copyTo">Destination packet.</param>
		void CopyAttributes(PacketBuffer copyTo);

		/// <summary>
		/// Copies the given (unmanaged) data to <see cref="Buffer"/>. The <see cref="ActualSize"/> is set
		/// to <paramref name="size"/>. Resizes the native buffer if needed.
		/// </summary>
		/// <param name="data">Buffer of data to append.</param>
		bool Append(byte[] data);

		/// <summary>
		/// Copies the given (unmanaged) data to <see cref="Buffer"/>. The <see cref="ActualSize"/> is set
		/// to <paramref name="size"/>. Resizes the native buffer if needed.
		/// </summary>
		/// <param name="data">Pointer to native data.</param>
		/// <param name="offset">Offset in bytes to the data portion in <paramref name="data"/>.</param>
		/// <param name="size">Size in bytes of the data portion in <paramref name="data"/>.</param>
		bool Append(byte[] data, int offset, int size);

		/// <summary>
		/// Append data to the beginning of the native buffer. Resizes the native buffer if needed.
		/// </summary>
		/// <param name="data">Buffer of data to insert.</param>
		/// <param name="adjustPosition">If @p true adjusts the position by the inserted size.</param>
		bool Insert(byte[] data, bool adjustPosition = true);

		/// <summary>
		/// Insert data at the beginning of the native buffer. Resizes the native buffer if needed.
		/// </summary>
		/// <param name="data">Buffer of data to insert.</param>
		/// <param name="size">Number of bytes to insert.</param>
		/// <param name="adjustPosition">If @p true adjusts the position by the inserted size.</param>
		bool Insert(byte[] data, int size, bool adjustPosition = true);

		/// <summary>
		/// Insert data at the beginning of the native buffer. Resizes the native buffer if needed.
		/// </summary>
		/// <param name="data">Buffer of data to insert.</param>
		/// <param name="index">Position in @p data to begin copying from.</param>
		/// <param name="size">Number of bytes to insert.</param>
		/// <param name="adjustPosition">If @p true adjusts the position by the inserted size.</param>
		bool Insert(byte[] data, int index, int size, bool adjustPosition = true);

		/// <summary>
		/// Insert data at the given position in the native buffer. Resizes the native buffer if needed.
		/// </summary>
		/// <param name="copyToPosition">Position in native buffer to insert @p data in.</param>
		/// <param name="data">Managed buffer of data to insert.</param>
		/// <param name="index">Position in @p data to begin copying from.</param>
		/// <param name="size">Number of bytes to insert.</param>
		bool Insert(int copyToPosition, byte[] data, int index, int size);

		/// <summary>
		/// Flushes the buffer by moving data if there is still enough room in the native buffer.
		/// </summary>
		/// <param name="bytesToRemove">Number of bytes to flush or -1 to flush the entire buffer.</param>
		bool Flush(int bytesToRemove = -1);

		/// <summary>
		/// Writes this instance of a PacketBuffer to the stream.
		/// </summary>
		void WriteTo(Stream stream);

		/// <summary>
		/// Reads a PacketBuffer from the provided stream or creates a new one which then has
		/// to be released by the caller.
		/// </summary>
		void ReadFrom(Stream stream);
	}

	/// <summary>
	/// Interface for an allocator that generates packet buffers of a certain size.
	/// </summary>
	public interface PacketBufferAllocator
	{
		/// <summary>
		/// Gets the size of an individual buffer.
		/// </summary>
		int BufferSize { get; }

		/// <summary>
		/// Gets the number of allocated buffers.
		/// </summary>
		int BufferCount { get; }

		/// <summary>
		/// Gets the number of buffers currently free.
		/// </summary>
		int FreeBufferCount { get; }

		/// <summary>
		/// Gets or sets whether the buffer pool can grow (automatically allocate new buffers) in case the @p BufferSize is too small.
		/// This is only applicable to unmanaged memory buffered using @p Marshal.AllocHGlobal.
		/// </summary>
		float MaxGrowth { get; set; }

		/// <summary>
		/// Releases and reallocates all buffers.
		/// </summary>
		/// <param name="bufferSize">Maximum size of one packet.</param>
		/// <param name="bufferCount">Number of packets to allocate.</param>
		void Reallocate(int bufferSize, int bufferCount);

		/// <summary>
		/// Picks a free buffer and returns it to the caller. The buffer has to be released either via <see cref="ReleaseBuffer"/>
		/// or <see cref="PacketBuffer.Release"/>().
		/// </summary>
		PacketBuffer LockBuffer();

		/// <summary>
		/// Releases a previously locked buffer.
		/// </summary>
		/// <param name="buffer">Packet buffer.</param>
		/// <param name="usedSize">The used size of the buffer (@p buffer.ActualSize) or @p 0 if the buffer is to be discarded.</param>
		void ReleaseBuffer(PacketBuffer buffer, int usedSize);
	}

}
