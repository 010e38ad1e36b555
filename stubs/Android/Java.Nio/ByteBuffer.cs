// Stand-in for the Android host API (Java.Nio.ByteBuffer): a plain replacement holding only what the app calls; it does no device work.

using System.Buffers.Binary;
using System;

namespace Java.Nio;

/// <summary>Bytes in a managed array, read and written at the position or at an index.</summary>
public class ByteBuffer : Buffer
{
	readonly byte[] m_array;
	readonly int m_offset;
	ByteOrder m_order = ByteOrder.BigEndian;
	ByteBuffer(byte[] array, int offset, int capacity) : base(capacity) { m_array = array; m_offset = offset; }
	public static ByteBuffer Allocate(int capacity) => new ByteBuffer(new byte[capacity], 0, capacity);
	/// <summary>
	/// This gives a heap buffer whose IsDirect is false, where Java's allocateDirect makes a direct
	/// buffer.
	/// </summary>
	public static ByteBuffer AllocateDirect(int capacity) => Allocate(capacity);
	public static ByteBuffer Wrap(byte[] array) => new ByteBuffer(array, 0, array.Length);
	public static ByteBuffer Wrap(byte[] array, int offset, int length) { var b = new ByteBuffer(array, 0, array.Length); b.Position(offset); b.Limit(offset + length); return b; }
	public bool HasArray => true;
	public bool IsDirect => false;
	public byte[] ToArray() => m_array;
	public int ArrayOffset() => m_offset;
	public ByteOrder Order() => m_order;
	public ByteBuffer Order(ByteOrder order) { m_order = order; return this; }
	bool Little => m_order == ByteOrder.LittleEndian;
	Span<byte> At(int index, int n) => m_array.AsSpan(m_offset + index, n);
	/// <summary>
	/// The mark is not copied here, while Java's duplicate keeps the same mark.
	/// </summary>
	public ByteBuffer Duplicate() { var b = new ByteBuffer(m_array, m_offset, CapacityValue); b.Limit(Limit()); b.Position(Position()); b.m_order = m_order; return b; }
	public ByteBuffer Slice() { var b = new ByteBuffer(m_array, m_offset + Position(), Remaining()); b.m_order = m_order; return b; }
	public new ByteBuffer Clear() { base.Clear(); return this; }
	public new ByteBuffer Flip() { base.Flip(); return this; }
	public new ByteBuffer Rewind() { base.Rewind(); return this; }
	public new ByteBuffer Position(int newPosition) { base.Position(newPosition); return this; }
	public new int Position() => base.Position();
	public new ByteBuffer Limit(int newLimit) { base.Limit(newLimit); return this; }
	public new int Limit() => base.Limit();
	public sbyte Get() => (sbyte)m_array[m_offset + Next(1)];
	public sbyte Get(int index) => (sbyte)m_array[m_offset + Check(index, 1)];
	public ByteBuffer Get(byte[] dst) => Get(dst, 0, dst.Length);
	public ByteBuffer Get(byte[] dst, int offset, int length) { At(Next(length), length).CopyTo(dst.AsSpan(offset, length)); return this; }
	public ByteBuffer Put(sbyte b) { m_array[m_offset + NextPut(1)] = (byte)b; return this; }
	public ByteBuffer Put(int index, sbyte b) { m_array[m_offset + Check(index, 1)] = (byte)b; return this; }
	public ByteBuffer Put(byte[] src) => Put(src, 0, src.Length);
	public ByteBuffer Put(byte[] src, int offset, int length) { src.AsSpan(offset, length).CopyTo(At(NextPut(length), length)); return this; }
	/// <summary>
	/// If this buffer lacks room, the source has already been read to its limit before
	/// BufferOverflowException is thrown; Java checks for room first and leaves the source
	/// unchanged.
	/// </summary>
	public ByteBuffer Put(ByteBuffer src) { int n = src.Remaining(); var tmp = new byte[n]; src.Get(tmp); return Put(tmp); }
	int NextPut(int n) { if (Remaining() < n) throw new BufferOverflowException(); return Next(n); }
	public short GetShort() => ReadShort(Next(2));
	public short GetShort(int index) => ReadShort(Check(index, 2));
	public int GetInt() => ReadInt(Next(4));
	public int GetInt(int index) => ReadInt(Check(index, 4));
	public long GetLong() => ReadLong(Next(8));
	public long GetLong(int index) => ReadLong(Check(index, 8));
	public float GetFloat() => BitConverter.Int32BitsToSingle(GetInt());
	public ByteBuffer PutShort(short v) { var s = At(NextPut(2), 2); if (Little) BinaryPrimitives.WriteInt16LittleEndian(s, v); else BinaryPrimitives.WriteInt16BigEndian(s, v); return this; }
	public ByteBuffer PutInt(int v) { var s = At(NextPut(4), 4); if (Little) BinaryPrimitives.WriteInt32LittleEndian(s, v); else BinaryPrimitives.WriteInt32BigEndian(s, v); return this; }
	public ByteBuffer PutLong(long v) { var s = At(NextPut(8), 8); if (Little) BinaryPrimitives.WriteInt64LittleEndian(s, v); else BinaryPrimitives.WriteInt64BigEndian(s, v); return this; }
	public ByteBuffer PutFloat(float v) => PutInt(BitConverter.SingleToInt32Bits(v));
	short ReadShort(int i) => Little ? BinaryPrimitives.ReadInt16LittleEndian(At(i, 2)) : BinaryPrimitives.ReadInt16BigEndian(At(i, 2));
	int ReadInt(int i) => Little ? BinaryPrimitives.ReadInt32LittleEndian(At(i, 4)) : BinaryPrimitives.ReadInt32BigEndian(At(i, 4));
	long ReadLong(int i) => Little ? BinaryPrimitives.ReadInt64LittleEndian(At(i, 8)) : BinaryPrimitives.ReadInt64BigEndian(At(i, 8));
	/// <summary>A view of the remaining bytes as shorts in this buffer's byte order.</summary>
	public ShortBuffer AsShortBuffer() => new ShortBuffer(Slice().Order(m_order));
}
