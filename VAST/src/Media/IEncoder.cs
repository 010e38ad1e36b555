/*
 * Encoder contract like the decoder one: packets go in through Write, which here returns a bool,
 * and come out through Read.
 */
using System;

using VAST.Common;

namespace VAST.Media;

public interface IEncoder : IDisposable
{
	bool IsUsable { get; }

	MediaType OutputMediaType { get; }

	bool OutputMediaTypeDirty { get; set; }

	PacketBuffer Read();

	void Drain();

	bool Write(PacketBuffer packet);
}
