// Stand-in for the Android host API (Java.Nio.ShortBuffer): a plain replacement holding only what the app calls; it does no device work.

namespace Java.Nio;

public sealed class ShortBuffer : Buffer
{
	readonly ByteBuffer m_bytes;
	internal ShortBuffer(ByteBuffer bytes) : base(bytes.Remaining() / 2) { m_bytes = bytes; }
	public short Get() => m_bytes.GetShort(Next(1) * 2);
	public short Get(int index) => m_bytes.GetShort(Check(index, 1) * 2);
	public ShortBuffer Put(int index, short value) { int i = Check(index, 1) * 2; var t = m_bytes.Duplicate(); t.Position(i); t.PutShort(value); return this; }
}
