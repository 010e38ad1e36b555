using System;

namespace Renmevik.Common
{
	/// <summary>
	/// How a circular buffer consumer looks for its first element. Next and NextSync search forward
	/// from the start position for the first element meeting the condition, PrevSync searches
	/// backward; WAIT_FOR_ELEMENT makes a forward search wait for such an element to be produced;
	/// MAINTAIN_OFFSET reports the found element as an offset (to the producer or to the other
	/// consumer) instead of as an index.
	/// </summary>
	[Flags]
	public enum PositionConstraint
	{
		None = 0,
		WAIT_FOR_ELEMENT = 1,
		MAINTAIN_OFFSET = 2,
		Next = 4,
		NextSync = 8,
		PrevSync = 16,
	}
}
