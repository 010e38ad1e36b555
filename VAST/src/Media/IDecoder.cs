/*
 * Decoder contract: Write takes packets and Read returns them, alongside Drain and an output type
 * with a dirty flag.
 */
using System;

using VAST.Common;

namespace VAST.Media;

public interface IDecoder : IDisposable
{
	bool IsUsable { get; }

	MediaType OutputMediaType { get; }

	bool OutputMediaTypeDirty { get; set; }

	void Write(PacketBuffer packet);

	PacketBuffer Read();

	void Drain();
}
