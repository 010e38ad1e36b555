// Stand-in for the Android host API (Java.Nio.Buffer): a plain replacement holding only what the app calls; it does no device work.

namespace Java.Nio;

/// <summary>Position, limit and capacity over a backing store.</summary>
public abstract class Buffer : Java.Lang.Object
{
	int m_position, m_limit, m_mark = -1;
	protected Buffer(int capacity) { CapacityValue = capacity; m_limit = capacity; }
	protected int CapacityValue { get; }
	public int Capacity() => CapacityValue;
	public int Position() => m_position;
	public Buffer Position(int newPosition)
	{
		if (newPosition < 0 || newPosition > m_limit) throw new Java.Lang.IllegalArgumentException("newPosition > limit: (" + newPosition + " > " + m_limit + ")");
		// A mark set above the new position is kept here, while Java discards it.
		m_position = newPosition; return this;
	}
	public int Limit() => m_limit;
	public Buffer Limit(int newLimit)
	{
		if (newLimit < 0 || newLimit > CapacityValue) throw new Java.Lang.IllegalArgumentException("newLimit > capacity: (" + newLimit + " > " + CapacityValue + ")");
		m_limit = newLimit; if (m_position > newLimit) m_position = newLimit; return this;
	}
	public int Remaining() => m_limit - m_position;
	public bool HasRemaining => m_position < m_limit;
	public Buffer Clear() { m_position = 0; m_limit = CapacityValue; m_mark = -1; return this; }
	public Buffer Flip() { m_limit = m_position; m_position = 0; m_mark = -1; return this; }
	public Buffer Rewind() { m_position = 0; m_mark = -1; return this; }
	public Buffer Mark() { m_mark = m_position; return this; }
	/// <summary>
	/// With no mark set, this sets the position to -1, where Java throws InvalidMarkException.
	/// </summary>
	public Buffer Reset() { m_position = m_mark; return this; }
	protected int Next(int n)
	{
		if (m_limit - m_position < n) throw new BufferUnderflowException();
		int p = m_position; m_position += n; return p;
	}
	protected int Check(int index, int n)
	{
		if (index < 0 || n > m_limit - index) throw new Java.Lang.IndexOutOfBoundsException();
		return index;
	}
}
